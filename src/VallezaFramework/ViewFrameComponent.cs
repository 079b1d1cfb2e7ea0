/*
 * Keeps one window for each runtime type and switches windows on and off, running their Init and
 * OnViewHide hooks.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 界面管理: 显示, 隐藏, 状态
    /// </summary>
    public class ViewFrameComponent : MonoBehaviour
    {
        public static ViewFrameComponent Instance;

        private readonly Dictionary<Type, BaseWindow> viewDic = new Dictionary<Type, BaseWindow>();

        /// <summary>
        /// 登记界面并初始化一次
        /// </summary>
        internal void AddView(BaseWindow view)
        {
            // A second window of the same type replaces the first here, yet both get InitWindow.
            viewDic[view.GetType()] = view;
            view.InitWindow();
        }

        public BaseWindow GetView(Type type)
        {
            return viewDic[type];
        }

        public void ShowView(Type type)
        {
            BaseWindow view = viewDic[type];
            // Activating first means Init runs on an active window, and Init runs even if the
            // window was already shown.
            view.gameObject.SetActive(true);
            view.Init();
        }

        public void HideView(Type type)
        {
            BaseWindow view = viewDic[type];
            // Hiding an already hidden window does not call OnViewHide again.
            if (view.gameObject.activeSelf)
            {
                view.OnViewHide();
                view.gameObject.SetActive(false);
            }
        }

        public bool GetViewState(Type type)
        {
            return viewDic[type].gameObject.activeSelf;
        }
    }
}
