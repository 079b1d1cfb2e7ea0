/*
 * On Start, registers this object's EntityItem in the entity list, then hides the "QRCode" entity.
 * It needs an EntityItem on the same object.
 */
using VallezaFramework;
using UnityEngine;

public class QRCodeAddToEntity:MonoBehaviour
{
   
  
    private void Start()
    {
     
        GetComponent<EntityItem>().AddToEntityList();
        EntityFrameComponent.Instance.DisplayEntity(false,"QRCode");
    }
    private void OnDestroy()
    {
        Debug.Log("被摧毁了");
    }
}
