/*
 * Ends every scene component, inactive ones included, in hierarchy order, and then quits;
 * Application.Quit is ignored in the Unity editor.
 */
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 场景退出: 结束所有场景组件后退出程序
    /// </summary>
    public class SceneLoadFrameComponent : MonoBehaviour
    {
        public static SceneLoadFrameComponent Instance;

        public void SceneEsc()
        {
            foreach (SceneComponent sceneComponent in DataFrameComponent.Hierarchy_GetAllObjectsInScene<SceneComponent>())
            {
                sceneComponent.EndComponent();
            }

            Application.Quit();
        }
    }
}
