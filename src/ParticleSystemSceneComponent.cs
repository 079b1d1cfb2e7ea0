/*
 * SetZoomFollowParent switches each ParticleSystem returned by the scene lookup to Hierarchy
 * scaling mode, so effects scale with their parent transforms. Start and end do nothing.
 */
using VallezaFramework;
using UnityEngine;

public class ParticleSystemSceneComponent : SceneComponent
{
    public override void StartComponent()
    {
       
    }

    public override void EndComponent()
    {
       
    }
    public void SetZoomFollowParent()
    {
        var  effectObjList = DataFrameComponent.Hierarchy_GetAllObjectsInScene<ParticleSystem>();

        foreach (var parSystem in effectObjList)
        {
            parSystem.scalingMode = ParticleSystemScalingMode.Hierarchy;
        }
    }
}
