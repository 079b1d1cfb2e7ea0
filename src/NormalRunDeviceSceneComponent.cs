/*
 * Keeps one device scene's entity names, default materials, original parents and starting
 * rotations, and switches the device between default, transparent, hidden and in-kind states as
 * listener events arrive. DeviceInit must run first: it stores the name lists in
 * normalRunDeviceData, snapshots each device and pipeline renderer's materials and each animated
 * and gate entity's local Euler angles, then starts the spin task and sets the gates. Later
 * handlers read those snapshots to restore the scene. The operation model from
 * ListenerFrameComponent decides whether frame and pipeline changes toggle visibility or swap
 * materials. DeviceDefault chains the restore handlers to return everything to its initial state.
 */
using System;
using System.Collections.Generic;
using VallezaFramework;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

public class NormalRunDeviceSceneComponent : SceneComponent
{
    /// <summary>
    /// Maps each device entity name to its materials as captured in DeviceInit; the keys also drive
    /// SwitchTransparentMaterial, SwitchHide and SwitchShow, so only entities recorded here are
    /// affected by those handlers.
    /// </summary>
    public Dictionary< string, List< Material > > deviceEntityDefaultMaterialDic = new Dictionary<string, List<Material>>();
    
    /// <summary>
    /// Pipeline counterpart of the device material snapshot, read by PipelineDefault in Offline
    /// mode; a pipeline name absent from it makes that lookup throw KeyNotFoundException.
    /// </summary>
    public Dictionary< string, List< Material > > pipelineEntityDefaultMaterialDic = new Dictionary<string, List<Material>>();
    
    /// <summary>
    /// Holds the lists passed to the latest DeviceInit; every show, hide and restore handler
    /// iterates these lists.
    /// </summary>
    public NormalRunDeviceData normalRunDeviceData = new NormalRunDeviceData();
    
    /// <summary>
    /// Fills every material slot of each device entity in SwitchTransparentMaterial, and becomes
    /// the single slot of each pipeline in PipelineTransparent.
    /// </summary>
    public Material transparentMaterial;
    
    //存储当前装置下实体的父物体字典（用于嵌入实例化场景中后还原）
    private Dictionary<string, Transform> deviceEntityDefaultParentDic = new Dictionary<string, Transform>();
    
    //标记当前框架是否显示
    private bool isShowFrame = true;
    
    //记录实体的初始欧拉角
    private Dictionary<string, Vector3> animationDic = new Dictionary<string, Vector3>();
    /// <summary>
    /// Maps each gate entity name to its local Euler angles from before GateStart applied the
    /// configured rotation; GateDefault writes these back.
    /// </summary>
    private Dictionary<string, Vector3> gateDic = new Dictionary<string, Vector3>();
    
    /// <summary>
    /// The material and angle snapshots are taken before AnimationStart and GateStart change any
    /// rotation, so they hold the pre-animation state; framePos and frameRot go to SetFramePos but
    /// are not stored.
    /// </summary>
    [AddListenerEvent]
    private void DeviceInit(List<string> frameEntityName, Vector3 framePos, Vector3 frameRot, List<string> deviceEntityName, Vector3 devicePos, Vector3 deviceRot, List<string> pipelineEntityName, List<string> pipelineEffectName, List<Animations> animation, List<Gate> gate)
    {
        normalRunDeviceData.frameEntityName = frameEntityName;
        normalRunDeviceData.deviceEntityName = deviceEntityName;
        normalRunDeviceData.devicePos = devicePos;
        normalRunDeviceData.deviceRot = deviceRot;
        normalRunDeviceData.pipelineEntityName = pipelineEntityName;
        normalRunDeviceData.pipelineEffectName = pipelineEffectName;
        normalRunDeviceData.animationList = animation;
        normalRunDeviceData.gateList = gate;

        //框架设置
        ListenerFrameComponent.Instance.deviceOperation.SetFramePos(framePos, frameRot);
        
        //装置设置
        ListenerFrameComponent.Instance.deviceOperation.SetDevicePos(devicePos, deviceRot);
        
        //获取材质
        deviceEntityDefaultMaterialDic.Clear();
        // Each name must resolve to an entity with a MeshRenderer, and a duplicate name makes
        // Dictionary.Add throw; the materials are kept as a list so SwitchDefaultMaterial can
        // assign them back as an array.
        for (int i = 0; i < deviceEntityName.Count; i++)
        {
            List<Material> materials = new List<Material>(GetEntity<MeshRenderer>(deviceEntityName[i]).materials);
            deviceEntityDefaultMaterialDic.Add(deviceEntityName[i], materials);
        }
        pipelineEntityDefaultMaterialDic.Clear();
        for (int i = 0; i < pipelineEntityName.Count; i++)
        {
            List<Material> materials = new List<Material>(GetEntity<MeshRenderer>(pipelineEntityName[i]).materials);
            pipelineEntityDefaultMaterialDic.Add(pipelineEntityName[i], materials);
        }
        
        //获取动效的初始欧拉角
        animationDic.Clear();
        // Captured here, before AnimationStart begins adding to the angles, so AnimationDefault
        // can reset each entity; a repeated entityName makes Add throw.
        for (int i = 0; i < animation.Count; i++)
        {
            animationDic.Add(animation[i].entityName , GetEntity<Transform>(animation[i].entityName).localEulerAngles);
        }
        
        //获取门动画的初始角度
        gateDic.Clear();
        for (int i = 0; i < gate.Count; i++)
        {
            gateDic.Add(gate[i].entityName, GetEntity<Transform>(gate[i].entityName).localEulerAngles);
        }
        
        
        // 开始标志运动
        AnimationStart();
        // 开始门的运动
        GateStart();
        
    }

