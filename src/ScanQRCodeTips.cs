/*
 * A window shown during QR scanning: Init starts QR tracking through the scan scene component and
 * wires up the Return button. Of the IQRCode callbacks it implements, only FirstScan does
 * anything: it shows the Env entity, logs its position and swaps this window for MainMenu. Return
 * goes back to ModelSelect after the same touch/focus guard and 245 ms delay that the other
 * windows use.
 */
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class ScanQRCodeTips : BaseWindow,IQRCode
{
    private Image _returnNoSelect;
    private Image _returnSelect;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;


    public Vector3 pos;
    public Vector3 rot;
    /// <summary>
    /// Starts tracking each time Init runs, before the Return listener is attached.
    /// </summary>
    public override void Init()
    {
        ListenerFrameComponent.Instance.scanQRCodeSceneComponent.StartQRTracking(); 
        MRTKButtonListener.AddListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
        
    }

    protected override void InitView()
    {
        BindUi(ref _returnNoSelect, "ReturnNoSelect");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
    }

    protected override void InitListener()
    {
    }

    /// <summary>
    /// Ignores scanContent; Env is made visible before its position is logged, and this window
    /// hides before MainMenu is shown.
    /// </summary>
    public void FirstScan(string scanContent)
    {
        DisplayEntity(true, "Env");
        Debug.Log("Env:" + GetEntity<Transform>("Env").position);
        HideThisView();
        ShowView(typeof(MainMenu));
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

    /// <summary>
    /// The release counts only while the finger still touches the button or the button keeps focus;
    /// otherwise the handler returns before any sound or view change.
    /// </summary>
    private async void OnReturnRelease()
    {
        if (!_returnPressableButtonHoloLens2.IsTouching && !_returnInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();

        await UniTask.Delay(245);
        HideThisView();
        ShowView(typeof(ModelSelect));
    }

    public void UpdateScan(string scanContent)
    {
        
    }

    public void IsRecogniszeSucceed(bool isRecogniszeSucceed)
    {
        
    }

    public void QRContent(string QRContent)
    {
        
    }

    /// <summary>
    /// Runs the base hide first, then removes the Return delegates that Init added; they compare
    /// equal because they come from the same methods on this instance.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        MRTKButtonListener.RemoveListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
    }

}
