/*
 * Base of the scene logic. GameRoot calls StartComponent once after all registrations, and
 * SceneLoadFrameComponent calls EndComponent before the app quits. The protected helpers forward
 * to the entity, task and view singletons.
 */
using System;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 场景组件: 由 GameRoot 启动, 由 SceneLoadFrameComponent 结束
    /// </summary>
    public abstract class SceneComponent : MonoBehaviour
    {
        public abstract void StartComponent();

        public abstract void EndComponent();

        protected T GetEntity<T>(string entityName) where T : Component
        {
            return EntityFrameComponent.Instance.GetEntity<T>(entityName);
        }

        protected void DisplayEntity(bool isDisplay, params string[] entityNames)
        {
            EntityFrameComponent.Instance.DisplayEntity(isDisplay, entityNames);
        }

        /// <summary>
        /// 在流程中显示/隐藏实体, EntityReleaseProcess 时还原
        /// </summary>
        protected void DisplayEntity(string processName, bool isDisplay, params string[] entityNames)
        {
            EntityFrameComponent.Instance.DisplayEntity(processName, isDisplay, entityNames);
        }

        protected void EntityReleaseProcess(string processName)
        {
            EntityFrameComponent.Instance.EntityReleaseProcess(processName);
        }

        /// <summary>
        /// Uses activeSelf, which is true even while a parent is hidden.
        /// </summary>
        protected bool GetEntityState(string entityName)
        {
            return EntityFrameComponent.Instance.GetEntityState(entityName);
        }

        /// <summary>
        /// A name that is already running is ignored. Count 0 repeats until DeleteTask. Init runs
        /// at once, while each action first waits delay seconds.
        /// </summary>
        protected void AddTask(string taskName, float delay, int count, Action init, Action end, params Action[] actions)
        {
            UniTaskFrameComponent.Instance.AddTask(taskName, delay, count, init, end, actions);
        }

        /// <summary>
        /// Cancelling skips the task's end callback; an unknown name does nothing.
        /// </summary>
        protected void DeleteTask(string taskName)
        {
            UniTaskFrameComponent.Instance.RemoveTask(taskName);
        }

        protected void ShowView(Type type)
        {
            ViewFrameComponent.Instance.ShowView(type);
        }

        protected void HideView(Type type)
        {
            ViewFrameComponent.Instance.HideView(type);
        }
    }
}
