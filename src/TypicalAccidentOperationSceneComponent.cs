/*
 * Runs a scene of typical accidents: Init stores the accident data, each abnormal entity's
 * materials and each gate's angles, and the frame is shown or hidden differently in offline and
 * in-kind operation modes. Abnormal phenomena swap renderers to a transparent material, show
 * effects and play audio, until SwitchDefaultMaterial and HideAbnormalPhenomenonEffect undo them.
 * Four accident handling sequences enable parts one step at a time; each handler removes its own
 * listeners, animates through DOTween or named tasks, then enables the next parts.
 * currentOperationEntity holds the current step's parts for the mesh hide and restore methods, and
 * each AccidentNRevert kills tweens, deletes tasks and restores materials, parents and gates.
 */
using System;
using System.Collections.Generic;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using UnityEngine;
using DG.Tweening;
using VallezaFramework;
using UnityEngine.Events;

/// <summary>
/// 典型事故场景操作场景组件
/// </summary>
public class TypicalAccidentOperationSceneComponent : SceneComponent
{
    /// <summary>
    /// Fills every material slot of each renderer listed in
    /// abnormalPhenomenonEntityDefaultMaterialDic when SwitchTransparentMaterial runs.
    /// </summary>
    public Material transparentMaterial;   //透明材质
    /// <summary>
    /// Set true by ShowAbnormalPhenomenon and false by each AccidentNRevert. While it is false,
    /// ShowAbnormalPhenomenonInternalStructure shows nothing, including when HideFrame calls it.
    /// </summary>
    private bool isAbnormalPhenomenon;     //是否正在显示异常现象

    /// <summary>
    /// Keyed by abnormal-phenomenon entity name. It holds each renderer's materials as captured in
    /// Init, before any transparent swap, so SwitchDefaultMaterial can restore them; Init rebuilds
    /// it on every call.
    /// </summary>
    public Dictionary<string, List<Material>> abnormalPhenomenonEntityDefaultMaterialDic = new Dictionary<string, List<Material>>();
    /// <summary>
    /// Holds the values copied by Init. Its name lists drive frame visibility, material swaps,
    /// effect display and audio, so Init must run before those events.
    /// </summary>
    public TypicalAccidentData typicalAccidentData = new TypicalAccidentData();
    /// <summary>
    /// Original parents of the entities that the InKindInit overloads move under "Clone";
    /// InKindRecovery reparents from it and then clears it.
    /// </summary>
    private Dictionary<string, Transform> deviceEntityDefaultParentDic = new Dictionary<string, Transform>();   //设备模型父物体记录
    /// <summary>
    /// Local euler angles paired with the parent map entries. InKindRecovery reapplies them after
    /// reparenting, because SetParent with worldPositionStays true changes the local rotation.
    /// </summary>
    private Dictionary<string, Vector3> deviceEntityDefaultLocalRotationDic = new Dictionary<string, Vector3>();   //设备模型本地旋转记录
    /// <summary>
    /// Entities passed to InKindInit(List&lt;string&gt;); in InKind mode, ShowFrame and HideFrame
    /// toggle them together with the frame.
    /// </summary>
    [SerializeField] private List<string> operationEntity = new List<string>();
    /// <summary>
    /// Names of the parts the user must operate in the current handling step. Each step clears and
    /// refills it, InKindHideMesh and InKindCancelHideMesh act on it, and InKindRecovery turns off
    /// their outlines.
    /// </summary>
    [SerializeField] private List<string> currentOperationEntity = new List<string>();
    /// <summary>
    /// Full material arrays saved by InKindHideMesh before it cuts each renderer down to one
    /// material; InKindCancelHideMesh writes them back and clears the map.
    /// </summary>
    private Dictionary<string, Material[]> currentOperationEntityMaterialTemp = new Dictionary<string, Material[]>();

    /// <summary>
    /// Caches the water and tx2 materials before any accident 2 step replaces them, so
    /// Accident2Revert can put the originals back. The "shui2Final" renderer supplies all three
    /// final materials, from its slots 0, 1 and 2. Accident2ProcessingCompleted and Accident2Revert
    /// depend on these fields being set here first.
    /// </summary>
    public override void StartComponent()
    {
        shui1Origin = GetEntity<MeshRenderer>("ww1  (15)").material;
        shui1Final = GetEntity<MeshRenderer>("shui2Final").materials[0];
        shui2Origin = GetEntity<MeshRenderer>("zz1  (25)").material;
        shui2Final = GetEntity<MeshRenderer>("shui2Final").materials[1];
        // tx2Origin comes only from child 0 of child 0 of "tx2", yet Accident2Revert later assigns
        // it to both grandchildren.
        tx2Origin = GetEntity<Transform>("tx2").GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material;
        tx2Final = GetEntity<MeshRenderer>("shui2Final").materials[2];
    }

    public override void EndComponent()
    {
    }

    /// <summary>
    /// 典型事故数据初始化
    /// </summary>
    /// <param name="typicalAccidentData">典型事故数据</param>
    [AddListenerEvent]
    private void Init(TypicalAccidentData typicalAccidentData)
    {
        // The fields are copied one by one into the component's own instance; the object that
        // typicalAccidentData refers to is not replaced.
        this.typicalAccidentData.frameEntityName = typicalAccidentData.frameEntityName;
        this.typicalAccidentData.abnormalPhenomenonAudioName = typicalAccidentData.abnormalPhenomenonAudioName;
        this.typicalAccidentData.abnormalPhenomenonEntityName = typicalAccidentData.abnormalPhenomenonEntityName;
        this.typicalAccidentData.abnormalPhenomenonEffectEntityName = typicalAccidentData.abnormalPhenomenonEffectEntityName;
        this.typicalAccidentData.abnormalPhenomenonInternalStructureEntityName = typicalAccidentData.abnormalPhenomenonInternalStructureEntityName;
        this.typicalAccidentData.faultCauseAnalysisAudioName = typicalAccidentData.faultCauseAnalysisAudioName;
        this.typicalAccidentData.faultHandlingMethodsAudioName = typicalAccidentData.faultHandlingMethodsAudioName;
        this.typicalAccidentData.gateList = typicalAccidentData.gateList;

        // Clearing first lets Init run again. Within one call each name must be unique, because
        // Dictionary.Add throws on a repeated key.
        abnormalPhenomenonEntityDefaultMaterialDic.Clear();
        for (int i = 0; i < typicalAccidentData.abnormalPhenomenonEntityName.Count; i++)
        {
            // The renderer's array is wrapped in a new List. The snapshot must be taken before
            // SwitchTransparentMaterial, which overwrites the renderer's materials.
            var _MaterialList = new List<Material>(GetEntity<MeshRenderer>(typicalAccidentData.abnormalPhenomenonEntityName[i]).materials);
            abnormalPhenomenonEntityDefaultMaterialDic.Add(typicalAccidentData.abnormalPhenomenonEntityName[i], _MaterialList);
        }

        // Records each gate's current local euler angles before GateStart moves it, so GateDefault
        // can restore them later; gate entity names must also be unique.
        gateDic.Clear();
        for (int i = 0; i < typicalAccidentData.gateList.Count; i++)
        {
            gateDic.Add(typicalAccidentData.gateList[i].entityName, GetEntity<Transform>(typicalAccidentData.gateList[i].entityName).localEulerAngles);
        }
        // 闸门起始角度
        GateStart();
    }

