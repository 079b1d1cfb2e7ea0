/*
 * Drives a two-panel HoloLens menu for a typical-accident training view. It has a show/hide toggle
 * for a frame (labelled as a device in in-kind mode) and a three-step chain: abnormal phenomenon,
 * then fault cause analysis, then fault handling methods. Each step is accepted only after the one
 * before it. Init wires every button on both panels to hover, press and release handlers through
 * MRTKButtonListener, then sets label text and scene setup according to the operation model. A
 * release on either panel updates the images on both panels and sets the shared flags, which keeps
 * the two panels in step. OnViewHide puts the flags, the images and the scene frame back to their
 * defaults.
 */
using Cysharp.Threading.Tasks;
using DG.Tweening;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class TypicalAccidentOperation : BaseWindow
{
    #region UI组件

    /// <summary>
    /// Each button on the first panel has a Select image, an UnSelect image, a label, and an
    /// Interactable plus a PressableButtonHoloLens2. InitView binds the Interactable and the
    /// PressableButtonHoloLens2 from the same child object.
    /// </summary>
    private Image _framePanel;
    private Image _showFrameSelect;
    private Image _showFrameUnSelect;
    private TextMeshProUGUI _showFrameLabel;
    private Interactable _showFrameInteractable;
    private PressableButtonHoloLens2 _showFramePressableButtonHoloLens2;
    private Image _hideFrameSelect;
    private Image _hideFrameUnSelect;
    private TextMeshProUGUI _hideFrameLabel;
    private Interactable _hideFrameInteractable;
    private PressableButtonHoloLens2 _hideFramePressableButtonHoloLens2;
    private Image _abnormalPhenomenonSelect;
    private Image _abnormalPhenomenonUnSelect;
    private TextMeshProUGUI _abnormalPhenomenonLabel;
    private Interactable _abnormalPhenomenonInteractable;
    private PressableButtonHoloLens2 _abnormalPhenomenonPressableButtonHoloLens2;
    private Image _faultCauseAnalysisSelect;
    private Image _faultCauseAnalysisUnSelect;
    private TextMeshProUGUI _faultCauseAnalysisLabel;
    private Interactable _faultCauseAnalysisInteractable;
    private PressableButtonHoloLens2 _faultCauseAnalysisPressableButtonHoloLens2;
    private Image _faultHandlingMethodsSelect;
    private Image _faultHandlingMethodsUnSelect;
    private TextMeshProUGUI _faultHandlingMethodsLabel;
    private Interactable _faultHandlingMethodsInteractable;
    private PressableButtonHoloLens2 _faultHandlingMethodsPressableButtonHoloLens2;
    /// <summary>
    /// Mirror set for FramePanel2. These are driven by the handlers whose names end in 2, but the
    /// release handlers of either panel write to both sets.
    /// </summary>
    private Image _framePanel2;
    private Image _showFrameSelect2;
    private Image _showFrameUnSelect2;
    private TextMeshProUGUI _showFrameLabel2;
    private Interactable _showFrame2Interactable;
    private PressableButtonHoloLens2 _showFrame2PressableButtonHoloLens2;
    private Image _hideFrameSelect2;
    private Image _hideFrameUnSelect2;
    private TextMeshProUGUI _hideFrameLabel2;
    private Interactable _hideFrame2Interactable;
    private PressableButtonHoloLens2 _hideFrame2PressableButtonHoloLens2;
    private Image _abnormalPhenomenonSelect2;
    private Image _abnormalPhenomenonUnSelect2;
    private TextMeshProUGUI _abnormalPhenomenonLabel2;
    private Interactable _abnormalPhenomenon2Interactable;
    private PressableButtonHoloLens2 _abnormalPhenomenon2PressableButtonHoloLens2;
    private Image _faultCauseAnalysisSelect2;
    private Image _faultCauseAnalysisUnSelect2;
    private TextMeshProUGUI _faultCauseAnalysisLabel2;
    private Interactable _faultCauseAnalysis2Interactable;
    private PressableButtonHoloLens2 _faultCauseAnalysis2PressableButtonHoloLens2;
    private Image _faultHandlingMethodsSelect2;
    private Image _faultHandlingMethodsUnSelect2;
    private TextMeshProUGUI _faultHandlingMethodsLabel2;
    private Interactable _faultHandlingMethods2Interactable;
    private PressableButtonHoloLens2 _faultHandlingMethods2PressableButtonHoloLens2;

    #endregion

    #region 状态机相关

    /// <summary>
    /// Shared by both panels. The Exit handlers read it to decide which show/hide highlight stays
    /// lit. The release handlers set it, and OnViewHide resets it to true.
    /// </summary>
    public bool isShowFrame = true; //默认选中显示框架

    /// <summary>
    /// The three step flags form a chain. Each one becomes true only through its own release
    /// handler while the earlier flags are true, and only OnViewHide sets them back to false.
    /// </summary>
    public bool isAbnormalPhenomenon; //默认选中不显示异常现象

    public bool isFaultCauseAnalysis; //默认选中不显示故障原因分析

    public bool isFaultHandlingMethods; //默认选中不显示故障处理方式

    #endregion

    public override void Init()
    {
        #region 绑定视图事件

        // First-panel buttons. The four callbacks map to hover enter, hover exit, press and
        // release.
        MRTKButtonListener.AddListener(
            _showFrameInteractable, _showFramePressableButtonHoloLens2,
            OnShowFrameEnter,
            OnShowFrameExit,
            OnShowFramePressed,
            OnShowFrameRelease);

        MRTKButtonListener.AddListener(
            _hideFrameInteractable, _hideFramePressableButtonHoloLens2,
            OnHideFrameEnter,
            OnHideFrameExit,
            OnHideFramePressed,
            OnHideFrameRelease);

        MRTKButtonListener.AddListener(
            _abnormalPhenomenonInteractable, _abnormalPhenomenonPressableButtonHoloLens2,
            OnAbnormalPhenomenonEnter,
            OnAbnormalPhenomenonExit,
            OnAbnormalPhenomenonPressed,
            OnAbnormalPhenomenonRelease);

        MRTKButtonListener.AddListener(
            _faultCauseAnalysisInteractable, _faultCauseAnalysisPressableButtonHoloLens2,
            OnFaultCauseAnalysisEnter,
            OnFaultCauseAnalysisExit,
            OnFaultCauseAnalysisPressed,
            OnFaultCauseAnalysisRelease);

        MRTKButtonListener.AddListener(
            _faultHandlingMethodsInteractable, _faultHandlingMethodsPressableButtonHoloLens2,
            OnFaultHandlingMethodsEnter,
            OnFaultHandlingMethodsExit,
            OnFaultHandlingMethodsPressed,
            OnFaultHandlingMethodsRelease);

        // Second-panel buttons reuse the first panel's Pressed handlers because those only play
        // the press sound. Enter, Exit and Release have separate 2 variants because they check the
        // panel-2 button or light the panel-2 images.
        MRTKButtonListener.AddListener(
            _showFrame2Interactable, _showFrame2PressableButtonHoloLens2,
            OnShowFrameEnter2,
            OnShowFrameExit2,
            OnShowFramePressed,
            OnShowFrameRelease2);

        MRTKButtonListener.AddListener(
            _hideFrame2Interactable, _hideFrame2PressableButtonHoloLens2,
            OnHideFrameEnter2,
            OnHideFrameExit2,
            OnHideFramePressed,
            OnHideFrameRelease2);

        MRTKButtonListener.AddListener(
            _abnormalPhenomenon2Interactable, _abnormalPhenomenon2PressableButtonHoloLens2,
            OnAbnormalPhenomenonEnter2,
            OnAbnormalPhenomenonExit2,
            OnAbnormalPhenomenonPressed,
            OnAbnormalPhenomenonRelease2);

        MRTKButtonListener.AddListener(
            _faultCauseAnalysis2Interactable, _faultCauseAnalysis2PressableButtonHoloLens2,
            OnFaultCauseAnalysisEnter2,
            OnFaultCauseAnalysisExit2,
            OnFaultCauseAnalysisPressed,
            OnFaultCauseAnalysisRelease2);

        MRTKButtonListener.AddListener(
            _faultHandlingMethods2Interactable, _faultHandlingMethods2PressableButtonHoloLens2,
            OnFaultHandlingMethodsEnter2,
            OnFaultHandlingMethodsExit2,
            OnFaultHandlingMethodsPressed,
            OnFaultHandlingMethodsRelease2);

        #endregion
        
        // The label wording and any scene preparation depend on the operation model reported by
        // the frame component.
        switch (ListenerFrameComponent.Instance.modelSelect.GetOperationModel())
        {
            // Offline mode only changes the show/hide labels to the frame wording and does no
            // scene setup.
            case OperationModel.Offline:
                ChangeOfflineLabelContent();
                break;
            // In-kind mode relabels the buttons and calls the parameterless InKindInit. It then
            // calls the list overload once for each accident view whose GetViewState is true,
            // passing object names that belong to that accident.
            case OperationModel.InKind:
                ChangeInKindLabelContent();
                ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.InKindInit();
                // The checks are independent ifs. If several accident views report true,
                // InKindInit receives several lists in this order, and if none do, only the
                // parameterless call runs.
                if (GetViewState(typeof(LiquidFloodingInDistillationTower)))
                    ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.InKindInit(
                        new System.Collections.Generic.List<string>
                        {
                            //筛板部分
                            "jlsx_kg49_2",
                            "jlsx_kg48_2",
                            //冷凝器部分
                            "ywj_csyw_1",
                            //塔釜部分
                            "jlsx_kg42_2",
                        });
                if (GetViewState(typeof(SystemPressureNegativePressure)))
                    ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.InKindInit(
                        new System.Collections.Generic.List<string>
                        {
                            "jlsx_kg55_2",
                            "ddt1",
                            "ddt2"
                        });
                // The mist entrainment and severe leakage cases pass the same two names.
                if (GetViewState(typeof(MistEntrainmentInDistillationTower)))
                    ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.InKindInit(
                        new System.Collections.Generic.List<string>
                        {
                            "ddt3",
                            "ddt4"
                        });
                if (GetViewState(typeof(SevereLeakageInTheDistillationTower)))
                    ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.InKindInit(
                        new System.Collections.Generic.List<string>
                        {
                            "ddt3",
                            "ddt4"
                        });
                break;
            // None leaves the labels as they are in the scene and skips scene setup.
            case OperationModel.None:
                break;
            default:
                // Any other enum value stops Init with an exception, after all the button
                // listeners above are already attached.
                throw new System.ArgumentOutOfRangeException();
        }
    }

    #region 视图事件

    /// <summary>
    /// Sets the show/hide labels on both panels to the frame wording ("show frame" and "hide
    /// frame"). The step labels are left unchanged.
    /// </summary>
    [AddListenerEvent]
    private void ChangeOfflineLabelContent()
    {
        _showFrameLabel.text = "显示框架";
        _showFrameLabel2.text = "显示框架";
        _hideFrameLabel.text = "隐藏框架";
        _hideFrameLabel2.text = "隐藏框架";
    }

    /// <summary>
    /// In-kind wording replaces "frame" with "device" on the same four labels. Like the offline
    /// version, it leaves the three step labels alone.
    /// </summary>
    [AddListenerEvent]
    private void ChangeInKindLabelContent()
    {
        _showFrameLabel2.text = "显示装置";
        _showFrameLabel.text = "显示装置";
        _hideFrameLabel.text = "隐藏装置";
        _hideFrameLabel2.text = "隐藏装置";
    }

    /// <summary>
    /// Exposes the current show/hide state. It returns the live flag, so the value reflects the
    /// last completed release or reset.
    /// </summary>
    [AddListenerEvent]
    private bool GetIsShowFrame()
    {
        return isShowFrame;
    }

    private void OnShowFrameEnter()
    {
        // Hover always lights the show highlight, even when the frame is already shown.
        DisPlayObj(true, _showFrameSelect);
    }

    private void OnShowFrameExit()
    {
        // While the frame is shown, the show Select image doubles as the active-state marker, so
        // leaving the button only clears it when the frame is hidden.
        if (!isShowFrame)
            DisPlayObj(false, _showFrameSelect);
    }

    private void OnShowFramePressed()
    {
        // Shared by both panels' show buttons. It only plays the press sound and does not change
        // any state.
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// async void, so the MRTK callback returns at once and everything after the await runs later
    /// without the caller waiting on it.
    /// </summary>
    private async void OnShowFrameRelease()
    {
        // Ignores a release when the pointer is neither touching the button nor focusing it, for
        // example a finger that slid off before lifting. In that case nothing is played or
        // changed.
        if (!_showFramePressableButtonHoloLens2.IsTouching && !_showFrameInteractable.HasFocus)
        {
            return;
        }

        // Waits 245 ms before the unpress sound and the state change, so the visual switch follows
        // the press animation rather than the instant of release.
        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // Clears the hide highlights on both panels and lights hide-unselect plus show-select on
        // both, so each panel shows the frame-visible state.
        DisPlayObj(false, _hideFrameSelect.gameObject, _hideFrameSelect2.gameObject);
        DisPlayObj(true, _hideFrameUnSelect.gameObject, _showFrameSelect.gameObject, _hideFrameUnSelect2.gameObject,
            _showFrameSelect2.gameObject);
        // Set before ShowFrame, so isShowFrame already reads true when the scene call runs.
        isShowFrame = true;

        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.ShowFrame();
    }

    private void OnShowFrameEnter2()
    {
        DisPlayObj(true, _showFrameSelect2);
    }

    private void OnShowFrameExit2()
    {
        if (!isShowFrame)
            DisPlayObj(false, _showFrameSelect2);
    }

    /// <summary>
    /// Same sequence as OnShowFrameRelease, but the touch/focus gate checks the panel-2 button. The
    /// image updates and the scene call are identical.
    /// </summary>
    private async void OnShowFrameRelease2()
    {
        if (!_showFrame2PressableButtonHoloLens2.IsTouching && !_showFrame2Interactable.HasFocus)
        {
            return;
        }

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        DisPlayObj(false, _hideFrameSelect.gameObject, _hideFrameSelect2.gameObject);
        DisPlayObj(true, _hideFrameUnSelect.gameObject, _showFrameSelect.gameObject, _hideFrameUnSelect2.gameObject,
            _showFrameSelect2.gameObject);
        isShowFrame = true;

        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.ShowFrame();
    }

    private void OnHideFrameEnter()
    {
        // Hover always lights the hide highlight.
        DisPlayObj(true, _hideFrameSelect);
    }

    private void OnHideFrameExit()
    {
        // Mirror of the show-exit rule: the hide Select image is kept lit while the frame is
        // hidden, because it then marks the active choice.
        if (isShowFrame)
            DisPlayObj(false, _hideFrameSelect);
    }

    private void OnHideFramePressed()
    {
        // Shared by both panels' hide buttons and only plays the press sound.
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnHideFrameRelease()
    {
        // Same touch/focus gate as the show handlers. A release away from the button does nothing.
        if (!_hideFramePressableButtonHoloLens2.IsTouching && !_hideFrameInteractable.HasFocus)
        {
            return;
        }

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // Switches both panels to the frame-hidden look: the show highlights are cleared, and
        // show-unselect plus hide-select are lit.
        DisPlayObj(false, _showFrameSelect, _showFrameSelect2);
        DisPlayObj(true, _showFrameUnSelect.gameObject, _hideFrameSelect.gameObject, _showFrameUnSelect2.gameObject,
            _hideFrameSelect2.gameObject);

        // Here the scene call comes before the flag update, the reverse of the show handlers, so
        // isShowFrame still reads true while HideFrame runs.
        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.HideFrame();
        isShowFrame = false;
    }

    private void OnHideFrameEnter2()
    {
        DisPlayObj(true, _hideFrameSelect2);
    }

    private void OnHideFrameExit2()
    {
        if (isShowFrame)
            DisPlayObj(false, _hideFrameSelect2);
    }

    /// <summary>
    /// Panel-2 twin of OnHideFrameRelease. Only the touch/focus gate uses the panel-2 button.
    /// </summary>
    private async void OnHideFrameRelease2()
    {
        if (!_hideFrame2PressableButtonHoloLens2.IsTouching && !_hideFrame2Interactable.HasFocus)
        {
            return;
        }

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        DisPlayObj(false, _showFrameSelect, _showFrameSelect2);
        DisPlayObj(true, _showFrameUnSelect.gameObject, _hideFrameSelect.gameObject, _showFrameUnSelect2.gameObject,
            _hideFrameSelect2.gameObject);

        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.HideFrame();
        isShowFrame = false;
    }

    private void OnAbnormalPhenomenonEnter()
    {
        // Once the step has been taken, hover is ignored so the selected look is not swapped back.
        if (isAbnormalPhenomenon) return;
        DisPlayObj(true, _abnormalPhenomenonSelect);
        DisPlayObj(false, _abnormalPhenomenonUnSelect);
    }

    private void OnAbnormalPhenomenonExit()
    {
        // Exit restores the unselect look only while the step is not yet taken, mirroring the
        // Enter rule.
        if (isAbnormalPhenomenon) return;
        DisPlayObj(false, _abnormalPhenomenonSelect);
        DisPlayObj(true, _abnormalPhenomenonUnSelect);
    }

    private void OnAbnormalPhenomenonPressed()
    {
        // Shared press sound for both abnormal-phenomenon buttons.
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnAbnormalPhenomenonRelease()
    {
        if (!_abnormalPhenomenonPressableButtonHoloLens2.IsTouching && !_abnormalPhenomenonInteractable.HasFocus)
        {
            return;
        }

        // The step runs at most once per showing of the view. A later release returns here without
        // a sound or a scene call.
        if (isAbnormalPhenomenon) return;
        DisPlayObj(true, _abnormalPhenomenonSelect, _abnormalPhenomenonSelect2);
        DisPlayObj(false, _abnormalPhenomenonUnSelect, _abnormalPhenomenonUnSelect2);

        // Set before the 245 ms delay, so a second release during the wait is already rejected by
        // the guard above. The selected images also appear at once, before the sound.
        isAbnormalPhenomenon = true;

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // Reached only on the first accepted release since the last OnViewHide.
        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.ShowAbnormalPhenomenon();
    }

    private void OnAbnormalPhenomenonEnter2()
    {
        // Panel-2 hover uses the same once-only rule and the same shared flag.
        if (isAbnormalPhenomenon) return;
        DisPlayObj(true, _abnormalPhenomenonSelect2);
        DisPlayObj(false, _abnormalPhenomenonUnSelect2);
    }

    private void OnAbnormalPhenomenonExit2()
    {
        if (isAbnormalPhenomenon) return;
        DisPlayObj(false, _abnormalPhenomenonSelect2);
        DisPlayObj(true, _abnormalPhenomenonUnSelect2);
    }

    /// <summary>
    /// Panel-2 release, gated on the panel-2 button. It lights both panels and shares the single
    /// isAbnormalPhenomenon flag, so either panel completes the step for both.
    /// </summary>
    private async void OnAbnormalPhenomenonRelease2()
    {
        if (!_abnormalPhenomenon2PressableButtonHoloLens2.IsTouching && !_abnormalPhenomenon2Interactable.HasFocus)
        {
            return;
        }

        if (isAbnormalPhenomenon) return;
        DisPlayObj(true, _abnormalPhenomenonSelect, _abnormalPhenomenonSelect2);
        DisPlayObj(false, _abnormalPhenomenonUnSelect, _abnormalPhenomenonUnSelect2);

        isAbnormalPhenomenon = true;

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.ShowAbnormalPhenomenon();
    }

    private void OnFaultCauseAnalysisEnter()
    {
        // Hover feedback appears only after the abnormal-phenomenon step and before this step is
        // taken. Until then the button keeps its unselect look on hover.
        if (!isAbnormalPhenomenon || isFaultCauseAnalysis) return;
        DisPlayObj(true, _faultCauseAnalysisSelect);
        DisPlayObj(false, _faultCauseAnalysisUnSelect);
    }

    private void OnFaultCauseAnalysisExit()
    {
        // Same gate as Enter, so an exit cannot change the images of a locked or already completed
        // step.
        if (!isAbnormalPhenomenon || isFaultCauseAnalysis) return;
        DisPlayObj(false, _faultCauseAnalysisSelect);
        DisPlayObj(true, _faultCauseAnalysisUnSelect);
    }

    private void OnFaultCauseAnalysisPressed()
    {
        // Shared press sound. It plays even when the step is still locked, because the chain gate
        // is only checked on release.
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnFaultCauseAnalysisRelease()
    {
        if (!_faultCauseAnalysisPressableButtonHoloLens2.IsTouching && !_faultCauseAnalysisInteractable.HasFocus)
        {
            return;
        }

        // Enforces the order: a release before the abnormal-phenomenon step, or after this step,
        // returns without a sound.
        if (!isAbnormalPhenomenon || isFaultCauseAnalysis) return;
        // Marked done before the delay, so a repeat release inside the 245 ms window is also
        // rejected.
        isFaultCauseAnalysis = true;
        DisPlayObj(true, _faultCauseAnalysisSelect, _faultCauseAnalysisSelect2);
        DisPlayObj(false, _faultCauseAnalysisUnSelect, _faultCauseAnalysisUnSelect2);

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.ShowFaultCauseAnalysis();
    }

    private void OnFaultCauseAnalysisEnter2()
    {
        // Panel-2 hover, with the same two-flag gate as panel 1.
        if (!isAbnormalPhenomenon || isFaultCauseAnalysis) return;
        DisPlayObj(true, _faultCauseAnalysisSelect2);
        DisPlayObj(false, _faultCauseAnalysisUnSelect2);
    }

    private void OnFaultCauseAnalysisExit2()
    {
        if (!isAbnormalPhenomenon || isFaultCauseAnalysis) return;
        DisPlayObj(false, _faultCauseAnalysisSelect2);
        DisPlayObj(true, _faultCauseAnalysisUnSelect2);
    }

    /// <summary>
    /// Panel-2 release for the analysis step. It uses the shared flags and updates both panels'
    /// images.
    /// </summary>
    private async void OnFaultCauseAnalysisRelease2()
    {
        if (!_faultCauseAnalysis2PressableButtonHoloLens2.IsTouching && !_faultCauseAnalysis2Interactable.HasFocus)
        {
            return;
        }

        if (!isAbnormalPhenomenon || isFaultCauseAnalysis) return;
        isFaultCauseAnalysis = true;
        DisPlayObj(true, _faultCauseAnalysisSelect, _faultCauseAnalysisSelect2);
        DisPlayObj(false, _faultCauseAnalysisUnSelect, _faultCauseAnalysisUnSelect2);

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.ShowFaultCauseAnalysis();
    }

    private void OnFaultHandlingMethodsEnter()
    {
        // The last step in the chain. Hover feedback needs both earlier flags true and this one
        // still false.
        if (!isAbnormalPhenomenon || !isFaultCauseAnalysis || isFaultHandlingMethods) return;
        DisPlayObj(true, _faultHandlingMethodsSelect);
        DisPlayObj(false, _faultHandlingMethodsUnSelect);
    }

    private void OnFaultHandlingMethodsExit()
    {
        // Same three-flag gate as Enter.
        if (!isAbnormalPhenomenon || !isFaultCauseAnalysis || isFaultHandlingMethods) return;
        DisPlayObj(false, _faultHandlingMethodsSelect);
        DisPlayObj(true, _faultHandlingMethodsUnSelect);
    }

    private void OnFaultHandlingMethodsPressed()
    {
        // Shared press sound. It plays whether or not the step is unlocked.
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnFaultHandlingMethodsRelease()
    {
        if (!_faultHandlingMethodsPressableButtonHoloLens2.IsTouching && !_faultHandlingMethodsInteractable.HasFocus)
        {
            return;
        }

        // For example, after only the abnormal-phenomenon step, isFaultCauseAnalysis is false, so
        // this returns and no handling routine runs.
        if (!isAbnormalPhenomenon || !isFaultCauseAnalysis || isFaultHandlingMethods) return;
        // Set before the delay, like the earlier steps, so only one handling routine dispatch can
        // start per showing.
        isFaultHandlingMethods = true;
        DisPlayObj(true, _faultHandlingMethodsSelect, _faultHandlingMethodsSelect2);
        DisPlayObj(false, _faultHandlingMethodsUnSelect, _faultHandlingMethodsUnSelect2);

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // Runs the handling routine for each accident view whose GetViewState is true. The checks
        // are independent, so more than one routine can run, or none if no accident view reports
        // true.
        if (GetViewState(typeof(LiquidFloodingInDistillationTower)))
            ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident1FaultHandlingMethods();
        if (GetViewState(typeof(SystemPressureNegativePressure)))
            ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident2FaultHandlingMethods();
        if (GetViewState(typeof(MistEntrainmentInDistillationTower)))
            ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident3FaultHandlingMethods();
        if (GetViewState(typeof(SevereLeakageInTheDistillationTower)))
            ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident4FaultHandlingMethods();
    }

    private void OnFaultHandlingMethodsEnter2()
    {
        // Panel-2 hover for the last step, with the same three-flag gate.
        if (!isAbnormalPhenomenon || !isFaultCauseAnalysis || isFaultHandlingMethods) return;
        DisPlayObj(true, _faultHandlingMethodsSelect2);
        DisPlayObj(false, _faultHandlingMethodsUnSelect2);
    }

    private void OnFaultHandlingMethodsExit2()
    {
        if (!isAbnormalPhenomenon || !isFaultCauseAnalysis || isFaultHandlingMethods) return;
        DisPlayObj(false, _faultHandlingMethodsSelect2);
        DisPlayObj(true, _faultHandlingMethodsUnSelect2);
    }

    /// <summary>
    /// Panel-2 release for the last step. It shares the flags with panel 1, so whichever panel is
    /// released first runs the handling routines and the other is then blocked.
    /// </summary>
    private async void OnFaultHandlingMethodsRelease2()
    {
        if (!_faultHandlingMethods2PressableButtonHoloLens2.IsTouching && !_faultHandlingMethods2Interactable.HasFocus)
        {
            return;
        }

        if (!isAbnormalPhenomenon || !isFaultCauseAnalysis || isFaultHandlingMethods) return;
        isFaultHandlingMethods = true;
        DisPlayObj(true, _faultHandlingMethodsSelect, _faultHandlingMethodsSelect2);
        DisPlayObj(false, _faultHandlingMethodsUnSelect, _faultHandlingMethodsUnSelect2);

        await UniTask.Delay(245);
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        // Same per-accident dispatch as the panel-1 release.
        if (GetViewState(typeof(LiquidFloodingInDistillationTower)))
            ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident1FaultHandlingMethods();
        if (GetViewState(typeof(SystemPressureNegativePressure)))
            ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident2FaultHandlingMethods();
        if (GetViewState(typeof(MistEntrainmentInDistillationTower)))
            ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident3FaultHandlingMethods();
        if (GetViewState(typeof(SevereLeakageInTheDistillationTower)))
            ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident4FaultHandlingMethods();
    }

    #endregion

    /// <summary>
    /// Binds each field to a child object by path under this window. The Interactable and the
    /// PressableButtonHoloLens2 of a button come from the same object.
    /// </summary>
    protected override void InitView()
    {
        BindUi(ref _framePanel, "FramePanel");
        BindUi(ref _showFrameSelect, "FramePanel/ShowFrameSelect");
        BindUi(ref _showFrameUnSelect, "FramePanel/ShowFrameUnSelect");
        BindUi(ref _showFrameLabel, "FramePanel/ShowFrameLabel");
        BindUi(ref _showFrameInteractable, "FramePanel/ShowFrame");
        BindUi(ref _showFramePressableButtonHoloLens2, "FramePanel/ShowFrame");
        BindUi(ref _hideFrameSelect, "FramePanel/HideFrameSelect");
        BindUi(ref _hideFrameUnSelect, "FramePanel/HideFrameUnSelect");
        BindUi(ref _hideFrameLabel, "FramePanel/HideFrameLabel");
        BindUi(ref _hideFrameInteractable, "FramePanel/HideFrame");
        BindUi(ref _hideFramePressableButtonHoloLens2, "FramePanel/HideFrame");
        BindUi(ref _abnormalPhenomenonSelect, "FramePanel/AbnormalPhenomenonPanel/AbnormalPhenomenonSelect");
        BindUi(ref _abnormalPhenomenonUnSelect, "FramePanel/AbnormalPhenomenonPanel/AbnormalPhenomenonUnSelect");
        BindUi(ref _abnormalPhenomenonLabel, "FramePanel/AbnormalPhenomenonPanel/AbnormalPhenomenonLabel");
        BindUi(ref _abnormalPhenomenonInteractable, "FramePanel/AbnormalPhenomenonPanel/AbnormalPhenomenon");
        BindUi(ref _abnormalPhenomenonPressableButtonHoloLens2,
            "FramePanel/AbnormalPhenomenonPanel/AbnormalPhenomenon");
        BindUi(ref _faultCauseAnalysisSelect, "FramePanel/FaultCauseAnalysisPanel/FaultCauseAnalysisSelect");
        BindUi(ref _faultCauseAnalysisUnSelect, "FramePanel/FaultCauseAnalysisPanel/FaultCauseAnalysisUnSelect");
        BindUi(ref _faultCauseAnalysisLabel, "FramePanel/FaultCauseAnalysisPanel/FaultCauseAnalysisLabel");
        BindUi(ref _faultCauseAnalysisInteractable, "FramePanel/FaultCauseAnalysisPanel/FaultCauseAnalysis");
        BindUi(ref _faultCauseAnalysisPressableButtonHoloLens2, "FramePanel/FaultCauseAnalysisPanel/FaultCauseAnalysis");
        BindUi(ref _faultHandlingMethodsSelect, "FramePanel/FaultHandlingMethodsPanel/FaultHandlingMethodsSelect");
        BindUi(ref _faultHandlingMethodsUnSelect, "FramePanel/FaultHandlingMethodsPanel/FaultHandlingMethodsUnSelect");
        BindUi(ref _faultHandlingMethodsLabel, "FramePanel/FaultHandlingMethodsPanel/FaultHandlingMethodsLabel");
        BindUi(ref _faultHandlingMethodsInteractable, "FramePanel/FaultHandlingMethodsPanel/FaultHandlingMethods");
        BindUi(ref _faultHandlingMethodsPressableButtonHoloLens2,
            "FramePanel/FaultHandlingMethodsPanel/FaultHandlingMethods");
        
        // The panel-2 children carry a 2 suffix, but the step sub-panels under FramePanel2 keep
        // the same names as on the first panel.
        BindUi(ref _framePanel2, "FramePanel2");
        BindUi(ref _showFrameSelect2,"FramePanel2/ShowFrameSelect2");
        BindUi(ref _showFrameUnSelect2,"FramePanel2/ShowFrameUnSelect2");
        BindUi(ref _showFrameLabel2,"FramePanel2/ShowFrameLabel2");
        BindUi(ref _showFrame2Interactable,"FramePanel2/ShowFrame2");
        BindUi(ref _showFrame2PressableButtonHoloLens2,"FramePanel2/ShowFrame2");
        BindUi(ref _hideFrameSelect2,"FramePanel2/HideFrameSelect2");
        BindUi(ref _hideFrameUnSelect2,"FramePanel2/HideFrameUnSelect2");
        BindUi(ref _hideFrameLabel2,"FramePanel2/HideFrameLabel2");
        BindUi(ref _hideFrame2Interactable,"FramePanel2/HideFrame2");
        BindUi(ref _hideFrame2PressableButtonHoloLens2,"FramePanel2/HideFrame2");
        BindUi(ref _abnormalPhenomenonSelect2,"FramePanel2/AbnormalPhenomenonPanel/AbnormalPhenomenonSelect2");
        BindUi(ref _abnormalPhenomenonUnSelect2,"FramePanel2/AbnormalPhenomenonPanel/AbnormalPhenomenonUnSelect2");
        BindUi(ref _abnormalPhenomenonLabel2,"FramePanel2/AbnormalPhenomenonPanel/AbnormalPhenomenonLabel2");
        BindUi(ref _abnormalPhenomenon2Interactable,"FramePanel2/AbnormalPhenomenonPanel/AbnormalPhenomenon2");
        BindUi(ref _abnormalPhenomenon2PressableButtonHoloLens2,"FramePanel2/AbnormalPhenomenonPanel/AbnormalPhenomenon2");
        BindUi(ref _faultCauseAnalysisSelect2,"FramePanel2/FaultCauseAnalysisPanel/FaultCauseAnalysisSelect2");
        BindUi(ref _faultCauseAnalysisUnSelect2,"FramePanel2/FaultCauseAnalysisPanel/FaultCauseAnalysisUnSelect2");
        BindUi(ref _faultCauseAnalysisLabel2,"FramePanel2/FaultCauseAnalysisPanel/FaultCauseAnalysisLabel2");
        BindUi(ref _faultCauseAnalysis2Interactable,"FramePanel2/FaultCauseAnalysisPanel/FaultCauseAnalysis2");
        BindUi(ref _faultCauseAnalysis2PressableButtonHoloLens2,"FramePanel2/FaultCauseAnalysisPanel/FaultCauseAnalysis2");
        BindUi(ref _faultHandlingMethodsSelect2,"FramePanel2/FaultHandlingMethodsPanel/FaultHandlingMethodsSelect2");
        BindUi(ref _faultHandlingMethodsUnSelect2,"FramePanel2/FaultHandlingMethodsPanel/FaultHandlingMethodsUnSelect2");
        BindUi(ref _faultHandlingMethodsLabel2,"FramePanel2/FaultHandlingMethodsPanel/FaultHandlingMethodsLabel2");
        BindUi(ref _faultHandlingMethods2Interactable,"FramePanel2/FaultHandlingMethodsPanel/FaultHandlingMethods2");
        BindUi(ref _faultHandlingMethods2PressableButtonHoloLens2,"FramePanel2/FaultHandlingMethodsPanel/FaultHandlingMethods2");
    }

    /// <summary>
    /// Left empty; the button events are wired in Init instead.
    /// </summary>
    protected override void InitListener()
    {
    }

    /// <summary>
    /// Resets everything to the field defaults, so the next showing starts with the frame shown and
    /// all three steps locked except the first.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        isShowFrame = true;
        // Unlike the release handlers, this also hides show-unselect, so both panels end in the
        // same frame-shown look as at startup.
        DisPlayObj(true, _hideFrameUnSelect.gameObject, _showFrameSelect.gameObject);
        DisPlayObj(true, _hideFrameUnSelect2.gameObject, _showFrameSelect2.gameObject);
        DisPlayObj(false, _hideFrameSelect.gameObject, _showFrameUnSelect.gameObject);
        DisPlayObj(false, _hideFrameSelect2.gameObject, _showFrameUnSelect2.gameObject);
        // Brings the scene back in line with isShowFrame being true, in case the view was hidden
        // while the frame was hidden.
        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.ShowFrame();

        // Clearing all three flags restarts the chain, so after the reset only the
        // abnormal-phenomenon button responds to hover and release.
        isAbnormalPhenomenon = isFaultCauseAnalysis = isFaultHandlingMethods = false;
        DisPlayObj(false, _abnormalPhenomenonSelect);
        DisPlayObj(true, _abnormalPhenomenonUnSelect);
        DisPlayObj(false, _faultCauseAnalysisSelect);
        DisPlayObj(true, _faultCauseAnalysisUnSelect);
        DisPlayObj(false, _faultHandlingMethodsSelect);
        DisPlayObj(true, _faultHandlingMethodsUnSelect);
        
        // Panel-2 step images reset the same way, because either panel may have lit them.
        DisPlayObj(false, _abnormalPhenomenonSelect2);
        DisPlayObj(true, _abnormalPhenomenonUnSelect2);
        DisPlayObj(false, _faultCauseAnalysisSelect2);
        DisPlayObj(true, _faultCauseAnalysisUnSelect2);
        DisPlayObj(false, _faultHandlingMethodsSelect2);
        DisPlayObj(true, _faultHandlingMethodsUnSelect2);
    }
}
