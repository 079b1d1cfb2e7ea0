/*
 * Presents a menu of four accident scenarios plus a return button for a HoloLens 2 window.
 * Releasing a scenario button closes this window and opens that scenario's view, and Return opens
 * MainMenu. InitView binds each image and button component by child name, Init registers enter,
 * exit, press and release handlers with MRTKButtonListener for all five buttons, and OnViewHide
 * removes the same set. Enter and exit swap a button's highlighted and plain images, press plays a
 * sound, and release plays an unpress sound and then switches view. The window keeps no state
 * beyond the bound components.
 */
using Cysharp.Threading.Tasks;
using VallezaFramework;
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
/// <summary>
/// The attribute makes Unity require a BaseWindowGenerateScripts component on the same GameObject
/// as this window.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]

public class TypicalAccident : BaseWindow
{

    /// <summary>
    /// Plain images, shown while no pointer is over the matching button.
    /// </summary>
    private Image _accident1NoSelect;
    private Image _accident2NoSelect;
    private Image _accident3NoSelect;
    private Image _accident4NoSelect;
    /// <summary>
    /// Highlighted images, shown while a pointer is over the matching button.
    /// </summary>
    private Image _accident1Select;
    private Image _accident2Select;
    private Image _accident3Select;
    private Image _accident4Select;
    /// <summary>
    /// Each accident button is reached through two components bound from one child name:
    /// Interactable, whose HasFocus is checked, and PressableButtonHoloLens2, whose IsTouching is
    /// checked.
    /// </summary>
    private Interactable _accident1Interactable;
    private PressableButtonHoloLens2 _accident1PressableButtonHoloLens2;
    private Interactable _accident2Interactable;
    private PressableButtonHoloLens2 _accident2PressableButtonHoloLens2;
    private Interactable _accident3Interactable;
    private PressableButtonHoloLens2 _accident3PressableButtonHoloLens2;
    private Interactable _accident4Interactable;
    private PressableButtonHoloLens2 _accident4PressableButtonHoloLens2;
    private Image _returnNoSelect;
    private Image _returnSelect;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;

    /// <summary>
    /// Attaches one handler set per button; OnViewHide detaches the same five sets using the same
    /// methods.
    /// </summary>
    public override void Init()
    {
        MRTKButtonListener.AddListener(_accident1Interactable, _accident1PressableButtonHoloLens2, OnAccident1Enter, OnAccident1Exit, OnAccident1Pressed, OnAccident1Release);
        MRTKButtonListener.AddListener(_accident2Interactable, _accident2PressableButtonHoloLens2, OnAccident2Enter, OnAccident2Exit, OnAccident2Pressed, OnAccident2Release);
        MRTKButtonListener.AddListener(_accident3Interactable, _accident3PressableButtonHoloLens2, OnAccident3Enter, OnAccident3Exit, OnAccident3Pressed, OnAccident3Release);
        MRTKButtonListener.AddListener(_accident4Interactable, _accident4PressableButtonHoloLens2, OnAccident4Enter, OnAccident4Exit, OnAccident4Pressed, OnAccident4Release);
        MRTKButtonListener.AddListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
    }

    private void OnAccident1Enter()
    {
        // On hover enter the highlighted image goes on and the plain image goes off, and the
        // matching Exit handler reverses this.
        DisPlayObj(true, _accident1Select);
        DisPlayObj(false, _accident1NoSelect);
    }

    private void OnAccident1Exit()
    {
        DisPlayObj(false, _accident1Select);
        DisPlayObj(true, _accident1NoSelect);
    }