    /// <summary>
    /// 显示整个典型事故场景
    /// </summary>
    [AddListenerEvent]
    private void ShowFrame()
    {
        // isShowFrame starts true, so this returns early until HideFrame has run once.
        if (isShowFrame) return;

        // The mode decides which entities are shown. OperationModel.None returns without setting
        // isShowFrame, and any value not listed throws ArgumentOutOfRangeException.
        var _OperationModel = ListenerFrameComponent.Instance.modelSelect.GetOperationModel();
        switch (_OperationModel)
        {
            case OperationModel.Offline: //离线
                for (int i = 0; i < typicalAccidentData.frameEntityName.Count; i++)
                    DisplayEntity(true, typicalAccidentData.frameEntityName[i]);
                break;
            case OperationModel.InKind:  //实景
                // In InKind mode, three fixed entities plus the abnormal-phenomenon and operation
                // entities are shown along with the frame entities.
                DisplayEntity(true,new string[] { "JLSX_czdn","jlsx_jz","model" });
                for (int i = 0; i < typicalAccidentData.frameEntityName.Count; i++)
                    DisplayEntity(true, typicalAccidentData.frameEntityName[i]);
                for (int i = 0; i < typicalAccidentData.abnormalPhenomenonEntityName.Count; i++)
                    DisplayEntity(true, typicalAccidentData.abnormalPhenomenonEntityName[i]);
                for (int i = 0; i < operationEntity.Count; i++)
                    DisplayEntity(true, operationEntity[i]);

                // Runs while isShowFrame is still false, which the guard in InKindCancelHideMesh
                // requires. It restores the saved full materials of the current step's parts and
                // keeps them visible. Setting isShowFrame before this call would skip that
                // restore.
                InKindCancelHideMesh(true);
                break;
            default:
                throw new ArgumentOutOfRangeException();
            case OperationModel.None:
                return;
        }
        isShowFrame = true;

    }

    /// <summary>
    /// 隐藏整个典型事故场景
    /// </summary>
    [AddListenerEvent]
    private void HideFrame()
    {
        // The guard stops the frame from being hidden twice.
        if (!isShowFrame) return;
        // Cleared before the mode switch so that InKindHideMesh, at the end of the InKind case,
        // passes its !isShowFrame check.
        isShowFrame = false;

        var _OperationModel = ListenerFrameComponent.Instance.modelSelect.GetOperationModel();
        switch (_OperationModel)
        {
            case OperationModel.Offline: //离线
                for (int i = 0; i < typicalAccidentData.frameEntityName.Count; i++) DisplayEntity(false, typicalAccidentData.frameEntityName[i]); break;
            case OperationModel.InKind:  //实景
                DisplayEntity(false, new string[] { "JLSX_czdn", "jlsx_jz", "model" });
                for (int i = 0; i < typicalAccidentData.frameEntityName.Count; i++)
                    DisplayEntity(false, typicalAccidentData.frameEntityName[i]);
                for (int i = 0; i < typicalAccidentData.abnormalPhenomenonEntityName.Count; i++)
                    DisplayEntity(false, typicalAccidentData.abnormalPhenomenonEntityName[i]);
                for (int i = 0; i < operationEntity.Count; i++)
                    DisplayEntity(false, operationEntity[i]);
                // After the hide, the internal-structure entities are shown again if an abnormal
                // phenomenon is active, so they stay visible while the rest is hidden.
                ShowAbnormalPhenomenonInternalStructure();

                // Shows the current step's parts again, reduced to their outline-matching
                // material, and saves their full materials for InKindCancelHideMesh.
                InKindHideMesh();
                break;
            default:
                throw new ArgumentOutOfRangeException();
            case OperationModel.None:
                return;
        }

    }

    /// <summary>
    /// 初始化典型事故场景
    /// </summary>
    [AddListenerEvent]
    private void InKindInit()
    {
        // Moves each abnormal-phenomenon entity under "Clone" after recording its parent and local
        // rotation for InKindRecovery. Only the parent map is cleared here; the rotation map is
        // emptied by InKindRecovery, so a name still present there makes Dictionary.Add throw.
        deviceEntityDefaultParentDic.Clear();
        for (int i = 0; i < typicalAccidentData.abnormalPhenomenonEntityName.Count; i++)
        {
            deviceEntityDefaultParentDic.Add(typicalAccidentData.abnormalPhenomenonEntityName[i], GetEntity<Transform>(typicalAccidentData.abnormalPhenomenonEntityName[i]).parent);
            deviceEntityDefaultLocalRotationDic.Add(typicalAccidentData.abnormalPhenomenonEntityName[i], GetEntity<Transform>(typicalAccidentData.abnormalPhenomenonEntityName[i]).localEulerAngles);

            // Assigning Transform.parent keeps the world position, the same as SetParent(parent,
            // true) in the other overload.
            GetEntity<Transform>(typicalAccidentData.abnormalPhenomenonEntityName[i]).parent = GetEntity<Transform>("Clone");
        }
    }

    /// <summary>
    /// Reparents the given operation entities under "Clone" in the same way. It adds to both maps
    /// without clearing them, so a name already recorded by the parameterless overload, or repeated
    /// in the list, makes Dictionary.Add throw. The list itself is stored in operationEntity for
    /// ShowFrame and HideFrame.
    /// </summary>
    [AddListenerEvent]
    private void InKindInit(List<string> operationEntity)
    {
        this.operationEntity = operationEntity;
        for (int i = 0; i < operationEntity.Count; i++)
        {
            deviceEntityDefaultParentDic.Add(operationEntity[i], GetEntity<Transform>(operationEntity[i]).parent);
            deviceEntityDefaultLocalRotationDic.Add(operationEntity[i], GetEntity<Transform>(operationEntity[i]).localEulerAngles);

            GetEntity<Transform>(operationEntity[i]).SetParent(GetEntity<Transform>("Clone"), true);
        }
    }

    /// <summary>
    /// 还原到恢复操作设备到初始状态
    /// </summary>
    [AddListenerEvent]
    private void InKindRecovery()
    {
        // Restores every entity that the InKindInit overloads moved. The parent is set first,
        // keeping the world position, and then the recorded local rotation, which reparenting
        // would otherwise leave changed.
        foreach (var item in deviceEntityDefaultParentDic)
        {
            GetEntity<Transform>(item.Key).SetParent(item.Value, true);
            GetEntity<Transform>(item.Key).localEulerAngles = deviceEntityDefaultLocalRotationDic[item.Key];
        }
        // Turns off the outlines of the current step's parts. currentOperationEntity itself is not
        // cleared here.
        for (int i = 0; i < currentOperationEntity.Count; i++) GetEntity<MeshOutline>(currentOperationEntity[i]).enabled = false;
        deviceEntityDefaultParentDic.Clear();
        deviceEntityDefaultLocalRotationDic.Clear();

    }

