/*
 * Sets up one device-operation window and handles its return button. Init plays the audio clip
 * named in normalRunDeviceData and wires the return button. It then has the normal-run device
 * scene component place the frame, device and pipeline entities from that data, and opens
 * DeviceOperation. OnSave and OnLoad write and read normalRunDeviceData as JSON, so OnLoad must
 * run before Init for loaded values to be used. Releasing the return button switches to the
 * NormalRun view, and hiding the window unwires the button and calls DeviceDefault.
 */
using Cysharp.Threading.Tasks;  
using VallezaFramework;
using System;
using UnityEngine.Networking;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using Microsoft.MixedReality.Toolkit.UI;
using DG.Tweening;
//样式文件的自动生成//
[RequireComponent(typeof(BaseWindowGenerateScripts))]

public class AtmosphericDistillationOperation : BaseWindow
{
    #region 数据定义
    /// <summary>
    /// Init reads the audio name, entity names, positions, rotations, animation list and gate list
    /// from this object. OnLoad replaces the whole object.
    /// </summary>
    public NormalRunDeviceData normalRunDeviceData = new NormalRunDeviceData();
    #region 按钮引用
    private Image _returnNoSelect;
    private Image _returnSelect;
   
  

    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    #endregion 
    #endregion
public void OnSave()
    {
        var json = JsonUtility.ToJson(normalRunDeviceData);
        // The file name is viewType plus ".json", so each window type keeps its own file in the
        // device storage path, and OnLoad reads back the same name.
        FileOperationComponent.SaveTextToLoad(RuntimeGlobal.GetDeviceStoragePath(), viewType + ".json",json);
    }

    public void OnLoad()
    {
       var json = FileOperationComponent.GetTextToLoad(RuntimeGlobal.GetDeviceStoragePath(),viewType+".json");
       // The loaded object replaces the current one entirely; nothing is merged with earlier
       // values.
       normalRunDeviceData = JsonUtility.FromJson<NormalRunDeviceData>(json);
    }

    public override void Init()
    {
        
        AudioFrameComponent.Instance.PlayEffectAudio(normalRunDeviceData.audioName);
        
        // AddListener clears existing handlers before adding, so calling Init again does not stack
        // callbacks. OnViewHide clears them again.
        MRTKButtonListener.AddListener(_returnInteractable,_returnPressableButtonHoloLens2,OnReturnEnter, OnReturnExit,OnReturnPressed,OnReturnRelease);
        ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.DeviceInit(normalRunDeviceData.frameEntityName,
            normalRunDeviceData.framePos, normalRunDeviceData.frameRot, normalRunDeviceData.deviceEntityName,
            normalRunDeviceData.devicePos,normalRunDeviceData.deviceRot, normalRunDeviceData.pipelineEntityName,
            normalRunDeviceData.pipelineEffectName,normalRunDeviceData.animationList,normalRunDeviceData.gateList);
        
        // The device entities are placed before DeviceOperation is shown.
        ShowView(typeof(DeviceOperation));
    }

    void OnReturnEnter()
    {
        // Hover shows the highlighted image and hides the plain one; OnReturnExit reverses this.
        DisPlayObj(true,_returnSelect);
        DisPlayObj(false,_returnNoSelect);
    }
    void OnReturnExit()
    {
        DisPlayObj(false,_returnSelect);
        DisPlayObj(true,_returnNoSelect);
    }

    void OnReturnPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    
    async void OnReturnRelease()
    {
        // A release that comes after the finger has left the button and focus has been lost is
        // ignored, so sliding off the button does not navigate.
        if(_returnPressableButtonHoloLens2.IsTouching==false && _returnInteractable.HasFocus==false){return;}
     
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // Waits 245 ms after the unpress sound before the view switch. Because this is async void,
        // the caller does not wait for the switch or see its exceptions.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        HideThisView();
        ShowView(typeof(NormalRun));
       
    }
    

#region 模板方法1--数据层(UI引用代码生成区域)
    
    protected override void InitView()
    {
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
        BindUi(ref _returnSelect , "ReturnSelect");
        // The Interactable and the pressable button are both bound from the same "Return" object.
        BindUi(ref _returnInteractable,"Return");
        BindUi(ref _returnPressableButtonHoloLens2,"Return");
        
        
    }

    #endregion

#region 模板方法2--逻辑层（事件监听代码生成区域）

    protected override void InitListener()
    {
        
    }
    #endregion
    
    
    
    /// <summary>
    /// 当窗口切换至隐藏的时候
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        //在被隐藏的时候移除所有事件监听 
        
        
        //卸载事件监听
        MRTKButtonListener.RemoveListener(_returnInteractable,_returnPressableButtonHoloLens2,OnReturnEnter, OnReturnExit,OnReturnPressed,OnReturnRelease);
        // Runs after the listeners are removed and returns the device scene that Init set up to
        // its default state.
        ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.DeviceDefault();
    }
}
