/*
 * A window offering two operations and a Return button, each an MRTK button whose selected and
 * unselected images swap on focus enter and exit, and which plays a press sound on press. On
 * release, if the finger is still touching the button or it still has focus, the handler plays the
 * unpress sound, waits 245 ms, hides this window and opens a target view. Operation1 opens
 * AtmosphericDistillationOperation, Operation2 opens VacuumDistillationOperation and Return opens
 * MainMenu. Handlers are attached in Init, and the operation buttons' handlers are detached in
 * OnViewHide.
 */
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class NormalRun : BaseWindow
{
    private Image _operation1NoSelect;
    private Image _operation2NoSelect;
    private Image _operation1Select;
    private Image _operation2Select;
    private Interactable _operation1Interactable;
    private PressableButtonHoloLens2 _operation1PressableButtonHoloLens2;
    private Interactable _operation2Interactable;
    private PressableButtonHoloLens2 _operation2PressableButtonHoloLens2;
    private Image _returnNoSelect;
    private Image _returnSelect;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;


    /// <summary>
    /// Registers four callbacks for each button, passing the Interactable and
    /// PressableButtonHoloLens2 fields that InitView binds.
    /// </summary>
    public override void Init()
    {
        MRTKButtonListener.AddListener(_operation1Interactable, _operation1PressableButtonHoloLens2, OnOperation1Enter, OnOperation1Exit, OnOperation1Pressed, OnOperation1Release);
        MRTKButtonListener.AddListener(_operation2Interactable, _operation2PressableButtonHoloLens2, OnOperation2Enter, OnOperation2Exit, OnOperation2Pressed, OnOperation2Release);
        MRTKButtonListener.AddListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
    }

    /// <summary>
    /// This enter/exit pair keeps one of ReturnSelect and ReturnNoSelect visible, the same way the
    /// two operation buttons do.
    /// </summary>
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

    /// <summary>
    /// Drops a release that comes after the finger has slid off the button and focus has moved
    /// away, so dragging out of the button cancels it.
    /// </summary>
    private async void OnReturnRelease()
    {
        if (!_returnPressableButtonHoloLens2.IsTouching && !_returnInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // The view switch comes 245 ms after the unpress sound starts; because this is async void,
        // the MRTK event does not wait for it.
        await UniTask.Delay(245);
        HideThisView();
        ShowView(typeof(MainMenu));
    }

    private void OnOperation1Enter()
    {
        DisPlayObj(true, _operation1Select);
        DisPlayObj(false, _operation1NoSelect);

    }

    private void OnOperation1Exit()
    {
        DisPlayObj(false, _operation1Select);
        DisPlayObj(true, _operation1NoSelect);

    }

    private void OnOperation1Pressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Opens the atmospheric distillation view; OnOperation2Release is the same except for its
    /// target view.
    /// </summary>
    private async void OnOperation1Release()
    {
        if (!_operation1PressableButtonHoloLens2.IsTouching && !_operation1Interactable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        await UniTask.Delay(245);
        HideThisView();
        ShowView(typeof(AtmosphericDistillationOperation));
    }

    private void OnOperation2Enter()
    {
        DisPlayObj(true, _operation2Select);
        DisPlayObj(false, _operation2NoSelect);
    }

    private void OnOperation2Exit()
    {
        DisPlayObj(false, _operation2Select);
        DisPlayObj(true, _operation2NoSelect);
    }

    private void OnOperation2Pressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnOperation2Release()
    {
        if (!_operation2PressableButtonHoloLens2.IsTouching && !_operation2Interactable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        await UniTask.Delay(245);
        HideThisView();
        ShowView(typeof(VacuumDistillationOperation));
    }



    /// <summary>
    /// Each button name is bound twice, once as an Interactable and once as a
    /// PressableButtonHoloLens2, and each button also gets a Select and NoSelect image pair.
    /// </summary>
    protected override void InitView()
    {
        BindUi(ref _operation1NoSelect, "Operation1NoSelect");
        BindUi(ref _operation2NoSelect, "Operation2NoSelect");

        BindUi(ref _operation1Select, "Operation1Select");
        BindUi(ref _operation2Select, "Operation2Select");

        BindUi(ref _operation1Interactable, "Operation1");
        BindUi(ref _operation1PressableButtonHoloLens2, "Operation1");

        BindUi(ref _operation2Interactable, "Operation2");
        BindUi(ref _operation2PressableButtonHoloLens2, "Operation2");

        BindUi(ref _returnNoSelect, "ReturnNoSelect");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
    }

    protected override void InitListener()
    {

    }


    /// <summary>
    /// Runs the base hide first, then detaches the two operation buttons' delegates from Init;
    /// delegates made from the same methods on this instance compare equal, so the removal matches
    /// the registration.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        MRTKButtonListener.RemoveListener(_operation1Interactable, _operation1PressableButtonHoloLens2, OnOperation1Enter, OnOperation1Exit, OnOperation1Pressed, OnOperation1Release);
        MRTKButtonListener.RemoveListener(_operation2Interactable, _operation2PressableButtonHoloLens2, OnOperation2Enter, OnOperation2Exit, OnOperation2Pressed, OnOperation2Release);
    }



}
