/*
 * Registry of named scene objects with plain and process-tracked show and hide. A process records,
 * for each entity, its active state before the first change made under that process name.
 * EntityReleaseProcess puts those states back and forgets the process, so a sequence of steps can
 * be undone in one call.
 */
using System.Collections.Generic;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 实体管理: 查找, 显示/隐藏, 流程池(记录流程改动前的状态, 释放时还原)
    /// </summary>
    public class EntityFrameComponent : MonoBehaviour
    {
        public static EntityFrameComponent Instance;

        private readonly Dictionary<string, EntityItem> entityDic = new Dictionary<string, EntityItem>();

        /// <summary>
        /// Maps a process name to a map from entity name to its activeSelf before the first change
        /// made in that process.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, bool>> processDic = new Dictionary<string, Dictionary<string, bool>>();

        /// <summary>
        /// 登记实体, 同名的后者替换前者
        /// </summary>
        public void AddEntity(EntityItem entityItem)
        {
            entityDic[entityItem.entityName] = entityItem;
        }

        public T GetEntity<T>(string entityName) where T : Component
        {
            // An unregistered name throws KeyNotFoundException, as in every lookup of entityDic
            // here.
            return entityDic[entityName].GetComponent<T>();
        }

        public void DisplayEntity(bool isDisplay, params string[] entityNames)
        {
            foreach (string entityName in entityNames)
            {
                entityDic[entityName].gameObject.SetActive(isDisplay);
            }
        }

        public void DisplayEntity(string processName, bool isDisplay, params string[] entityNames)
        {
            if (!processDic.TryGetValue(processName, out var entityStateDic))
            {
                entityStateDic = new Dictionary<string, bool>();
                processDic.Add(processName, entityStateDic);
            }

            foreach (string entityName in entityNames)
            {
                GameObject entity = entityDic[entityName].gameObject;
                // Only the first change records a state, so release restores the state from before
                // the process began. For example, X shown, then hidden and shown again under "p",
                // still records true, and release shows it.
                if (!entityStateDic.ContainsKey(entityName))
                {
                    entityStateDic.Add(entityName, entity.activeSelf);
                }

                entity.SetActive(isDisplay);
            }
        }

        public void EntityReleaseProcess(string processName)
        {
            if (!processDic.TryGetValue(processName, out var entityStateDic))
            {
                return;
            }

            // For each recorded entity, release overwrites any change the plain DisplayEntity made
            // meanwhile.
            foreach (var pair in entityStateDic)
            {
                entityDic[pair.Key].gameObject.SetActive(pair.Value);
            }

            processDic.Remove(processName);
        }

        public bool GetEntityState(string entityName)
        {
            return entityDic[entityName].gameObject.activeSelf;
        }
    }
}
