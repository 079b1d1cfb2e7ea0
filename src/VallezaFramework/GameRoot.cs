/*
 * Starts the framework in a fixed order. It looks up the six singleton components, registers every
 * EntityItem, registers and initializes every window, registers the listener methods of scene
 * components and then of windows, and only then starts each scene component. The hierarchy
 * searches include inactive objects, so hidden windows and entities are registered too, and every
 * StartComponent can already reach any entity, view or listener.
 */
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 框架的入口: 初始化各个框架组件, 然后启动场景组件
    /// </summary>
    public class GameRoot : MonoBehaviour
    {
        private void Start()
        {
            // FindObjectOfType returns only an active object, or null when none is active.
            ViewFrameComponent.Instance = FindObjectOfType<ViewFrameComponent>();
            ListenerFrameComponent.Instance = FindObjectOfType<ListenerFrameComponent>();
            EntityFrameComponent.Instance = FindObjectOfType<EntityFrameComponent>();
            AudioFrameComponent.Instance = FindObjectOfType<AudioFrameComponent>();
            SceneLoadFrameComponent.Instance = FindObjectOfType<SceneLoadFrameComponent>();
            UniTaskFrameComponent.Instance = FindObjectOfType<UniTaskFrameComponent>();

            foreach (EntityItem entityItem in DataFrameComponent.Hierarchy_GetAllObjectsInScene<EntityItem>())
            {
                entityItem.AddToEntityList();
            }

            var views = DataFrameComponent.Hierarchy_GetAllObjectsInScene<BaseWindow>();
            foreach (BaseWindow view in views)
            {
                ViewFrameComponent.Instance.AddView(view);
            }

            var sceneComponents = DataFrameComponent.Hierarchy_GetAllObjectsInScene<SceneComponent>();
            foreach (SceneComponent sceneComponent in sceneComponents)
            {
                ListenerFrameComponent.Instance.AddListenerEvent(sceneComponent);
            }

            foreach (BaseWindow view in views)
            {
                ListenerFrameComponent.Instance.AddListenerEvent(view);
            }

            foreach (SceneComponent sceneComponent in sceneComponents)
            {
                sceneComponent.StartComponent();
            }
        }
    }
}