    private void OnAccident1Pressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnAccident1Release()
    {
        // A release with neither a touch nor focus on the button is ignored, so releasing away
        // from the button opens nothing.
        if (!_accident1PressableButtonHoloLens2.IsTouching && !_accident1Interactable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // As an async void handler it returns to its caller at this await, and the view switch
        // follows 245 ms after the unpress sound starts.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        // Hides this window first and then opens the scenario view, the same order used by each
        // release handler here.
        HideThisView();
        ShowView(typeof(LiquidFloodingInDistillationTower));
    }



    private void OnAccident2Enter()
    {
        DisPlayObj(true, _accident2Select);
        DisPlayObj(false, _accident2NoSelect);
    }

    private void OnAccident2Exit()
    {
        DisPlayObj(false, _accident2Select);
        DisPlayObj(true, _accident2NoSelect);
    }

    private void OnAccident2Pressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnAccident2Release()
    {
        // Same touch-or-focus check as Accident1, applied to the second button's own components.
        if (!_accident2PressableButtonHoloLens2.IsTouching && !_accident2Interactable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // Same 245 ms wait as Accident1 before switching to the second scenario.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        HideThisView();
        ShowView(typeof(SystemPressureNegativePressure));
    }



    private void OnAccident3Enter()
    {
        DisPlayObj(true, _accident3Select);
        DisPlayObj(false, _accident3NoSelect);
    }

    private void OnAccident3Exit()
    {
        DisPlayObj(false, _accident3Select);
        DisPlayObj(true, _accident3NoSelect);
    }

    private void OnAccident3Pressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnAccident3Release()
    {
        // Same touch-or-focus check, applied to the third button's components.
        if (!_accident3PressableButtonHoloLens2.IsTouching && !_accident3Interactable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // Same 245 ms wait before switching to the third scenario.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        HideThisView();
        ShowView(typeof(MistEntrainmentInDistillationTower));
    }



    private void OnAccident4Enter()
    {
        DisPlayObj(true, _accident4Select);
        DisPlayObj(false, _accident4NoSelect);
    }

    private void OnAccident4Exit()
    {
        DisPlayObj(false, _accident4Select);
        DisPlayObj(true, _accident4NoSelect);
    }

    private void OnAccident4Pressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    /// <summary>
    /// Unlike the other release handlers this one is synchronous, so it switches to the fourth
    /// scenario right after the unpress sound with no wait.
    /// </summary>
    private void OnAccident4Release()
    {
        if (!_accident4PressableButtonHoloLens2.IsTouching && !_accident4Interactable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();


        HideThisView();
        ShowView(typeof(SevereLeakageInTheDistillationTower));
    }

    private void OnReturnEnter()
    {
        DisPlayObj(true, _returnSelect);
        DisPlayObj(false, _returnNoSelect);
    }

    private void OnReturnExit()
    {
        DisPlayObj(false, _returnSelect);
        DisPlayObj(true, _returnNoSelect);
    }


    private void OnReturnPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnReturnRelease()
    {
        // Same touch-or-focus check as the scenario buttons, applied to the return button.
        if (!_returnPressableButtonHoloLens2.IsTouching && !_returnInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        // Closes this menu and goes back to MainMenu after the 245 ms wait.
        HideThisView();
        ShowView(typeof(MainMenu));
    }

    /// <summary>
    /// Looks up fields by child name; each Interactable and PressableButtonHoloLens2 pair shares
    /// the name of its button.
    /// </summary>
    protected override void InitView()
    {
        BindUi(ref _accident1NoSelect, "Accident1NoSelect");
        BindUi(ref _accident2NoSelect, "Accident2NoSelect");
        BindUi(ref _accident3NoSelect, "Accident3NoSelect");
        BindUi(ref _accident4NoSelect, "Accident4NoSelect");
        BindUi(ref _accident1Select, "Accident1Select");
        BindUi(ref _accident2Select, "Accident2Select");
        BindUi(ref _accident3Select, "Accident3Select");
        BindUi(ref _accident4Select, "Accident4Select");
        BindUi(ref _accident1Interactable, "Accident1");
        BindUi(ref _accident1PressableButtonHoloLens2, "Accident1");
        BindUi(ref _accident2Interactable, "Accident2");
        BindUi(ref _accident2PressableButtonHoloLens2, "Accident2");
        BindUi(ref _accident3Interactable, "Accident3");
        BindUi(ref _accident3PressableButtonHoloLens2, "Accident3");
        BindUi(ref _accident4Interactable, "Accident4");
        BindUi(ref _accident4PressableButtonHoloLens2, "Accident4");
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
    }

    /// <summary>
    /// Empty: the button handlers are attached in Init instead.
    /// </summary>
    protected override void InitListener()
    {

    }
    public override void OnViewHide()
    {
        // base.OnViewHide runs first, then each handler set attached in Init is removed with the
        // same methods that were passed to AddListener.
        base.OnViewHide();
        MRTKButtonListener.RemoveListener(_accident1Interactable, _accident1PressableButtonHoloLens2, OnAccident1Enter, OnAccident1Exit, OnAccident1Pressed, OnAccident1Release);
        MRTKButtonListener.RemoveListener(_accident2Interactable, _accident2PressableButtonHoloLens2, OnAccident2Enter, OnAccident2Exit, OnAccident2Pressed, OnAccident2Release);
        MRTKButtonListener.RemoveListener(_accident3Interactable, _accident3PressableButtonHoloLens2, OnAccident3Enter, OnAccident3Exit, OnAccident3Pressed, OnAccident3Release);
        MRTKButtonListener.RemoveListener(_accident4Interactable, _accident4PressableButtonHoloLens2, OnAccident4Enter, OnAccident4Exit, OnAccident4Pressed, OnAccident4Release);
        MRTKButtonListener.RemoveListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
    }
}
