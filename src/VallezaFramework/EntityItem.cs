using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 实体: 按 entityName 登记到 EntityFrameComponent
    /// </summary>
    public class EntityItem : MonoBehaviour
    {
        public string entityName;

        public void AddToEntityList()
        {
            EntityFrameComponent.Instance.AddEntity(this);
        }
    }
}