    /// <summary>
    /// 切换为透明材质
    /// </summary>
    [AddListenerEvent]
    private void SwitchTransparentMaterial()
    {
        // Each renderer gets a new array of the same length with transparentMaterial in every
        // slot, so a renderer with three materials becomes [t, t, t]. The length is read from the
        // renderer at this point, not from the saved list.
        foreach (var item in abnormalPhenomenonEntityDefaultMaterialDic)
        {
            int _Length = GetEntity<MeshRenderer>(item.Key).materials.Length;
            Material[] _Materials = new Material[_Length];
            for (int i = 0; i < _Length; i++)
                _Materials[i] = transparentMaterial;
            GetEntity<MeshRenderer>(item.Key).materials = _Materials;
        }
    }


    /// <summary>
    /// 显示异常现象
    /// </summary>
    [AddListenerEvent]
    private void ShowAbnormalPhenomenon()
    {
        // Order matters at the end: isAbnormalPhenomenon must be true before
        // ShowAbnormalPhenomenonInternalStructure runs, because that method shows nothing while
        // the flag is false.
        PlayAbnormalPhenomenonAudio();
        SwitchTransparentMaterial();
        ShowAbnormalPhenomenonEffect();

        isAbnormalPhenomenon = true;
        ShowAbnormalPhenomenonInternalStructure();
    }

    /// <summary>
    /// 切换回去默认材质
    /// </summary>
    [AddListenerEvent]
    private void SwitchDefaultMaterial()
    {
        // Writes back the lists captured in Init; entities that Init did not record keep whatever
        // materials they have.
        foreach (var item in abnormalPhenomenonEntityDefaultMaterialDic)
        {
            GetEntity<MeshRenderer>(item.Key).materials = item.Value.ToArray();
        }
    }

    /// <summary>
    /// 显示异常现象特效
    /// </summary>
    [AddListenerEvent]
    private void ShowAbnormalPhenomenonEffect()
    {
        for (int i = 0; i < typicalAccidentData.abnormalPhenomenonEffectEntityName.Count; i++)
            DisplayEntity(true,typicalAccidentData.abnormalPhenomenonEffectEntityName[i]);
    }

    /// <summary>
    /// 显示异常现象内部构造
    /// </summary>
    private void ShowAbnormalPhenomenonInternalStructure()
    {
        // Only ever shows entities and never hides them. With isAbnormalPhenomenon false, the loop
        // runs but displays nothing.
        for (int i = 0; i < typicalAccidentData.abnormalPhenomenonInternalStructureEntityName.Count; i++)
        {
            if(isAbnormalPhenomenon)
                DisplayEntity(true, typicalAccidentData.abnormalPhenomenonInternalStructureEntityName[i]);
        }
    }

    /// <summary>
    /// 隐藏异常现象特效
    /// </summary>
    [AddListenerEvent]
    private void HideAbnormalPhenomenonEffect()
    {
        for (int i = 0; i < typicalAccidentData.abnormalPhenomenonEffectEntityName.Count; i++)
            DisplayEntity(false,typicalAccidentData.abnormalPhenomenonEffectEntityName[i]);
    }

    /// <summary>
    /// 播放异常现象音效
    /// </summary>
    [AddListenerEvent]
    private void PlayAbnormalPhenomenonAudio()
    {
        // Each audio method passes a name from typicalAccidentData, so it plays whatever Init last
        // stored.
        AudioFrameComponent.Instance.PlayEffectAudio(typicalAccidentData.abnormalPhenomenonAudioName);
    }

    /// <summary>
    /// 显示故障原因分析
    /// </summary>
    [AddListenerEvent]
    private void ShowFaultCauseAnalysis()
    {
        PlayFaultCauseAnalysisAudio();
    }

    /// <summary>
    /// 播放故障原因音效
    /// </summary>
    [AddListenerEvent]
    private void PlayFaultCauseAnalysisAudio()
    {
        AudioFrameComponent.Instance.PlayEffectAudio(typicalAccidentData.faultCauseAnalysisAudioName);
    }

    /// <summary>
    /// 显示故障处理方法
    /// </summary>
    [AddListenerEvent]
    private void ShowFaultHandlingMethods()
    {
        PlayFaultHandlingMethodsAudio();
    }

    /// <summary>
    /// 播放故障处理音效
    /// </summary>
    [AddListenerEvent]
    private void PlayFaultHandlingMethodsAudio()
    {
        AudioFrameComponent.Instance.PlayEffectAudio(typicalAccidentData.faultHandlingMethodsAudioName);
    }

    [AddListenerEvent]
    private void InKindHideMesh()
    {
        // Acts only in InKind mode while the frame is hidden. Otherwise the parts keep their full
        // materials and currentOperationEntityMaterialTemp is left as it is.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.InKind && !isShowFrame)
        {
            // Clearing drops any arrays saved by an earlier call, so InKindCancelHideMesh must run
            // before the next InKindHideMesh or the saved originals are lost.
            currentOperationEntityMaterialTemp.Clear();
            for (int i = 0; i < currentOperationEntity.Count; i++)
            {
                DisplayEntity(true, currentOperationEntity[i]);
                var _EntityMaterials = GetEntity<MeshRenderer>(currentOperationEntity[i]).materials;
                currentOperationEntityMaterialTemp.Add(currentOperationEntity[i], _EntityMaterials);
                // The part ends up with exactly one material: the last of its materials whose name
                // contains the MeshOutline's outline material name. Contains, rather than
                // equality, lets a name such as "Outline (Instance)" match "Outline". If no name
                // matches, the single slot stays null.
                Material[] _Materials = new Material[1];
                var _MaterialName = GetEntity<MeshOutline>(currentOperationEntity[i]).OutlineMaterial.name;
                for (int j = 0; j < _EntityMaterials.Length; j++)
                {
                    if (_EntityMaterials[j].name.Contains(_MaterialName))
                        _Materials[0] = _EntityMaterials[j];
                }
                GetEntity<MeshRenderer>(currentOperationEntity[i]).materials = _Materials;
            }
        }
    }

    [AddListenerEvent]
    private void InKindCancelHideMesh(bool showEntity = false)
    {
        // Uses the same mode and frame guard as InKindHideMesh; ShowFrame relies on calling this
        // before it sets isShowFrame.
        if (ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.InKind && !isShowFrame)
        {
            // Puts back the full arrays, then sets each current part visible or hidden according
            // to showEntity. The default false hides them; the accident 2 to 4 colour steps pass
            // true to keep the parts on screen.
            foreach(var item in currentOperationEntityMaterialTemp)
                GetEntity<MeshRenderer>(item.Key).materials = item.Value;
            currentOperationEntityMaterialTemp.Clear();
            for (int i = 0; i < currentOperationEntity.Count; i++)
                DisplayEntity(showEntity, currentOperationEntity[i]);
        }
    }


