/*
 * A mode-selection window with three MRTK buttons: Offline, InKind and Exit. Each button swaps a
 * selected image and an unselected image on focus enter and exit, and plays a press sound when
 * pressed. Its release action runs only if the finger is still touching the button or the button
 * still has focus. Offline and InKind both store the chosen mode in operationModel, move the
 * DeviceOperation and TypicalAccidentOperation views under their scene canvases, set the
 * environment move data and leave this window, but each goes to a different next view. Exit opens
 * the ExitSure view, and GetOperationModel reads the stored mode back.
 */
using Cysharp.Threading.Tasks;
using VallezaFramework;
using DG.Tweening;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class ModelSelect : BaseWindow
{
    private GameObject _exit;
    private Interactable _exitInteractable;
    private PressableButtonHoloLens2 _exitPressableButtonHoloLens2;
    private Image _exitNoSelect;
    private Image _exitSelect;
    private Image _offlineUnSelect;
    private Image _offlineSelect;
    private Image _inKindUnSelect;
    private Image _inKindSelect;
    private GameObject _offline;
    private Interactable _offlineInteractable;
    private PressableButtonHoloLens2 _offlinePressableButtonHoloLens2;
    private GameObject _inKind;
    private Interactable _inKindInteractable;
    private PressableButtonHoloLens2 _inKindPressableButtonHoloLens2;

    /// <summary>
    /// Holds the chosen mode, which only the Offline and InKind release handlers write; until one
    /// of them runs it keeps the enum's default value.
    /// </summary>
    public OperationModel operationModel;

    /// <summary>
    /// Registers the enter, exit, press and release handlers for all three buttons, using the
    /// Interactable and PressableButtonHoloLens2 fields that InitView binds, so those fields must
    /// already be bound.
    /// </summary>
    public override void Init()
    {
        MRTKButtonListener.AddListener(_offlineInteractable, _offlinePressableButtonHoloLens2, OnOfflineEnter, OnOfflineExit, OnOfflinePressed, OnOfflineRelease);
        MRTKButtonListener.AddListener(_inKindInteractable, _inKindPressableButtonHoloLens2, OnInKindEnter, OnInKindExit, OnInKindPressed, OnInKindRelease);
        MRTKButtonListener.AddListener(_exitInteractable, _exitPressableButtonHoloLens2, OnExitEnter, OnExitExit, OnExitPressed, OnExitRelease);
    }

    /// <summary>
    /// On focus enter the selected image is shown and the unselected one hidden, and the matching
    /// exit handler reverses the pair; the InKind and Exit buttons follow the same pattern.
    /// </summary>
    private void OnOfflineEnter()
    {
        DisPlayObj(true, _offlineSelect);
        DisPlayObj(false, _offlineUnSelect);
    }

    private void OnOfflineExit()
    {
        DisPlayObj(false, _offlineSelect);
        DisPlayObj(true, _offlineUnSelect);
    }

    private void OnOfflinePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// If the finger has left the button and the button has lost focus, the release counts as
    /// cancelled and nothing else happens.
    /// </summary>
    private async void OnOfflineRelease()
    {
        if (!_offlinePressableButtonHoloLens2.IsTouching && !_offlineInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // Waits 245 ms after the unpress sound starts before changing views; because the method is
        // async void, the MRTK event that called it does not wait for this delay.
        await UniTask.Delay(245);
        operationModel = OperationModel.Offline;
        // Moves the DeviceOperation view under the EnvOperationCanvas entity and zeroes its local
        // position so it sits at that canvas's origin; the TypicalAccidentOperation view gets the
        // same treatment, and the InKind handler repeats both steps.
        Transform deviceOperationTransform= ViewFrameComponent.Instance.GetView(typeof(DeviceOperation)).transform;
        deviceOperationTransform.SetParent(GetEntity<Transform>("EnvOperationCanvas"));
        deviceOperationTransform.localPosition = Vector3.zero;
        Transform accidentTransform= ViewFrameComponent.Instance.GetView(typeof(TypicalAccidentOperation)).transform;
        accidentTransform.SetParent(GetEntity<Transform>("TypicalAccidentOperationCanvas"));
        accidentTransform.localPosition = Vector3.zero;
        // Offline skips any QR step: it opens MainMenu, shows Env, and shows the device operation
        // frame before setting the environment move data last.
        HideThisView();
        ShowView(typeof(MainMenu));


        DisplayEntity(true,"Env");
        ListenerFrameComponent.Instance.deviceOperation.ShowFrame();
        ListenerFrameComponent.Instance.envMoveSceneComponent.SetEnvMoveData();
    }

    private void OnInKindEnter()
    {
        DisPlayObj(true, _inKindSelect);
        DisPlayObj(false, _inKindUnSelect);
    }

    private void OnInKindExit()
    {
        DisPlayObj(false, _inKindSelect);
        DisPlayObj(true, _inKindUnSelect);
    }

    private void OnInKindPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnInKindRelease()
    {
        if (!_inKindPressableButtonHoloLens2.IsTouching && !_inKindInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        await UniTask.Delay(245);
        operationModel = OperationModel.InKind;
        
        Transform deviceOperationTransform = ViewFrameComponent.Instance.GetView(typeof(DeviceOperation)).transform;
        deviceOperationTransform.SetParent(GetEntity<Transform>("EnvOperationCanvas"));
        deviceOperationTransform.localPosition = Vector3.zero;
        Transform accidentTransform = ViewFrameComponent.Instance.GetView(typeof(TypicalAccidentOperation)).transform;
        accidentTransform.SetParent(GetEntity<Transform>("TypicalAccidentOperationCanvas"));
        accidentTransform.localPosition = Vector3.zero;

        // Unlike Offline, InKind sets the environment move data before this window hides.
        ListenerFrameComponent.Instance.envMoveSceneComponent.SetEnvMoveData();

        HideThisView();
        // If GetIsFirstScan returns false the user is sent to ScanQRCodeTips, whose FirstScan
        // later shows Env and MainMenu; if it returns true, Env and MainMenu are shown here
        // directly.
        if (!ListenerFrameComponent.Instance.scanQRCodeSceneComponent.GetIsFirstScan())
        {
            ShowView(typeof(ScanQRCodeTips));
        }
        else
        {
            DisplayEntity(true, "Env");
            ShowView(typeof(MainMenu));
        }
    }

    private void OnExitEnter()
    {
        DisPlayObj(true, _exitSelect);
        DisPlayObj(false, _exitNoSelect);
    }

    private void OnExitExit()
    {
        DisPlayObj(false, _exitSelect);
        DisPlayObj(true, _exitNoSelect);
    }

    private void OnExitPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Exit closes nothing itself; after the same touch/focus guard and delay it only swaps this
    /// window for ExitSure.
    /// </summary>
    private async void OnExitRelease()
    {
        if (!_exitPressableButtonHoloLens2.IsTouching && !_exitInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(245);
        HideThisView();
        ShowView(typeof(ExitSure));
    }


    /// <summary>
    /// Marked with AddListenerEvent, it returns the mode last set by a release handler.
    /// </summary>
    [AddListenerEvent]
    private OperationModel GetOperationModel()
    {
        return operationModel;
    }

    /// <summary>
    /// Binds fields by child name; a name such as Offline is bound three times with different field
    /// types, so each call fetches a different component from the same child.
    /// </summary>
    protected override void InitView()
    {
        BindUi(ref _exit, "Exit");
        BindUi(ref _exitInteractable, "Exit");
        BindUi(ref _exitPressableButtonHoloLens2, "Exit");
        BindUi(ref _exitNoSelect, "ExitNoSelect");
        BindUi(ref _exitSelect, "ExitSelect");
        BindUi(ref _offlineUnSelect, "OfflineUnSelect");
        BindUi(ref _offlineSelect, "OfflineSelect");
        BindUi(ref _inKindUnSelect, "InKindUnSelect");
        BindUi(ref _inKindSelect, "InKindSelect");
        BindUi(ref _offline, "Offline");
        BindUi(ref _offlineInteractable, "Offline");
        BindUi(ref _offlinePressableButtonHoloLens2, "Offline");
        BindUi(ref _inKind, "InKind");
        BindUi(ref _inKindInteractable, "InKind");
        BindUi(ref _inKindPressableButtonHoloLens2, "InKind");
    }

    protected override void InitListener()
    {
        
    }


    /// <summary>
    /// Calls the base hide first, then removes the same handler delegates that Init added;
    /// method-group delegates on the same instance compare equal, so each removal matches its
    /// registration.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        MRTKButtonListener.RemoveListener(_offlineInteractable, _offlinePressableButtonHoloLens2, OnOfflineEnter, OnOfflineExit, OnOfflinePressed, OnOfflineRelease);
        MRTKButtonListener.RemoveListener(_inKindInteractable, _inKindPressableButtonHoloLens2, OnInKindEnter, OnInKindExit, OnInKindPressed, OnInKindRelease);
        MRTKButtonListener.RemoveListener(_exitInteractable, _exitPressableButtonHoloLens2, OnExitEnter, OnExitExit, OnExitPressed, OnExitRelease);

    }
}