    //启动组件
    public override void StartComponent()
    {
        
    }

    /// <summary>
    /// The isShowFrame guard makes repeated calls no-ops. Offline shows the frame entities; InKind
    /// shows three fixed entities plus the device entities; None changes nothing; any other model
    /// value throws.
    /// </summary>
    [AddListenerEvent]
    private void ShowFrame()
    {
        if (isShowFrame == true)
        {
            return;
        }

        isShowFrame = true;
        
        OperationModel model = ListenerFrameComponent.Instance.modelSelect.GetOperationModel();
        switch (model)
        {
            case OperationModel.Offline :
                for (int i = 0; i < normalRunDeviceData.frameEntityName.Count; i++)
                {
                    DisplayEntity(true, normalRunDeviceData.frameEntityName[i]);
                }
                break;
            case OperationModel.InKind :
                DisplayEntity(true, "JLSX_czdn");//破损
                DisplayEntity(true, "jlsx_jz");//基座
                DisplayEntity(true, "model");//其他
                for (int i = 0; i < normalRunDeviceData.deviceEntityName.Count; i++)
                {
                    DisplayEntity(true, normalRunDeviceData.deviceEntityName[i]);
                }
                break;
            case OperationModel.None :
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }
    
    /// <summary>
    /// Mirror of ShowFrame, guarded by the same flag so show and hide alternate; for None nothing
    /// is hidden, but the flag is still cleared.
    /// </summary>
    [AddListenerEvent]
    private void HideFrame()
    {
        if (isShowFrame == false)
        {
            return;
        }

        isShowFrame = false;
        
        OperationModel model = ListenerFrameComponent.Instance.modelSelect.GetOperationModel();
        switch (model)
        {
            case OperationModel.Offline :
                for (int i = 0; i < normalRunDeviceData.frameEntityName.Count; i++)
                {
                    DisplayEntity(false, normalRunDeviceData.frameEntityName[i]);
                }
                break;
            case OperationModel.InKind :
                DisplayEntity(false, "JLSX_czdn");//破损
                DisplayEntity(false, "jlsx_jz");//基座
                DisplayEntity(false, "model");//其他
                // While device transparency is on, only the three fixed entities are hidden and
                // the device entities remain displayed.
                if (ListenerFrameComponent.Instance.deviceOperation.GetIsDeviceTransparent() == true) break;
                for (int i = 0; i < normalRunDeviceData.deviceEntityName.Count; i++)
                {
                    DisplayEntity(false, normalRunDeviceData.deviceEntityName[i]);
                }
                break;
            case OperationModel.None :
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    [AddListenerEvent]
    private bool GetIsShowFrame()
    {
        return isShowFrame;
    }

    /// <summary>
    /// Records each device entity's current parent before moving it under the "Clone" entity, so
    /// InKindRecovery can put it back.
    /// </summary>
    [AddListenerEvent]
    private void InKindInit()
    {
        deviceEntityDefaultParentDic.Clear();
        for (int i = 0; i < normalRunDeviceData.deviceEntityName.Count; i++)
        {
            deviceEntityDefaultParentDic.Add(normalRunDeviceData.deviceEntityName[i] ,GetEntity<Transform>(normalRunDeviceData.deviceEntityName[i]).parent);
            GetEntity<Transform>(normalRunDeviceData.deviceEntityName[i]).SetParent(GetEntity<Transform>("Clone"));
        }
    }

    [AddListenerEvent]
    private void InKindRecovery()
    {
        // Restores every recorded parent, then clears the record so a second call does nothing.
        foreach (var pair in deviceEntityDefaultParentDic)
        {
            GetEntity<Transform>(pair.Key).SetParent(pair.Value);
        }
        deviceEntityDefaultParentDic.Clear();
    }

    [AddListenerEvent]
    private void SwitchTransparentMaterial()
    {
        // Builds an array as long as the renderer's current slot count, with transparentMaterial
        // in every slot; for example a renderer with 3 materials receives 3 references to
        // transparentMaterial, so no sub-mesh keeps its own material.
        foreach (var pair in deviceEntityDefaultMaterialDic)
        {
            var materialsLength = GetEntity<MeshRenderer>(pair.Key).materials.Length;
            var array = new Material[materialsLength];

            for (int i = 0; i < materialsLength; i++)
            {
                array[i] = transparentMaterial;
            }
            
            GetEntity<MeshRenderer>(pair.Key).materials = array;
        }
    }
    
    [AddListenerEvent]
    private void SwitchHide()
    {
        foreach (var pair in deviceEntityDefaultMaterialDic)
        {
            DisplayEntity(false, pair.Key);
        }
    }
    
    [AddListenerEvent]
    private void SwitchDefaultMaterial()
    {
        foreach (var pair in deviceEntityDefaultMaterialDic)
        {
            // Writes back the arrays snapshotted in DeviceInit, undoing SwitchTransparentMaterial.
            GetEntity<MeshRenderer>(pair.Key).materials = pair.Value.ToArray();
        }
    }

    [AddListenerEvent]
    private void SwitchShow()
    {
        foreach (var pair in deviceEntityDefaultMaterialDic)
        {
            DisplayEntity(true, pair.Key);
        }
    }

    /// <summary>
    /// Undoes ShowLogistics: PipelineDefault restores the pipes for the current model, then the
    /// flow effects are hidden.
    /// </summary>
    [AddListenerEvent]
    private void ShowPipeline()
    {
        PipelineDefault();
        HideLogistics();
    }

    private void HidePipeline()
    {
        for (int i = 0; i < normalRunDeviceData.pipelineEntityName.Count; i++)
        {
            DisplayEntity(false,normalRunDeviceData.pipelineEntityName[i]);
        }
        for (int i = 0; i < normalRunDeviceData.pipelineEffectName.Count; i++)
        {
            DisplayEntity(false,normalRunDeviceData.pipelineEffectName[i]);
        }
    }

    /// <summary>
    /// Replaces each pipe's materials with a one-element array regardless of how many slots it had;
    /// PipelineDefault in Offline mode restores the full snapshot.
    /// </summary>
    private void PipelineTransparent()
    {
        for (int i = 0; i < normalRunDeviceData.pipelineEntityName.Count; i++)
        {
            GetEntity<MeshRenderer>(normalRunDeviceData.pipelineEntityName[i]).materials = new Material[] { transparentMaterial };
        }
    }

    private void PipelineHide()
    {
        for (int i = 0; i < normalRunDeviceData.pipelineEntityName.Count; i++)
        {
            DisplayEntity(false,normalRunDeviceData.pipelineEntityName[i]);
        }
    }

    /// <summary>
    /// Reverses each model's ShowLogistics change: Offline reassigns the snapshotted materials,
    /// InKind re-shows the pipes that PipelineHide hid.
    /// </summary>
    private void PipelineDefault()
    {
        OperationModel model = ListenerFrameComponent.Instance.modelSelect.GetOperationModel();
        switch (model)
        {
            case OperationModel.Offline :
                for (int i = 0; i < normalRunDeviceData.pipelineEntityName.Count; i++)
                {
                    GetEntity<MeshRenderer>(normalRunDeviceData.pipelineEntityName[i]).materials = pipelineEntityDefaultMaterialDic[normalRunDeviceData.pipelineEntityName[i]].ToArray();
                }
                break;
            case OperationModel.InKind :
                for (int i = 0; i < normalRunDeviceData.pipelineEntityName.Count; i++)
                {
                    DisplayEntity(true,normalRunDeviceData.pipelineEntityName[i]);
                }
                break;
            case OperationModel.None :
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        
    }

    /// <summary>
    /// Offline makes the pipes transparent and InKind hides them; the effect entities are shown in
    /// every case, including None, and with no default branch an unexpected model value does not
    /// throw here.
    /// </summary>
    [AddListenerEvent]
    private void ShowLogistics()
    {
        OperationModel model = ListenerFrameComponent.Instance.modelSelect.GetOperationModel();
        switch (model)
        {
            case OperationModel.Offline :
                //管子透明处理
                PipelineTransparent();
                break;
            case OperationModel.InKind :
                //管子隐藏处理
                PipelineHide();
                break;
            case OperationModel.None :
                break;
        }
        for (int i = 0; i < normalRunDeviceData.pipelineEffectName.Count; i++)
        {
            DisplayEntity(true, normalRunDeviceData.pipelineEffectName[i]);
        }
    }

    private void HideLogistics()
    {
        for (int i = 0; i < normalRunDeviceData.pipelineEffectName.Count; i++)
        {
            DisplayEntity(false, normalRunDeviceData.pipelineEffectName[i]);
        }
    }

    [AddListenerEvent]
    private void AnimationStart()
    {
        // The delegate, registered under the key "animation" that AnimationDefault deletes, adds
        // each entry's speed in degrees to one local Euler axis per run; for example axis Y with
        // speed 2 turns that entity 2 degrees each run, and an axis other than X, Y or Z adds
        // nothing.
        AddTask("animation", 0.02f, 0, null, null, delegate
        {
            for (int i = 0; i < normalRunDeviceData.animationList.Count; i++)
            {
                Vector3 cur = Vector3.zero;
                if (normalRunDeviceData.animationList[i].axi == Axi.X)
                {
                    cur.x = normalRunDeviceData.animationList[i].speed;
                }
                else if (normalRunDeviceData.animationList[i].axi == Axi.Y)
                {
                    cur.y = normalRunDeviceData.animationList[i].speed;
                }
                else if (normalRunDeviceData.animationList[i].axi == Axi.Z)
                {
                    cur.z = normalRunDeviceData.animationList[i].speed;
                }

                GetEntity<Transform>(normalRunDeviceData.animationList[i].entityName).localEulerAngles += cur;
            }
        });
    }

    /// <summary>
    /// The task is removed before the angles are reset so no later run moves an entity after it has
    /// been restored.
    /// </summary>
    [AddListenerEvent]
    private void AnimationDefault()
    {
        // 停止标志的运动
        DeleteTask("animation");
        
        foreach (var pair in animationDic)
        {
            GetEntity<Transform>(pair.Key).localEulerAngles = pair.Value;
        }        
    }

    /// <summary>
    /// Sets each gate directly to its configured rotate angles in one step; GateDefault restores
    /// the angles saved in gateDic.
    /// </summary>
    [AddListenerEvent]
    private void GateStart()
    {
        for (int i = 0; i < normalRunDeviceData.gateList.Count; i++)
        {
            GetEntity<Transform>(normalRunDeviceData.gateList[i].entityName).localEulerAngles = normalRunDeviceData.gateList[i].rotate;
        }
    }
    
    [AddListenerEvent]
    private void GateDefault()
    {
        foreach (var pair in gateDic)
        {
            GetEntity<Transform>(pair.Key).localEulerAngles = pair.Value;
        }
    }

    public override void EndComponent()
    {
        
    }

    /// <summary>
    /// Chains the restore handlers: effects off, frame shown (only if hidden), default materials,
    /// device shown, pipes restored, gates and spin reset, fixed entities shown, parents restored,
    /// and finally the DeviceOperation view hidden.
    /// </summary>
    [AddListenerEvent]
    private void DeviceDefault()
    {
        //隐藏气流流动效果
        HideLogistics();

        //框架
        ShowFrame();
        
        //装置
        //默认材质
        SwitchDefaultMaterial();

        //显示
        SwitchShow();

        //管道
        //默认管道
        ShowPipeline();

        //回归初始装置动效
        GateDefault();
        AnimationDefault();

        //隐藏内部构造
        DisplayEntity(true, "JLSX_czdn");//破损
        DisplayEntity(true, "jlsx_jz");//基座
        DisplayEntity(true, "model");//其他

        //取消嵌入实例化
        InKindRecovery();

        //框架操作界面
        HideView(typeof(DeviceOperation));
    }

    
}
