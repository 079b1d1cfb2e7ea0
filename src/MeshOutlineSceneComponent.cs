/*
 * At start, sets the outline width of each MeshOutline returned by the scene lookup to the
 * inspector value, which is limited to 0.001–1. Outlines created later keep their own width.
 */
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.Utilities;
using UnityEngine;


public class MeshOutlineSceneComponent : SceneComponent
{
    [Range(0.001f, 1f)]public float outlineWidth = 0.001f;
    public override void StartComponent()
    {
       var meshOutlines =  DataFrameComponent.Hierarchy_GetAllObjectsInScene<MeshOutline>();
      
       foreach (var meshOutline in meshOutlines)
       {
           meshOutline.OutlineWidth = outlineWidth;
       }
    }


    public override void EndComponent()
    {
       
    }
}
