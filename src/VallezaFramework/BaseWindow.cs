/*
 * Base of the UI windows. ViewFrameComponent calls InitWindow once when it registers the window,
 * Init on each ShowView after activating it, and OnViewHide before deactivating it. The protected
 * helpers bind children by relative path, toggle objects, and forward to the view and entity
 * singletons, so windows need no references to them.
 */
using System;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 界面基类: InitView/InitListener 只在启动时执行一次, Init 在每次显示时执行
    /// </summary>
    public abstract class BaseWindow : MonoBehaviour
    {
        /// <summary>
        /// 界面自身的类型
        /// </summary>
        protected Type viewType
        {
            get { return GetType(); }
        }

        /// <summary>
        /// Runs on every ShowView, also when the window is already shown.
        /// </summary>
        public abstract void Init();

        protected abstract void InitView();

        protected abstract void InitListener();

        /// <summary>
        /// 当窗口切换至隐藏的时候
        /// </summary>
        public virtual void OnViewHide()
        {
        }

        /// <summary>
        /// Runs inside GameRoot.Start after the entities are registered but before any listener
        /// event is, so InitView and InitListener can call GetEntity, while forwarding calls made
        /// directly in them find no key. InitView runs first, so InitListener can use the fields it
        /// bound.
        /// </summary>
        internal void InitWindow()
        {
            InitView();
            InitListener();
        }

        protected void BindUi<T>(ref T component, string path) where T : Component
        {
            // The path is relative to this window in Transform.Find form, such as "Panel/Close". A
            // missing path gives a null Transform, and the GetComponent call then throws a
            // NullReferenceException.
            component = transform.Find(path).GetComponent<T>();
        }

        protected void BindUi(ref GameObject obj, string path)
        {
            obj = transform.Find(path).gameObject;
        }

        protected void DisPlayObj(bool isDisplay, params GameObject[] objs)
        {
            foreach (GameObject obj in objs)
            {
                obj.SetActive(isDisplay);
            }
        }

        protected void DisPlayObj<T>(bool isDisplay, params T[] components) where T : Component
        {
            foreach (T component in components)
            {
                component.gameObject.SetActive(isDisplay);
            }
        }

        protected void ShowView(Type type)
        {
            ViewFrameComponent.Instance.ShowView(type);
        }

        protected void HideView(Type type)
        {
            ViewFrameComponent.Instance.HideView(type);
        }

        protected void HideThisView()
        {
            ViewFrameComponent.Instance.HideView(viewType);
        }

        protected bool GetViewState(Type type)
        {
            return ViewFrameComponent.Instance.GetViewState(type);
        }

        protected void DisplayEntity(bool isDisplay, params string[] entityNames)
        {
            EntityFrameComponent.Instance.DisplayEntity(isDisplay, entityNames);
        }

        protected T GetEntity<T>(string entityName) where T : Component
        {
            return EntityFrameComponent.Instance.GetEntity<T>(entityName);
        }
    }
}
