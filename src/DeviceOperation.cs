/*
 * Runs a HoloLens 2 operation window with four two-choice groups: two mirrored frame panels (show
 * or hide), a device panel (normal or transparent) and a pipeline panel (pipeline or logistics).
 * InitView binds every image, label and MRTK button by hierarchy path. Init relies on those fields
 * when it wires each button's hover-enter, hover-exit, press and release callbacks, then sets the
 * frame labels for the current operation model. Hovering highlights a button and pressing plays a
 * sound. A release that passes its guard waits 245 ms, swaps the select and unselect images,
 * updates one mode flag and calls normalRunDeviceSceneComponent on the shared
 * ListenerFrameComponent instance. OnViewHide removes the callbacks and restores the default flags
 * and images.
 */
using System;
using Cysharp.Threading.Tasks;
using VallezaFramework;
using UnityEngine;
using UnityEngine.UI;
using Microsoft.MixedReality.Toolkit.UI;
using TMPro;

/// <summary>
/// Unity adds a BaseWindowGenerateScripts component when this one is added, and blocks removing it
/// while this component is on the GameObject.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class DeviceOperation : BaseWindow
{
    /// <summary>
    /// Each button has a Select image that marks the active or hovered choice, an UnSelect image, a
    /// label, and an Interactable and a PressableButtonHoloLens2 bound from the same GameObject
    /// path.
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
    /// <summary>
    /// The second frame panel mirrors the first. Its handlers write the same isShowFrame flag and
    /// update the images of both panels, so the two panels always show the same choice.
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
    /// <summary>
    /// Set to true by a show-frame release and to false by a hide-frame release on either panel.
    /// The frame exit handlers read it to decide whether a highlight stays on. OnViewHide resets it
    /// to true.
    /// </summary>
    [SerializeField] public bool isShowFrame = true;

    private Image _devicePanel;
    private Image _showDeviceSelect;
    private Image _showDeviceUnSelect;
    private TextMeshProUGUI _showDeviceLabel;
    private Interactable _showDeviceInteractable;
    private PressableButtonHoloLens2 _showDevicePressableButtonHoloLens2;
    private Image _deviceTransparentSelect;
    private Image _deviceTransparentUnSelect;
    private TextMeshProUGUI _deviceTransparentDeviceLabel;
    private Interactable _deviceTransparentDeviceInteractable;
    private PressableButtonHoloLens2 _deviceTransparentDevicePressableButtonHoloLens2;
    /// <summary>
    /// Set to true only by the transparent-device release and to false by the show-device release
    /// and by OnViewHide. GetIsDeviceTransparent reports it.
    /// </summary>
    [SerializeField] private bool isDeviceTransparent = false;
    /// <summary>
    /// Holds the opposite of isDeviceTransparent after either device release. The device exit
    /// handlers read it to keep the active choice highlighted.
    /// </summary>
    [SerializeField] public bool isShowDevice = true;

    private Image _hotPipeline;
    private Image _showPipelineSelect;
    private Image _showPipelineUnSelect;
    private TextMeshProUGUI _showPipelineLabel;
    private Interactable _showPipelineInteractable;
    private PressableButtonHoloLens2 _showPipelinePressableButtonHoloLens2;
    private Image _showLogisticsSelect;
    private TextMeshProUGUI _showLogisticsDeviceLabel;
    private Interactable _showLogisticsDeviceInteractable;
    private PressableButtonHoloLens2 _showLogisticsDevicePressableButtonHoloLens2;
    private Image _showLogisticsUnSelect;
    /// <summary>
    /// True means pipeline mode and false means logistics mode. A single flag covers both buttons
    /// of the pipeline panel.
    /// </summary>
    [SerializeField] public bool isShowPipeline = true;

    private Image _title;
    private TextMeshProUGUI _titleLabel;

    /// <summary>
    /// 初始化 初始化生命周期中调用一次
    /// </summary>
    public override void Init()
    {
        // Each call pairs one button's Interactable and PressableButtonHoloLens2 with four
        // callbacks, in the order hover enter, hover exit, press and release. OnViewHide passes
        // the same method groups, in the same order, to RemoveListener.
        MRTKButtonListener.AddListener(this._showFrameInteractable, this._showFramePressableButtonHoloLens2,
            this.OnShowFrameEnter, this.OnShowFrameExit, this.OnShowFramePressed, this.OnShowFrameRelease);
        MRTKButtonListener.AddListener(this._hideFrameInteractable, this._hideFramePressableButtonHoloLens2,
            this.OnHideFrameEnter, this.OnHideFrameExit, this.OnHideFramePressed, this.OnHideFrameRelease);

        // The panel-2 buttons have their own handlers, but these drive the same flag and images as
        // the panel-1 handlers.
        MRTKButtonListener.AddListener(this._showFrame2Interactable, this._showFrame2PressableButtonHoloLens2,
            this.OnShowFrame2Enter, this.OnShowFrame2Exit, this.OnShowFrame2Pressed, this.OnShowFrame2Release);
        MRTKButtonListener.AddListener(this._hideFrame2Interactable, this._hideFrame2PressableButtonHoloLens2,
            this.OnHideFrame2Enter, this.OnHideFrame2Exit, this.OnHideFrame2Pressed, this.OnHideFrame2Release);


        MRTKButtonListener.AddListener(this._showDeviceInteractable, this._showDevicePressableButtonHoloLens2,
            this.OnShowDeviceEnter, this.OnShowDeviceExit, this.OnShowDevicePressed, this.OnShowDeviceRelease);
        MRTKButtonListener.AddListener(this._deviceTransparentDeviceInteractable,
            this._deviceTransparentDevicePressableButtonHoloLens2,
            this.OnDeviceTransparentDeviceEnter, this.OnDeviceTransparentDeviceExit,
            this.OnDeviceTransparentDevicePressed, this.OnDeviceTransparentDeviceRelease);

        MRTKButtonListener.AddListener(this._showPipelineInteractable, this._showPipelinePressableButtonHoloLens2,
            this.OnShowHotPipelineEnter, this.OnShowHotPipelineExit, this.OnShowHotPipelinePressed,
            this.OnShowHotPipelineRelease);
        MRTKButtonListener.AddListener(this._showLogisticsDeviceInteractable,
            this._showLogisticsDevicePressableButtonHoloLens2, this.OnShowHotLogisticsDeviceEnter,
            this.OnShowHotLogisticsDeviceExit, this.OnShowHotLogisticsDevicePressed,
            this.OnShowHotLogisticsDeviceRelease);
        // The operation model is read once here. Offline only relabels the buttons. InKind
        // relabels them and also calls InKindInit. None keeps the labels as authored. Any other
        // value throws ArgumentOutOfRangeException out of Init, after all listeners are already
        // registered.
        switch (ListenerFrameComponent.Instance.modelSelect.GetOperationModel())
        {
            case OperationModel.Offline:
                ChangeOfflineLabelContent();
                break;
            case OperationModel.InKind:
                ChangeInKindLabelContent();
                // InKindInit runs after the labels change, and only in InKind mode.
                ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.InKindInit();
                break;
            case OperationModel.None:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// Gives the show and hide buttons on both frame panels the same frame texts, so the two panels
    /// read alike.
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
    /// In InKind mode the same four labels read as show or hide device instead of show or hide
    /// frame.
    /// </summary>
    [AddListenerEvent]
    private void ChangeInKindLabelContent()
    {
        _showFrameLabel.text = "显示装置";
        _showFrameLabel2.text = "显示装置";
        _hideFrameLabel.text = "隐藏装置";
        _hideFrameLabel2.text = "隐藏装置";
    }

    /// <summary>
    /// Hover enter highlights the button whether or not its choice is active.
    /// </summary>
    private void OnShowFrameEnter()
    {
        DisPlayObj<MaskableGraphic>(true, this._showFrameSelect);
    }

    /// <summary>
    /// The highlight is removed only while the frame is hidden. While isShowFrame is true, show is
    /// the active choice and its select image stays on. For example, if the frame is shown,
    /// hovering off the show button changes nothing.
    /// </summary>
    private void OnShowFrameExit()
    {
        if (isShowFrame == false)
            DisPlayObj<MaskableGraphic>(false, this._showFrameSelect);
    }

    /// <summary>
    /// A press only plays a sound. All state changes wait for the release.
    /// </summary>
    private void OnShowFramePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    /// <summary>
    /// Because this handler is async void, the listener that calls it does not wait for it.
    /// Everything after the await runs later.
    /// </summary>
    private async void OnShowFrameRelease()
    {
        // The release is dropped only when the button is neither being touched nor focused. Either
        // condition alone lets it through, so a release that happens after both touch and focus
        // have left the button does nothing.
        if (this._showFramePressableButtonHoloLens2.IsTouching == false &&
            this._showFrameInteractable.HasFocus == false)
            return;
        // The visible change lands 245 ms after the release. If another button is released within
        // that time, both updates run, and the one whose delay ends last sets the final images and
        // flag.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // Updates both panels the same way: the hide highlight goes off, and the hide unselect
        // image and show select image come on. The show highlight therefore survives a later hover
        // exit.
        DisPlayObj(false, this._hideFrameSelect.gameObject);
        DisPlayObj(true, this._hideFrameUnSelect.gameObject, this._showFrameSelect.gameObject);
        DisPlayObj(false, this._hideFrameSelect2.gameObject);
        DisPlayObj(true, this._hideFrameUnSelect2.gameObject, this._showFrameSelect2.gameObject);
        // The flag is set before the scene component is asked to show the frame.
        isShowFrame = true;
        ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.ShowFrame();
    }

    private void OnHideFrameEnter()
    {
        // Hover enter highlights the hide button unconditionally.
        DisPlayObj<MaskableGraphic>(true, this._hideFrameSelect);
    }

    private void OnHideFrameExit()
    {
        // The hide highlight is cleared only while the frame is shown, that is, while hide is not
        // the active choice.
        if (isShowFrame == true)
            DisPlayObj<MaskableGraphic>(false, this._hideFrameSelect);
    }

    private void OnHideFramePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnHideFrameRelease()
    {
        // This uses the same touch-or-focus guard as the show release.
        if (this._hideFramePressableButtonHoloLens2.IsTouching == false &&
            this._hideFrameInteractable.HasFocus == false)
            return;
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // These calls pass the Image components directly rather than their GameObjects.
        DisPlayObj<MaskableGraphic>(false, this._showFrameSelect);
        DisPlayObj<MaskableGraphic>(true, this._showFrameUnSelect, this._hideFrameSelect);
        DisPlayObj<MaskableGraphic>(false, this._showFrameSelect2);
        DisPlayObj<MaskableGraphic>(true, this._showFrameUnSelect2, this._hideFrameSelect2);
        // Here the scene component hides the frame before the flag becomes false, which is the
        // reverse of the order in the show release.
        ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.HideFrame();
        isShowFrame = false;
    }

    private void OnShowFrame2Enter()
    {
        // This highlights only panel 2's show image. Panel 1 is not touched while hovering.
        DisPlayObj<MaskableGraphic>(true, this._showFrameSelect2);
    }

    private void OnShowFrame2Exit()
    {
        // Panel 2's show highlight follows the same isShowFrame rule as panel 1's.
        if (isShowFrame == false)
            DisPlayObj<MaskableGraphic>(false, this._showFrameSelect2);
    }

    private void OnShowFrame2Pressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnShowFrame2Release()
    {
        // Only panel 2's button is checked here. After the guard, the effects match
        // OnShowFrameRelease exactly.
        if (this._showFrame2PressableButtonHoloLens2.IsTouching == false &&
            this._showFrame2Interactable.HasFocus == false)
            return;
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        DisPlayObj(false, this._hideFrameSelect.gameObject);
        DisPlayObj(true, this._hideFrameUnSelect.gameObject, this._showFrameSelect.gameObject);
        DisPlayObj(false, this._hideFrameSelect2.gameObject);
        DisPlayObj(true, this._hideFrameUnSelect2.gameObject, this._showFrameSelect2.gameObject);
        isShowFrame = true;
        ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.ShowFrame();
    }

    private void OnHideFrame2Enter()
    {
        DisPlayObj<MaskableGraphic>(true, this._hideFrameSelect2);
    }

    private void OnHideFrame2Exit()
    {
        // Clears panel 2's hide highlight only while the frame is shown.
        if (isShowFrame == true)
            DisPlayObj<MaskableGraphic>(false, this._hideFrameSelect2);
    }

    private void OnHideFrame2Pressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnHideFrame2Release()
    {
        // Panel 2 is updated before panel 1, but the final images, flag and scene call are the
        // same as in OnHideFrameRelease.
        if (this._hideFrame2PressableButtonHoloLens2.IsTouching == false &&
            this._hideFrame2Interactable.HasFocus == false)
            return;
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        DisPlayObj<MaskableGraphic>(false, this._showFrameSelect2);
        DisPlayObj<MaskableGraphic>(true, this._showFrameUnSelect2, this._hideFrameSelect2);
        DisPlayObj<MaskableGraphic>(false, this._showFrameSelect);
        DisPlayObj<MaskableGraphic>(true, this._showFrameUnSelect, this._hideFrameSelect);
        ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.HideFrame();
        isShowFrame = false;
    }

    private void OnShowDeviceEnter()
    {
        // Highlights the show-device button on hover.
        DisPlayObj<MaskableGraphic>(true, this._showDeviceSelect);
    }

    private void OnShowDeviceExit()
    {
        // Clears the show-device highlight only when transparent mode is active, so the current
        // choice stays marked.
        if (isShowDevice == false)
            DisPlayObj<MaskableGraphic>(false, this._showDeviceSelect);
    }

    private void OnShowDevicePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnShowDeviceRelease()
    {
        // Uses the same touch-or-focus guard as every other release handler.
        if (this._showDevicePressableButtonHoloLens2.IsTouching == false &&
            this._showDeviceInteractable.HasFocus == false)
            return;
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The transparent highlight goes off, and the show-device select image and the transparent
        // unselect image come on.
        DisPlayObj<MaskableGraphic>(false, this._deviceTransparentSelect);
        DisPlayObj<MaskableGraphic>(true, this._showDeviceSelect, this._deviceTransparentUnSelect);
        // The material is restored in both Offline and InKind modes. None changes only the images
        // and flags.
        switch (ListenerFrameComponent.Instance.modelSelect.GetOperationModel())
        {
            case OperationModel.Offline:
                ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.SwitchDefaultMaterial();
                break;
            case OperationModel.InKind:
                ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.SwitchDefaultMaterial();
                // In InKind mode, visibility after the material swap follows the scene component's
                // own frame state (GetIsShowFrame), not this window's isShowFrame. For example, if
                // the scene reports the frame hidden, SwitchHide is called.
                if (ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.GetIsShowFrame() == true)
                {
                    ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.SwitchShow();
                }
                else
                {
                    ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.SwitchHide();
                }

                break;
            case OperationModel.None:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // Both flags are written after the scene calls, leaving isDeviceTransparent and
        // isShowDevice opposite each other.
        isDeviceTransparent = false;
        isShowDevice = true;
    }

    private void OnDeviceTransparentDeviceEnter()
    {
        // Highlights the transparent button on hover.
        DisPlayObj<MaskableGraphic>(true, this._deviceTransparentSelect);
    }

    private void OnDeviceTransparentDeviceExit()
    {
        // Clears the transparent highlight only while normal device mode is active.
        if (isShowDevice == true)
            DisPlayObj<MaskableGraphic>(false, this._deviceTransparentSelect);
    }

    private void OnDeviceTransparentDevicePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnDeviceTransparentDeviceRelease()
    {
        if (this._deviceTransparentDevicePressableButtonHoloLens2.IsTouching == false &&
            this._deviceTransparentDeviceInteractable.HasFocus == false)
            return;
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // Unlike the show-device release, the scene calls here come before the panel images
        // change.
        switch (ListenerFrameComponent.Instance.modelSelect.GetOperationModel())
        {
            case OperationModel.Offline:
                ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.SwitchTransparentMaterial();
                break;
            case OperationModel.InKind:
                // InKind calls SwitchShow first, whatever the frame state, and then applies the
                // transparent material.
                ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.SwitchShow();
                ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.SwitchTransparentMaterial();
                break;
            case OperationModel.None:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // The show-device highlight goes off, and the show-device unselect image and the
        // transparent select image come on.
        DisPlayObj<MaskableGraphic>(false, this._showDeviceSelect);
        DisPlayObj<MaskableGraphic>(true, this._showDeviceUnSelect, this._deviceTransparentSelect);
        isShowDevice = false;
        isDeviceTransparent = true;
    }

    private void OnShowHotPipelineEnter()
    {
        // Highlights the pipeline button on hover.
        DisPlayObj<MaskableGraphic>(true, this._showPipelineSelect);
    }

    private void OnShowHotPipelineExit()
    {
        // Clears the pipeline highlight only while logistics mode is active.
        if (isShowPipeline == false)
            DisPlayObj<MaskableGraphic>(false, this._showPipelineSelect);
    }

    private void OnShowHotPipelinePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnShowHotPipelineRelease()
    {
        if (this._showPipelinePressableButtonHoloLens2.IsTouching == false &&
            this._showPipelineInteractable.HasFocus == false)
            return;
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The scene switches to the pipeline view before the images change and the flag becomes
        // true.
        ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.ShowPipeline();
        DisPlayObj<MaskableGraphic>(false, this._showLogisticsSelect);
        DisPlayObj<MaskableGraphic>(true, this._showLogisticsUnSelect, this._showPipelineSelect);
        isShowPipeline = true;
    }

    private void OnShowHotLogisticsDeviceEnter()
    {
        // Highlights the logistics button on hover.
        DisPlayObj<MaskableGraphic>(true, this._showLogisticsSelect);
    }

    private void OnShowHotLogisticsDeviceExit()
    {
        // Clears the logistics highlight only while pipeline mode is active.
        if (isShowPipeline == true)
            DisPlayObj<MaskableGraphic>(false, this._showLogisticsSelect);
    }

    private void OnShowHotLogisticsDevicePressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }

    private async void OnShowHotLogisticsDeviceRelease()
    {
        if (this._showLogisticsDevicePressableButtonHoloLens2.IsTouching == false &&
            this._showLogisticsDeviceInteractable.HasFocus == false)
            return;
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // The images change first here. ShowLogistics runs next, and then the flag becomes false,
        // meaning logistics mode.
        DisPlayObj<MaskableGraphic>(false, this._showPipelineSelect);
        DisPlayObj<MaskableGraphic>(true, this._showPipelineUnSelect, this._showLogisticsSelect);
        ListenerFrameComponent.Instance.normalRunDeviceSceneComponent.ShowLogistics();
        isShowPipeline = false;
    }

    /// <summary>
    /// 初始化组件(对执行BindUi方法)
    /// </summary>
    protected override void InitView()
    {
        // BindUi fills each ref field from a path inside this window. Every path must match the
        // prefab hierarchy. A button's Interactable and PressableButtonHoloLens2 come from the
        // same path, for example FramePanel/ShowFrame.
        this.BindUi<Image>(ref _framePanel, "FramePanel");
        #region Frame Panel

        this.BindUi<Image>(ref this._showFrameSelect, "FramePanel/ShowFrameSelect");
        this.BindUi<Image>(ref this._showFrameUnSelect, "FramePanel/ShowFrameUnSelect");
        this.BindUi<TextMeshProUGUI>(ref this._showFrameLabel, "FramePanel/ShowFrameLabel");
        this.BindUi<Interactable>(ref this._showFrameInteractable, "FramePanel/ShowFrame");
        this.BindUi<PressableButtonHoloLens2>(ref this._showFramePressableButtonHoloLens2,
            "FramePanel/ShowFrame");

        this.BindUi<Image>(ref this._hideFrameSelect, "FramePanel/HideFrameSelect");
        this.BindUi<Image>(ref this._hideFrameUnSelect, "FramePanel/HideFrameUnSelect");
        this.BindUi<TextMeshProUGUI>(ref this._hideFrameLabel, "FramePanel/HideFrameLabel");
        this.BindUi<Interactable>(ref this._hideFrameInteractable, "FramePanel/HideFrame");
        this.BindUi<PressableButtonHoloLens2>(ref this._hideFramePressableButtonHoloLens2,
            "FramePanel/HideFrame");

        #endregion

        #region Frame Panel2

        // Panel 2 uses its own root, and every child name ends in 2.
        this.BindUi<Image>(ref _framePanel2, "FramePanel2");
        this.BindUi<Image>(ref this._showFrameSelect2, "FramePanel2/ShowFrameSelect2");
        this.BindUi<Image>(ref this._showFrameUnSelect2, "FramePanel2/ShowFrameUnSelect2");
        this.BindUi<TextMeshProUGUI>(ref this._showFrameLabel2, "FramePanel2/ShowFrameLabel2");
        this.BindUi<Interactable>(ref this._showFrame2Interactable, "FramePanel2/ShowFrame2");
        this.BindUi<PressableButtonHoloLens2>(ref this._showFrame2PressableButtonHoloLens2,
            "FramePanel2/ShowFrame2");

        this.BindUi<Image>(ref this._hideFrameSelect2, "FramePanel2/HideFrameSelect2");
        this.BindUi<Image>(ref this._hideFrameUnSelect2, "FramePanel2/HideFrameUnSelect2");
        this.BindUi<TextMeshProUGUI>(ref this._hideFrameLabel2, "FramePanel2/HideFrameLabel2");
        this.BindUi<Interactable>(ref this._hideFrame2Interactable, "FramePanel2/HideFrame2");
        this.BindUi<PressableButtonHoloLens2>(ref this._hideFrame2PressableButtonHoloLens2,
            "FramePanel2/HideFrame2");

        #endregion

        #region Device Panel

        // The device and pipeline groups both sit under OperationPanel, each with a panel image
        // and the same select, unselect, label and button pattern.
        this.BindUi<Image>(ref _devicePanel, "OperationPanel/DevicePanel");
        this.BindUi<Image>(ref this._showDeviceSelect,
            "OperationPanel/DevicePanel/ShowDeviceSelect");
        this.BindUi<Image>(ref this._showDeviceUnSelect,
            "OperationPanel/DevicePanel/ShowDeviceUnSelect");
        this.BindUi<TextMeshProUGUI>(ref this._showDeviceLabel,
            "OperationPanel/DevicePanel/ShowDeviceLabel");
        this.BindUi<Interactable>(ref this._showDeviceInteractable,
            "OperationPanel/DevicePanel/ShowDevice");
        this.BindUi<PressableButtonHoloLens2>(ref this._showDevicePressableButtonHoloLens2,
            "OperationPanel/DevicePanel/ShowDevice");

        this.BindUi<Image>(ref this._deviceTransparentSelect,
            "OperationPanel/DevicePanel/DeviceTransparentSelect");
        this.BindUi<Image>(ref this._deviceTransparentUnSelect,
            "OperationPanel/DevicePanel/DeviceTransparentUnSelect");
        this.BindUi<TextMeshProUGUI>(ref this._deviceTransparentDeviceLabel,
            "OperationPanel/DevicePanel/DeviceTransparentDeviceLabel");
        this.BindUi<Interactable>(ref this._deviceTransparentDeviceInteractable,
            "OperationPanel/DevicePanel/DeviceTransparentDevice");
        this.BindUi<PressableButtonHoloLens2>(ref this._deviceTransparentDevicePressableButtonHoloLens2,
            "OperationPanel/DevicePanel/DeviceTransparentDevice");

        #endregion

        #region Hot Panel

        this.BindUi<Image>(ref _hotPipeline, "OperationPanel/HotPipeline");
        this.BindUi<Image>(ref this._showPipelineSelect,
            "OperationPanel/HotPipeline/ShowPipelineSelect");
        this.BindUi<Image>(ref this._showPipelineUnSelect,
            "OperationPanel/HotPipeline/ShowPipelineUnSelect");
        this.BindUi<TextMeshProUGUI>(ref this._showPipelineLabel,
            "OperationPanel/HotPipeline/ShowPipelineLabel");
        this.BindUi<Interactable>(ref this._showPipelineInteractable,
            "OperationPanel/HotPipeline/ShowPipeline");
        this.BindUi<PressableButtonHoloLens2>(ref this._showPipelinePressableButtonHoloLens2,
            "OperationPanel/HotPipeline/ShowPipeline");

        this.BindUi<Image>(ref this._showLogisticsSelect,
            "OperationPanel/HotPipeline/ShowLogisticsSelect");
        this.BindUi<TextMeshProUGUI>(ref this._showLogisticsDeviceLabel,
            "OperationPanel/HotPipeline/ShowLogisticsDeviceLabel");
        this.BindUi<Interactable>(ref this._showLogisticsDeviceInteractable,
            "OperationPanel/HotPipeline/ShowLogisticsDevice");
        this.BindUi<PressableButtonHoloLens2>(ref this._showLogisticsDevicePressableButtonHoloLens2,
            "OperationPanel/HotPipeline/ShowLogisticsDevice");
        this.BindUi<Image>(ref this._showLogisticsUnSelect,
            "OperationPanel/HotPipeline/ShowLogisticsUnSelect");

        #endregion

        #region Title

        // The title image and its label are bound from OperationPanel/Title.
        this.BindUi<Image>(ref _title, "OperationPanel/Title");
        this.BindUi<TextMeshProUGUI>(ref this._titleLabel, "OperationPanel/Title/TitleLabel");

        #endregion
    }

    /// <summary>
    /// 初始化监听(用于监听事件派发)
    /// </summary>
    protected override void InitListener()
    {
    }

    #region 监听事件

    [AddListenerEvent]
    private void SetFramePos(Vector3 pos, Vector3 rot)
    {
    }

    [AddListenerEvent]
    private void SetDevicePos(Vector3 pos,Vector3 rot)
    {
    }

    [AddListenerEvent]
    private void HideFrame()
    {
    }
    
    [AddListenerEvent]
    private void ShowFrame()
    {
    }

    /// <summary>
    /// Lets event dispatch read the transparent mode. It is false initially, after a show-device
    /// release and after OnViewHide.
    /// </summary>
    [AddListenerEvent]
    private bool GetIsDeviceTransparent()
    {
        return isDeviceTransparent;
    }

    #endregion

    /// <summary>
    /// 当界面被隐藏的时候(可见变不可见 生命周期调用一次)
    /// </summary>  
    public override void OnViewHide()
    {
        // Base hide handling runs before the listeners are removed and the state is reset.
        base.OnViewHide();
        // Removes exactly the callback sets registered in Init, one call per button.
        MRTKButtonListener.RemoveListener(this._showFrameInteractable, this._showFramePressableButtonHoloLens2,
            this.OnShowFrameEnter, this.OnShowFrameExit, this.OnShowFramePressed, this.OnShowFrameRelease);
        MRTKButtonListener.RemoveListener(this._hideFrameInteractable, this._hideFramePressableButtonHoloLens2,
            this.OnHideFrameEnter, this.OnHideFrameExit, this.OnHideFramePressed, this.OnHideFrameRelease);
        MRTKButtonListener.RemoveListener(this._showFrame2Interactable, this._showFrame2PressableButtonHoloLens2,
            this.OnShowFrame2Enter, this.OnShowFrame2Exit, this.OnShowFrame2Pressed, this.OnShowFrame2Release);
        MRTKButtonListener.RemoveListener(this._hideFrame2Interactable, this._hideFrame2PressableButtonHoloLens2,
            this.OnHideFrame2Enter, this.OnHideFrame2Exit, this.OnHideFrame2Pressed, this.OnHideFrame2Release);

        MRTKButtonListener.RemoveListener(this._showDeviceInteractable, this._showDevicePressableButtonHoloLens2,
            this.OnShowDeviceEnter, this.OnShowDeviceExit, this.OnShowDevicePressed, this.OnShowDeviceRelease);
        MRTKButtonListener.RemoveListener(this._deviceTransparentDeviceInteractable,
            this._deviceTransparentDevicePressableButtonHoloLens2,
            this.OnDeviceTransparentDeviceEnter, this.OnDeviceTransparentDeviceExit,
            this.OnDeviceTransparentDevicePressed, this.OnDeviceTransparentDeviceRelease);

        MRTKButtonListener.RemoveListener(this._showPipelineInteractable, this._showPipelinePressableButtonHoloLens2,
            this.OnShowHotPipelineEnter, this.OnShowHotPipelineExit, this.OnShowHotPipelinePressed,
            this.OnShowHotPipelineRelease);
        MRTKButtonListener.RemoveListener(this._showLogisticsDeviceInteractable,
            this._showLogisticsDevicePressableButtonHoloLens2, this.OnShowHotLogisticsDeviceEnter,
            this.OnShowHotLogisticsDeviceExit, this.OnShowHotLogisticsDevicePressed,
            this.OnShowHotLogisticsDeviceRelease);

        // The flags return to their field defaults: frame shown, device shown with normal
        // material, and pipeline mode.
        isShowFrame = true;
        isShowDevice = true;
        isShowPipeline = true;
        isDeviceTransparent = false;
        // Resets the images of all four groups to match those defaults. In each group the default
        // choice's select image and the other choice's unselect image come on, and the other two
        // go off. For the frame, showFrameSelect and hideFrameUnSelect are on, while
        // hideFrameSelect and showFrameUnSelect are off.
        DisPlayObj<MaskableGraphic>(true, this._showFrameSelect, this._hideFrameUnSelect);
        DisPlayObj<MaskableGraphic>(false, this._hideFrameSelect, this._showFrameUnSelect);
        DisPlayObj<MaskableGraphic>(true, this._showFrameSelect2, this._hideFrameUnSelect2);
        DisPlayObj<MaskableGraphic>(false, this._hideFrameSelect2, this._showFrameUnSelect2);
        DisPlayObj<MaskableGraphic>(true, this._showDeviceSelect, this._deviceTransparentUnSelect);
        DisPlayObj<MaskableGraphic>(false, this._deviceTransparentSelect, this._showDeviceUnSelect);
        DisPlayObj<MaskableGraphic>(true, this._showPipelineSelect, this._showLogisticsUnSelect);
        DisPlayObj<MaskableGraphic>(false, this._showLogisticsSelect, this._showPipelineUnSelect);
    }
}
