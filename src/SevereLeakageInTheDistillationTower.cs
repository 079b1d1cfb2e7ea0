/*
 * An accident-scenario window. Init passes typicalAccidentData to the typical accident scene
 * component, plays the data's initAudioName effect and shows the TypicalAccidentOperation view
 * next to this one. The Return button leads back to TypicalAccident. When the window hides, it
 * detaches Return, calls Accident4Revert and hides TypicalAccidentOperation, which pairs it with
 * what Init set up.
 */
using Cysharp.Threading.Tasks;
using VallezaFramework;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SevereLeakageInTheDistillationTower : BaseWindow
{
    private Image _returnNoSelect;
    private Image _returnSelect;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    /// <summary>
    /// Scenario settings handed to the scene component in Init; the field starts as a new instance,
    /// so it is not null unless something reassigns it.
    /// </summary>
    public TypicalAccidentData typicalAccidentData = new TypicalAccidentData();

    /// <summary>
    /// Works in a fixed order: it attaches Return, sets up the scene component with the data, plays
    /// the start sound, then shows the operation view.
    /// </summary>
    public override void Init()
    {
        MRTKButtonListener.AddListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Init(typicalAccidentData);
        AudioFrameComponent.Instance.PlayEffectAudio(typicalAccidentData.initAudioName);
        ShowView(typeof(TypicalAccidentOperation));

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
    /// Goes back to TypicalAccident only if the finger still touches the button or the button has
    /// focus at release, and then only 245 ms after the unpress sound starts.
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
        ShowView(typeof(TypicalAccident));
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
    /// After the base hide and removing Return's delegates, calls Accident4Revert on the scene
    /// component and hides the TypicalAccidentOperation view that Init opened.
    /// </summary>
    public override void OnViewHide()
    {
        base.OnViewHide();
        MRTKButtonListener.RemoveListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
        ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident4Revert();
        HideView(typeof(TypicalAccidentOperation));

    }
}