    /// <summary>
    /// Starts true, so the first ShowFrame is skipped until HideFrame runs; SerializeField lets the
    /// starting value be set in the inspector.
    /// </summary>
    [SerializeField] private bool isShowFrame = true;
   
    /// <summary>
    /// Maps each gate name to the local euler angles captured in Init before GateStart; GateDefault
    /// restores from it.
    /// </summary>
    private Dictionary<string, Vector3> gateDic = new Dictionary<string, Vector3>();
    /// <summary>
    /// Turns every gate to the rotate value given in the accident data.
    /// </summary>
    private void GateStart()
    {
        for (int i = 0; i < typicalAccidentData.gateList.Count; i++)
        {
            GetEntity<Transform>(typicalAccidentData.gateList[i].entityName).localEulerAngles = typicalAccidentData.gateList[i].rotate;
        }
    }
    /// <summary>
    /// Called at the end of each AccidentNRevert to return the gates to the angles recorded in
    /// Init.
    /// </summary>
    private void GateDefault()
    {
        foreach (var item in gateDic)
        {
            GetEntity<Transform>(item.Key).localEulerAngles = item.Value;
        }
    }

    /// <summary>
    /// 异常1故障处理步骤展示
    /// </summary>
    [AddListenerEvent]
    private void Accident1FaultHandlingMethods()
    {
        // Step 1 of accident 1 outlines switches jlsx_kg49_2 and jlsx_kg48_2 and makes them
        // interactive; a click or a touch start runs each switch's own handler. The cast assumes
        // InteractableEvents[0] holds an InteractableOnTouchReceiver; any other receiver type
        // throws InvalidCastException.
        PlayFaultHandlingMethodsAudio();
        GetEntity<MeshOutline>("jlsx_kg49_2").enabled = true;
        GetEntity<BoxCollider>("jlsx_kg49_2").enabled = true;
        GetEntity<BoundingBox>("jlsx_kg49_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg49_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg49_2").OnClick.AddListener(Accident1RotateToTarget1);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("jlsx_kg49_2").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident1RotateToTarget1);

        GetEntity<MeshOutline>("jlsx_kg48_2").enabled = true;
        GetEntity<BoxCollider>("jlsx_kg48_2").enabled = true;
        GetEntity<BoundingBox>("jlsx_kg48_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg48_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg48_2").OnClick.AddListener(Accident1RotateToTarget2);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("jlsx_kg48_2").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident1RotateToTarget2);

        // The two switches become the current step's parts, so in InKind mode InKindHideMesh
        // reduces each to its outline material.
        currentOperationEntity.Clear();
        currentOperationEntity.Add("jlsx_kg49_2");
        currentOperationEntity.Add("jlsx_kg48_2");
        InKindHideMesh();

    }

    /// <summary>
    /// Removes the interactivity added for jlsx_kg49_2 but leaves its outline on until the next
    /// step. Because the listeners are removed, the handler runs at most once each time it is
    /// enabled.
    /// </summary>
    private void Accident1ButtonRemove1()
    {
        GetEntity<BoxCollider>("jlsx_kg49_2").enabled = false;
        GetEntity<BoundingBox>("jlsx_kg49_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg49_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg49_2").OnClick.RemoveListener(Accident1RotateToTarget1);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("jlsx_kg49_2").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident1RotateToTarget1);
    }
    private void Accident1ButtonRemove2()
    {
        GetEntity<BoxCollider>("jlsx_kg48_2").enabled = false;
        GetEntity<BoundingBox>("jlsx_kg48_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg48_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg48_2").OnClick.RemoveListener(Accident1RotateToTarget2);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("jlsx_kg48_2").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident1RotateToTarget2);
    }

    /// <summary>
    /// Listeners are removed before the tween starts, so a second click during the 1-second turn
    /// cannot start another one. The x angle rises by 30, for example from 90 to 120. FastBeyond360
    /// makes DOTween turn by the full difference instead of taking the shortest way.
    /// </summary>
    private void Accident1RotateToTarget1()
    {
        Accident1ButtonRemove1();
        // Set when the switch is clicked, before the tween, so either completion callback can find
        // both flags already true.
        accident1Gate1 = true;
        var _OriginalEulerAngles = GetEntity<EntityItem>("jlsx_kg49_2").transform.localEulerAngles;
        GetEntity<EntityItem>("jlsx_kg49_2").transform.DOLocalRotate(
            new Vector3(_OriginalEulerAngles.x + 30, _OriginalEulerAngles.y, _OriginalEulerAngles.z), 1, RotateMode.FastBeyond360)
            .OnComplete(() =>
            {
                GetEntity<Transform>("liushui-2").localScale = new Vector3(0.6f, 0.6f, 0.6f);
                Accident1ProcessingCompleted();
            });
    }
    /// <summary>
    /// Mirrors Accident1RotateToTarget1 for jlsx_kg48_2, but scales "liushui-3" after the
    /// completion check rather than before it.
    /// </summary>
    private void Accident1RotateToTarget2()
    {
        Accident1ButtonRemove2();
        accident1Gate2 = true;
        var _OriginalEulerAngles = GetEntity<EntityItem>("jlsx_kg48_2").transform.localEulerAngles;
        GetEntity<EntityItem>("jlsx_kg48_2").transform.DOLocalRotate(
            new Vector3(_OriginalEulerAngles.x + 30, _OriginalEulerAngles.y, _OriginalEulerAngles.z), 1, RotateMode.FastBeyond360)
            .OnComplete(() =>
            {
                Accident1ProcessingCompleted();
                GetEntity<Transform>("liushui-3").localScale = new Vector3(0.6f, 0.6f, 0.6f);
            });
    }
    /// <summary>
    /// 异常1故障处理方法当闸门旋转成功后调用
    /// </summary>
    private void Accident1ProcessingCompleted()
    {
        // Moves on only when both flags are set, each one set when its switch is clicked. A
        // completion that finds one flag still false does nothing; one that finds both true moves
        // to ywj_csyw_1.
        if (accident1Gate1 && accident1Gate2)
        {
            // Restores the two switches' full materials and hides them, turns off their outlines,
            // and makes ywj_csyw_1 the only part of the current step.
            InKindCancelHideMesh();
            currentOperationEntity.Clear();
            GetEntity<MeshOutline>("jlsx_kg49_2").enabled = false;
            GetEntity<MeshOutline>("jlsx_kg48_2").enabled = false;

            GetEntity<MeshOutline>("ywj_csyw_1").enabled = true;
            GetEntity<BoxCollider>("ywj_csyw_1").enabled = true;
            GetEntity<BoundingBox>("ywj_csyw_1").enabled = true;
            GetEntity<Interactable>("ywj_csyw_1").enabled = true;
            GetEntity<Interactable>("ywj_csyw_1").OnClick.AddListener(Accident1RotateToTarget3);
            ((InteractableOnTouchReceiver)GetEntity<Interactable>("ywj_csyw_1").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident1RotateToTarget3);
            currentOperationEntity.Add("ywj_csyw_1");
            InKindHideMesh();
        }
    }

    /// <summary>
    /// 异常1故障处理第三步
    /// </summary>
    private void Accident1RotateToTarget3()
    {
        // Step 3 has no animation: the click itself scales "liushui-1" and goes straight on to
        // jlsx_kg42_2.
        Accident1ButtonRemove3();
        GetEntity<Transform>("liushui-1").localScale = new Vector3(0.6f, 0.6f, 0.6f);
        InKindCancelHideMesh();
        currentOperationEntity.Clear();
        GetEntity<MeshOutline>("ywj_csyw_1").enabled = false;

        GetEntity<MeshOutline>("jlsx_kg42_2").enabled = true;
        GetEntity<BoxCollider>("jlsx_kg42_2").enabled = true;
        GetEntity<BoundingBox>("jlsx_kg42_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg42_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg42_2").OnClick.AddListener(Accident1RotateToTarget4);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("jlsx_kg42_2").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident1RotateToTarget4);
        currentOperationEntity.Add("jlsx_kg42_2");
        InKindHideMesh();
    }
    
    
    private void Accident1ButtonRemove3()
    {
        GetEntity<BoxCollider>("ywj_csyw_1").enabled = false;
        GetEntity<BoundingBox>("ywj_csyw_1").enabled = false;
        GetEntity<Interactable>("ywj_csyw_1").enabled = false;
        GetEntity<Interactable>("ywj_csyw_1").OnClick.RemoveListener(Accident1RotateToTarget3);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ywj_csyw_1").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident1RotateToTarget3);
    }
    private void Accident1RotateToTarget4()
    {
        // Adds 45 to the x angle with RotateMode.Fast, which takes the shortest path, unlike the
        // 30-degree turns that use FastBeyond360. The next step runs from the tween's OnComplete.
        Accident1ButtonRemove4();
        var _OriginalEulerAngles = GetEntity<EntityItem>("jlsx_kg42_2").transform.localEulerAngles;
        GetEntity<EntityItem>("jlsx_kg42_2").transform.DOLocalRotate(
            new Vector3(_OriginalEulerAngles.x + 45, _OriginalEulerAngles.y, _OriginalEulerAngles.z), 1, RotateMode.Fast)
            .OnComplete(() =>
            {
                Accident1ProcessingCompleted2();
            });
    }

    private void Accident1ButtonRemove4()
    {
        GetEntity<BoxCollider>("jlsx_kg42_2").enabled = false;
        GetEntity<BoundingBox>("jlsx_kg42_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg42_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg42_2").OnClick.RemoveListener(Accident1RotateToTarget4);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("jlsx_kg42_2").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident1RotateToTarget4);
    }
    /// <summary>
    /// 异常1故障处理方法当管道旋转45度后调用
    /// </summary>
    private void Accident1ProcessingCompleted2()
    {
        // The final accident 1 step shows and hides effect entities under the "Accident1" key, the
        // same key Accident1Revert passes to EntityReleaseProcess. The two tasks are named, and
        // Accident1Revert deletes them by those names.
        InKindCancelHideMesh();
        currentOperationEntity.Clear();
        GetEntity<MeshOutline>("jlsx_kg42_2").enabled = false;

        DisplayEntity("Accident1", true, new string[] { "liushui-5 (1)" });
        AddTask("异常1特效1", 0.5f, 1, null, null, () =>
        {
            DisplayEntity("Accident1", false, new string[] { "liushui-5" });
        });
        AddTask("异常1特效2", 3, 1, null, null, () =>
        {
            DisplayEntity("Accident1", false, "tx12");
            DisplayEntity("Accident1", true, new string[] { "tx11" });
        });
    }

    /// <summary>
    /// 还原到操作前状态
    /// </summary>
    [AddListenerEvent]
    private void Accident1Revert()
    {
        // Resets accident 1 from whatever step was reached. The flags are cleared so a new run
        // must click both switches again, and the tweens are killed so their OnComplete callbacks
        // do not fire afterwards. The switches and water scales are set back to fixed values.
        isAbnormalPhenomenon = false;
        accident1Gate1 = false;
        accident1Gate2 = false;
        GetEntity<Transform>("jlsx_kg49_2").DOKill();
        GetEntity<Transform>("jlsx_kg48_2").DOKill();
        GetEntity<Transform>("jlsx_kg42_2").DOKill();
        GetEntity<Transform>("jlsx_kg49_2").localEulerAngles = new Vector3(90, 0, 0);
        GetEntity<Transform>("jlsx_kg48_2").localEulerAngles = new Vector3(90, 0, 0);
        GetEntity<Transform>("liushui-1").localScale = Vector3.one;
        GetEntity<Transform>("liushui-2").localScale = Vector3.one;
        GetEntity<Transform>("liushui-3").localScale = Vector3.one;
        // All four removal methods run whatever step was reached; UnityEvent.RemoveListener does
        // nothing for a listener that is not registered.
        Accident1ButtonRemove1();
        Accident1ButtonRemove2();
        Accident1ButtonRemove3();
        Accident1ButtonRemove4();
        SwitchDefaultMaterial();
        EntityReleaseProcess("Accident1");
        HideAbnormalPhenomenonEffect();
        DeleteTask("异常1旋转到目标位置3");
        DeleteTask("异常1特效1");
        DeleteTask("异常1特效2");
        InKindRecovery();
        GateDefault();
    }

    /// <summary>
    /// 异常2故障处理步骤展示
    /// </summary>
    [AddListenerEvent]
    private void Accident2FaultHandlingMethods()
    {
        // Accident 2 starts from switch jlsx_kg55_2, which is also made visible here. It then
        // moves to ddt1 and ddt2, whose colour changes, and ends with an effect swap.
        PlayFaultHandlingMethodsAudio();
        DisplayEntity(true, "jlsx_kg55_2");
        GetEntity<MeshOutline>("jlsx_kg55_2").enabled = true;
        GetEntity<BoxCollider>("jlsx_kg55_2").enabled = true;
        GetEntity<BoundingBox>("jlsx_kg55_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg55_2").enabled = true;
        GetEntity<Interactable>("jlsx_kg55_2").OnClick.AddListener(Accident2RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("jlsx_kg55_2").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident2RotateToTarget);
        currentOperationEntity.Clear();
        currentOperationEntity.Add("jlsx_kg55_2");
        InKindHideMesh();
    }

    private void Accident2ButtonRemove()
    {
        GetEntity<BoxCollider>("jlsx_kg55_2").enabled = false;
        GetEntity<BoundingBox>("jlsx_kg55_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg55_2").enabled = false;
        GetEntity<Interactable>("jlsx_kg55_2").OnClick.RemoveListener(Accident2RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("jlsx_kg55_2").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident2RotateToTarget);
    }

    /// <summary>
    /// 异常2处理过程第一步
    /// </summary>
    private void Accident2RotateToTarget()
    {
        Accident2ButtonRemove();

        var _OriginalEulerAngles = GetEntity<EntityItem>("jlsx_kg55_2").transform.localEulerAngles;
        // Subtracting 270 with FastBeyond360 makes the switch turn the full 270 degrees, where
        // RotateMode.Fast would reach the same angle the shorter 90-degree way. The task's 1
        // matches the tween's 1-second duration, and Accident2Revert deletes the task by name.
        GetEntity<EntityItem>("jlsx_kg55_2").transform.DOLocalRotate(
            new Vector3(_OriginalEulerAngles.x - 270, _OriginalEulerAngles.y, _OriginalEulerAngles.z), 1, RotateMode.FastBeyond360);
        AddTask("异常2旋转1", 1, 1, null, null, () =>
        {
            Accident2ProcessingCompleted();
        });
    }

    /// <summary>
    /// 异常2走完第一步调用
    /// </summary>
    private void Accident2ProcessingCompleted()
    {
        // Restores the switch's materials, then swaps the pipe renderers from the materials cached
        // in StartComponent to the final ones.
        InKindCancelHideMesh();
        currentOperationEntity.Clear();
        GetEntity<MeshOutline>("jlsx_kg55_2").enabled = false;

        GetEntity<MeshRenderer>("zz1  (25)").material = shui2Final;
        GetEntity<MeshRenderer>("ww1  (19)").material = shui2Final;
        GetEntity<MeshRenderer>("zz1  (24)").material = shui2Final;
        GetEntity<MeshRenderer>("ww1  (18)").material = shui2Final;
        GetEntity<MeshRenderer>("zz1  (23)").material = shui2Final;
        GetEntity<MeshRenderer>("zzlj1_zt_blg").material = shui2Final;
        GetEntity<MeshRenderer>("zz1  (22)").material = shui2Final;
        GetEntity<MeshRenderer>("ww1  (17)").material = shui2Final;
        GetEntity<MeshRenderer>("zz1  (21)").material = shui2Final;
        GetEntity<MeshRenderer>("zz1  (20)").material = shui2Final;
        GetEntity<MeshRenderer>("zz1  (19)").material = shui2Final;
        GetEntity<MeshRenderer>("ww1  (15)").material = shui1Final;
        GetEntity<MeshRenderer>("ww1  (16)").material = shui1Final;

        GetEntity<MeshOutline>("ddt1").enabled = true;
        GetEntity<BoxCollider>("ddt1").enabled = true;
        GetEntity<BoundingBox>("ddt1").enabled = true;
        GetEntity<Interactable>("ddt1").enabled = true;

        // Both parts call Accident2RotateToTarget2, and Accident2ButtonRemove2 detaches it from
        // both, so touching either one runs the step once.
        GetEntity<Interactable>("ddt1").OnClick.AddListener(Accident2RotateToTarget2);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt1").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident2RotateToTarget2);
        GetEntity<MeshOutline>("ddt2").enabled = true;
        GetEntity<BoxCollider>("ddt2").enabled = true;
        GetEntity<BoundingBox>("ddt2").enabled = true;
        GetEntity<Interactable>("ddt2").enabled = true;

        GetEntity<Interactable>("ddt2").OnClick.AddListener(Accident2RotateToTarget2);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt2").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident2RotateToTarget2);
        currentOperationEntity.Clear();
        currentOperationEntity.Add("ddt1");    //外部改变颜色设备1
        currentOperationEntity.Add("ddt2");    //外部改变颜色设备2
        InKindHideMesh();

    }

    /// <summary>
    /// 异常2处理过程第二步
    /// </summary>
    private void Accident2RotateToTarget2()
    {
        // InKindCancelHideMesh(true) restores the full materials and keeps ddt1 and ddt2 visible
        // so their colour tween can be seen. The colour moves to accident2ChangeColor over 3
        // seconds; the task at 8 switches tx2's grandchildren to tx2Final and fades the colour
        // back over another 3, and the task at 11, which is 8 plus that 3, finishes the step.
        Accident2ButtonRemove2();
        InKindCancelHideMesh(true);

        GetEntity<MeshOutline>("ddt1").enabled = false;
        GetEntity<MeshOutline>("ddt2").enabled = false;
        GetEntity<MeshRenderer>("ddt1").materials[0].DOColor(accident2ChangeColor, 3);
        GetEntity<MeshRenderer>("ddt2").materials[0].DOColor(accident2ChangeColor, 3);

        AddTask("异常2颜色渐变1", 8, 1, null, null, () =>
        {
            GetEntity<Transform>("tx2").GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material = tx2Final;
            GetEntity<Transform>("tx2").GetChild(0).GetChild(1).GetComponent<MeshRenderer>().material = tx2Final;
            GetEntity<MeshRenderer>("ddt1").materials[0].DOColor(accident2OriginColor, 3);
            GetEntity<MeshRenderer>("ddt2").materials[0].DOColor(accident2OriginColor, 3);
        });

        AddTask("异常2颜色渐变2", 11, 1, null, null, () =>
        {
            Accident2ProcessingCompleted2();
        });

    }

    /// <summary>
    /// Detaches the shared handler from both ddt parts; their outlines are turned off in
    /// Accident2RotateToTarget2 instead.
    /// </summary>
    private void Accident2ButtonRemove2()
    {
        GetEntity<BoxCollider>("ddt1").enabled = false;
        GetEntity<BoundingBox>("ddt1").enabled = false;
        GetEntity<Interactable>("ddt1").enabled = false;
        GetEntity<Interactable>("ddt1").OnClick.RemoveListener(Accident2RotateToTarget2);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt1").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident2RotateToTarget2);
        GetEntity<BoxCollider>("ddt2").enabled = false;
        GetEntity<BoundingBox>("ddt2").enabled = false;
        GetEntity<Interactable>("ddt2").enabled = false;
        GetEntity<Interactable>("ddt2").OnClick.RemoveListener(Accident2RotateToTarget2);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt2").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident2RotateToTarget2);
    }

    /// <summary>
    /// 异常2处理完成2
    /// </summary>
    private void Accident2ProcessingCompleted2()
    {
        // Clears the step's parts. The effect swap uses the "异常2" key, which Accident2Revert also
        // passes to EntityReleaseProcess.
        InKindCancelHideMesh();
        currentOperationEntity.Clear();

        AddTask("异常2特效1", 3, 1, null, null, () =>
        {
            DisplayEntity("异常2", true, new string[] { "tx11" });
            DisplayEntity("异常2", false, "tx13");
        });
    }
    [AddListenerEvent]
    private void Accident2Revert()
    {
        // Puts accident 2 back: it kills the switch tween and sets a fixed angle, restores the
        // cached pipe materials, and gives both tx2 grandchildren the material cached from child
        // 0.
        isAbnormalPhenomenon = false;
        GetEntity<EntityItem>("jlsx_kg55_2").transform.DOKill();
        GetEntity<EntityItem>("jlsx_kg55_2").transform.localEulerAngles = new Vector3(90, 0, -180);
        GetEntity<MeshRenderer>("zz1  (25)").material = shui2Origin;
        GetEntity<MeshRenderer>("ww1  (19)").material = shui2Origin;
        GetEntity<MeshRenderer>("zz1  (24)").material = shui2Origin;
        GetEntity<MeshRenderer>("ww1  (18)").material = shui2Origin;
        GetEntity<MeshRenderer>("zz1  (23)").material = shui2Origin;
        GetEntity<MeshRenderer>("zzlj1_zt_blg").material = shui2Origin;
        GetEntity<MeshRenderer>("zz1  (22)").material = shui2Origin;
        GetEntity<MeshRenderer>("ww1  (17)").material = shui2Origin;
        GetEntity<MeshRenderer>("zz1  (21)").material = shui2Origin;
        GetEntity<MeshRenderer>("zz1  (20)").material = shui2Origin;
        GetEntity<MeshRenderer>("zz1  (19)").material = shui2Origin;
        GetEntity<MeshRenderer>("ww1  (15)").material = shui1Origin;
        GetEntity<MeshRenderer>("ww1  (16)").material = shui1Origin;
        GetEntity<Transform>("tx2").GetChild(0).GetChild(0).GetComponent<MeshRenderer>().material = tx2Origin;
        GetEntity<Transform>("tx2").GetChild(0).GetChild(1).GetComponent<MeshRenderer>().material = tx2Origin;
        EntityReleaseProcess("异常2");
        Accident2ButtonRemove();
        Accident2ButtonRemove2();
        // The colour tweens are killed before the colour is set, or a running DOColor would
        // overwrite the reset.
        GetEntity<MeshRenderer>("ddt1").materials[0].DOKill();
        GetEntity<MeshRenderer>("ddt2").materials[0].DOKill();
        GetEntity<MeshRenderer>("ddt1").materials[0].color = accident2OriginColor;
        GetEntity<MeshRenderer>("ddt2").materials[0].color = accident2OriginColor;
        HideAbnormalPhenomenonEffect();
        SwitchDefaultMaterial();

        // Deleting all four named tasks keeps pending steps from running after the revert.
        DeleteTask("异常2旋转1");
        DeleteTask("异常2颜色渐变1");
        DeleteTask("异常2颜色渐变2");
        DeleteTask("异常2特效1");

        InKindRecovery();
        GateDefault();
    }

    /// <summary>
    /// 异常3故障处理步骤展示
    /// </summary>
    [AddListenerEvent]
    private void Accident3FaultHandlingMethods()
    {
        // Accident 3 uses ddt3 and ddt4 with accident3ChangeColor. Accident 4 uses the same two
        // parts with accident2ChangeColor and its own handler, so each revert removes only its own
        // listeners.
        PlayFaultHandlingMethodsAudio();
        GetEntity<MeshOutline>("ddt3").enabled = true;
        GetEntity<BoxCollider>("ddt3").enabled = true;
        GetEntity<BoundingBox>("ddt3").enabled = true;
        GetEntity<Interactable>("ddt3").enabled = true;
        GetEntity<Interactable>("ddt3").OnClick.AddListener(Accident3RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt3").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident3RotateToTarget);
        GetEntity<MeshOutline>("ddt4").enabled = true;
        GetEntity<BoxCollider>("ddt4").enabled = true;
        GetEntity<BoundingBox>("ddt4").enabled = true;
        GetEntity<Interactable>("ddt4").enabled = true;
        GetEntity<Interactable>("ddt4").OnClick.AddListener(Accident3RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt4").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident3RotateToTarget);
        currentOperationEntity.Clear();
        currentOperationEntity.Add("ddt3");
        currentOperationEntity.Add("ddt4");
        InKindHideMesh();
    }
    private void Accident3ButtonRemove()
    {
        GetEntity<BoxCollider>("ddt3").enabled = false;
        GetEntity<BoundingBox>("ddt3").enabled = false;
        GetEntity<Interactable>("ddt3").enabled = false;
        GetEntity<Interactable>("ddt3").OnClick.RemoveListener(Accident3RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt3").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident3RotateToTarget);
        GetEntity<BoxCollider>("ddt4").enabled = false;
        GetEntity<BoundingBox>("ddt4").enabled = false;
        GetEntity<Interactable>("ddt4").enabled = false;
        GetEntity<Interactable>("ddt4").OnClick.RemoveListener(Accident3RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt4").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident3RotateToTarget);
    }

    /// <summary>
    /// Follows the same timing as accident 2: the colour changes over 3, fades back to
    /// accident2OriginColor at 8, and the step completes at 11. No tx2 material is swapped.
    /// </summary>
    private void Accident3RotateToTarget()
    {
        Accident3ButtonRemove();
        InKindCancelHideMesh(true);

        GetEntity<MeshOutline>("ddt3").enabled = false;
        GetEntity<MeshOutline>("ddt4").enabled = false;
        GetEntity<MeshRenderer>("ddt3").materials[0].DOColor(accident3ChangeColor, 3);
        GetEntity<MeshRenderer>("ddt4").materials[0].DOColor(accident3ChangeColor, 3);

        AddTask("异常3颜色渐变1", 8, 1, null, null, () =>
        {
            GetEntity<MeshRenderer>("ddt3").materials[0].DOColor(accident2OriginColor, 3);
            GetEntity<MeshRenderer>("ddt4").materials[0].DOColor(accident2OriginColor, 3);
        });

        AddTask("异常3颜色渐变2", 11, 1, null, null, () =>
        {
            Accident3ProcessingCompleted();
        });
    }

    /// <summary>
    /// 异常3处理完成
    /// </summary>
    private void Accident3ProcessingCompleted()
    {
        // Clears the step's parts and schedules the effect swap under the "Accident3" key, which
        // Accident3Revert passes to EntityReleaseProcess.
        InKindCancelHideMesh();
        currentOperationEntity.Clear();

        AddTask("异常3特效", 3, 1, null, null, () =>
        {
            DisplayEntity("Accident3", false, "tx13 (1)");
            DisplayEntity("Accident3", true, new string[] { "tx11" });
        });
    }
    
    private bool accident3IsFirst = true;

    /// <summary>
    /// 还原到操作前状态
    /// </summary>
    [AddListenerEvent]
    private void Accident3Revert()
    {
        // ddt3 and ddt4 are reset to accident2OriginColor, the same resting colour used for ddt1
        // and ddt2.
        isAbnormalPhenomenon = false;
        accident3IsFirst = true;
        GetEntity<MeshRenderer>("ddt3").materials[0].DOKill();
        GetEntity<MeshRenderer>("ddt4").materials[0].DOKill();
        GetEntity<MeshRenderer>("ddt3").materials[0].color = accident2OriginColor;
        GetEntity<MeshRenderer>("ddt4").materials[0].color = accident2OriginColor;
        EntityReleaseProcess("Accident3");
        Accident3ButtonRemove();
        SwitchDefaultMaterial();
        HideAbnormalPhenomenonEffect();

        DeleteTask("异常3颜色渐变1");
        DeleteTask("异常3颜色渐变2");
        DeleteTask("异常3特效");
        InKindRecovery();
        GateDefault();
    }

    /// <summary>
    /// 异常4故障处理步骤展示
    /// </summary>
    [AddListenerEvent]
    private void Accident4FaultHandlingMethods()
    {
        // Enables the same two parts as accident 3, but wires them to Accident4RotateToTarget.
        PlayFaultHandlingMethodsAudio();
        GetEntity<MeshOutline>("ddt3").enabled = true;
        GetEntity<BoxCollider>("ddt3").enabled = true;
        GetEntity<BoundingBox>("ddt3").enabled = true;
        GetEntity<Interactable>("ddt3").enabled = true;
        GetEntity<Interactable>("ddt3").OnClick.AddListener(Accident4RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt3").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident4RotateToTarget);
        GetEntity<MeshOutline>("ddt4").enabled = true;
        GetEntity<BoxCollider>("ddt4").enabled = true;
        GetEntity<BoundingBox>("ddt4").enabled = true;
        GetEntity<Interactable>("ddt4").enabled = true;
        GetEntity<Interactable>("ddt4").OnClick.AddListener(Accident4RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt4").InteractableEvents[0].Receiver).OnTouchStart.AddListener(Accident4RotateToTarget);
        currentOperationEntity.Clear();
        currentOperationEntity.Add("ddt3");
        currentOperationEntity.Add("ddt4");
        InKindHideMesh();
    }

    private void Accident4ButtonRemove()
    {
        GetEntity<BoxCollider>("ddt3").enabled = false;
        GetEntity<BoundingBox>("ddt3").enabled = false;
        GetEntity<Interactable>("ddt3").enabled = false;
        GetEntity<Interactable>("ddt3").OnClick.RemoveListener(Accident4RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt3").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident4RotateToTarget);
        GetEntity<BoxCollider>("ddt4").enabled = false;
        GetEntity<BoundingBox>("ddt4").enabled = false;
        GetEntity<Interactable>("ddt4").enabled = false;
        GetEntity<Interactable>("ddt4").OnClick.RemoveListener(Accident4RotateToTarget);
        ((InteractableOnTouchReceiver)GetEntity<Interactable>("ddt4").InteractableEvents[0].Receiver).OnTouchStart.RemoveListener(Accident4RotateToTarget);
    }

    /// <summary>
    /// Matches Accident3RotateToTarget except for the target colour, accident2ChangeColor, and the
    /// step it completes.
    /// </summary>
    private void Accident4RotateToTarget()
    {
        Accident4ButtonRemove();
        InKindCancelHideMesh(true);

        GetEntity<MeshOutline>("ddt3").enabled = false;
        GetEntity<MeshOutline>("ddt4").enabled = false;
        GetEntity<MeshRenderer>("ddt3").materials[0].DOColor(accident2ChangeColor, 3);
        GetEntity<MeshRenderer>("ddt4").materials[0].DOColor(accident2ChangeColor, 3);
        
        AddTask("异常4颜色渐变1", 8, 1, null, null, () =>
        {
            GetEntity<MeshRenderer>("ddt3").materials[0].DOColor(accident2OriginColor, 3);
            GetEntity<MeshRenderer>("ddt4").materials[0].DOColor(accident2OriginColor, 3);
        });

        AddTask("异常4颜色渐变2", 11, 1, null, null, () =>
        {
            Accident4ProcessingCompleted();
        });
    }

    /// <summary>
    /// 异常4处理完成
    /// </summary>
    private void Accident4ProcessingCompleted()
    {
        // Schedules the "Accident4" effect swap, which hides tx14 and shows tx11.
        InKindCancelHideMesh();
        currentOperationEntity.Clear();

        AddTask("异常4特效", 3, 1, null, null, () =>
        {
            DisplayEntity("Accident4", false, "tx14");
            DisplayEntity("Accident4", true, new string[] { "tx11" });
        });
    }

    /// <summary>
    /// 还原到操作前状态
    /// </summary>
    [AddListenerEvent]
    private void Accident4Revert()
    {
        // Mirrors Accident3Revert for accident 4's handler, tasks and release key.
        isAbnormalPhenomenon = false;
        Accident4ButtonRemove();
        GetEntity<MeshRenderer>("ddt3").materials[0].DOKill();
        GetEntity<MeshRenderer>("ddt4").materials[0].DOKill();
        GetEntity<MeshRenderer>("ddt3").materials[0].color = accident2OriginColor;
        GetEntity<MeshRenderer>("ddt4").materials[0].color = accident2OriginColor;
        SwitchDefaultMaterial();
        EntityReleaseProcess("Accident4");
        HideAbnormalPhenomenonEffect();

        DeleteTask("异常4颜色渐变1");
        DeleteTask("异常4颜色渐变2");
        DeleteTask("异常4特效");
        InKindRecovery();
        GateDefault();
    }

    /// <summary>
    /// Cached in StartComponent. Accident2ProcessingCompleted assigns the Final materials and
    /// Accident2Revert the Origin ones.
    /// </summary>
    private Material shui1Origin;    //第二部第一个水流原始材质
    private Material shui1Final;     //第二部第一个水流最终材质
    private Material shui2Origin;    //第二部第二个水流原始材质
    private Material shui2Final;     //第二部第二个水流最终材质
    private Material tx2Origin;    //第二部第三个水流原始材质
    private Material tx2Final;     //第二部第三个水流最终材质
    /// <summary>
    /// Set when its switch is clicked and cleared only by Accident1Revert.
    /// </summary>
    private bool accident1Gate1;  //第一个闸门是否完成
    private bool accident1Gate2;  //第二个闸门是否完成
    /// <summary>
    /// Resting colour for ddt1 to ddt4: every fade-back and every revert uses it.
    /// </summary>
    private Color accident2OriginColor = new Color(0.608f, 0.4204658f, 0.05471998f);    //原始颜色
    private Color accident2ChangeColor = new Color(1f, 0, 0);    //改变颜色
    /// <summary>
    /// Used only by Accident3RotateToTarget.
    /// </summary>
    private Color accident3ChangeColor = new Color(0.002536496f, 0.460087776f, 0.5377358f);    //改变颜色
}
