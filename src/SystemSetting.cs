/*
 * Drives a three-page introduction panel for a HoloLens 2 window. Left and right arrow buttons
 * step a page index between 0 and 2 and show the matching Introduce image, and a return button
 * closes the window and opens MainMenu. InitView binds each image and button component by child
 * name. Init resets to page 0 and registers enter, exit, press and release handlers with
 * MRTKButtonListener, and OnViewHide removes the same handlers. Enter and exit swap a button's
 * highlighted and plain images, press plays a sound, and release plays a second sound, waits 245
 * ms, then acts.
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
/// Window component for the introduction pages; the attribute makes Unity require a
/// BaseWindowGenerateScripts component on the same GameObject.
/// </summary>
[RequireComponent(typeof(BaseWindowGenerateScripts))]
public class SystemSetting : BaseWindow
{
    /// <summary>
    /// Each button pairs a Select and a NoSelect image, swapped on hover, with an Interactable and
    /// a PressableButtonHoloLens2 bound from one child name.
    /// </summary>
    private Image _returnNoSelect;
    private Image _returnSelect;
    private Interactable _returnInteractable;
    private PressableButtonHoloLens2 _returnPressableButtonHoloLens2;
    private Image _introduce1;
    private Image _introduce2;
    private Image _introduce3;
    private Image _leftArrowSelect;
    private Image _leftArrowNoSelect;
    private Image _rightArrowNoSelect;
    private Image _rightArrowSelect;
    private Interactable _leftArrowInteractable;
    private PressableButtonHoloLens2 _leftArrowPressableButtonHoloLens2;
    private Interactable _rightArrowInteractable;
    private PressableButtonHoloLens2 _rightArrowPressableButtonHoloLens2;

    /// <summary>
    /// Current page, kept between 0 and 2 by the clamps in the arrow release handlers: 0 shows
    /// Introduce1, 1 shows Introduce2 and 2 shows Introduce3.
    /// </summary>
    public int operationIndex;
    public override void Init()
    {
        // Every Init starts back at the first page with only the plain right-arrow image visible,
        // whatever page was open before.
        operationIndex = 0;
        DisPlayObj(true, _introduce1);
        DisPlayObj(false, _introduce2, _introduce3);
        DisPlayObj(false, _leftArrowNoSelect.gameObject, _leftArrowSelect.gameObject, _rightArrowSelect.gameObject);
        DisPlayObj(true, _rightArrowNoSelect.gameObject);
        // Both arrow objects are activated before the listeners are attached, and the last step
        // then hides the left arrow because page 0 has no previous page.
        DisPlayObj(true, _leftArrowInteractable.gameObject, _rightArrowInteractable.gameObject);
        MRTKButtonListener.AddListener(_leftArrowInteractable, _leftArrowPressableButtonHoloLens2, OnLeftArrowEnter, OnLeftArrowExit, OnLeftArrowPressed, OnLeftArrowRelease);
        MRTKButtonListener.AddListener(_rightArrowInteractable, _rightArrowPressableButtonHoloLens2, OnRightArrowEnter, OnRightArrowExit, OnRightArrowPressed, OnRightArrowRelease);
        MRTKButtonListener.AddListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
        DisPlayObj(false, _leftArrowInteractable.gameObject);
    }

    /// <summary>
    /// Looks up each field by child name; the Interactable and PressableButtonHoloLens2 of one
    /// button share a name, so both components come from the same child.
    /// </summary>
    protected override void InitView()
    {

        BindUi(ref _returnNoSelect, "ReturnNoSelect");
        BindUi(ref _returnSelect, "ReturnSelect");
        BindUi(ref _returnInteractable, "Return");
        BindUi(ref _returnPressableButtonHoloLens2, "Return");
        BindUi(ref _introduce1, "Introduce1");
        BindUi(ref _introduce2, "Introduce2");
        BindUi(ref _introduce3, "Introduce3");
        BindUi(ref _leftArrowSelect, "LeftArrowSelect");
        BindUi(ref _leftArrowNoSelect, "LeftArrowNoSelect");
        BindUi(ref _rightArrowNoSelect, "RightArrowNoSelect");
        BindUi(ref _rightArrowSelect, "RightArrowSelect");
        BindUi(ref _leftArrowInteractable, "LeftArrow");
        BindUi(ref _leftArrowPressableButtonHoloLens2, "LeftArrow");
        BindUi(ref _rightArrowInteractable, "RightArrow");
        BindUi(ref _rightArrowPressableButtonHoloLens2, "RightArrow");
    }

    /// <summary>
    /// Empty: the button handlers are attached in Init instead.
    /// </summary>
    protected override void InitListener()
    {

    }

    private void OnLeftArrowEnter()
    {
        DisPlayObj(false, _leftArrowNoSelect);
        DisPlayObj(true, _leftArrowSelect);
    }
    private void OnLeftArrowExit()
    {
        DisPlayObj(true, _leftArrowNoSelect);
        DisPlayObj(false, _leftArrowSelect);
    }
    private void OnLeftArrowPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnLeftArrowRelease()
    {
        // Ignores a release that arrives with neither a touch on the button nor focus on it, so
        // only a release over the button turns the page.
        if (!_leftArrowPressableButtonHoloLens2.IsTouching && !_leftArrowInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        // As an async void handler it returns to its caller at this await, and the page changes
        // 245 ms after the unpress sound starts.
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        // Steps back, clamped at 0: from page 1, Max(0, 0) gives 0; from page 0, Max(-1, 0) stays
        // 0 and reapplies the first-page state.
        operationIndex = Math.Max(operationIndex - 1, 0);
        if (operationIndex == 0)
        {
            DisPlayObj(false, _introduce2, _introduce3);
            // Page 0 has no previous page, so the left arrow's images and button are hidden.
            DisPlayObj(false, _leftArrowNoSelect.gameObject, _leftArrowInteractable.gameObject, _leftArrowSelect.gameObject);
            DisPlayObj(true, _introduce1);
        }
        else if (operationIndex == 1)
        {
            DisPlayObj(false, _introduce1, _introduce3);
            DisPlayObj(true, _introduce2);
            // Coming back from page 2 restores the right arrow, which was hidden there.
            DisPlayObj(true, _introduce2.gameObject, _rightArrowInteractable.gameObject, _rightArrowNoSelect.gameObject);
        }
    }
    private void OnRightArrowEnter()
    {
        DisPlayObj(true, _rightArrowSelect.gameObject);
        DisPlayObj(false, _rightArrowNoSelect.gameObject);
    }
    private void OnRightArrowExit()
    {
        DisPlayObj(false, _rightArrowSelect.gameObject);
        DisPlayObj(true, _rightArrowNoSelect.gameObject);
    }
    private void OnRightArrowPressed()
    {
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
    }
    private async void OnRightArrowRelease()
    {
        if (!_rightArrowPressableButtonHoloLens2.IsTouching && !_rightArrowInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));
        // Steps forward, clamped at 2: from page 1, Min(2, 2) gives 2; from page 2, Min(3, 2)
        // stays 2 and reapplies the last-page state.
        operationIndex = Math.Min(operationIndex + 1, 2);
        if (operationIndex == 1)
        {
            DisPlayObj(false, _introduce1, _introduce3);
            DisPlayObj(true, _introduce2);
            // Leaving page 0 brings back the left arrow that Init hid.
            DisPlayObj(true, _leftArrowNoSelect.gameObject, _leftArrowInteractable.gameObject);
        }
        else if (operationIndex == 2)
        {
            DisPlayObj(false, _introduce1, _introduce2);
            DisPlayObj(true, _introduce3);
            // Page 2 is the last page, so the right arrow and both of its images are hidden.
            DisPlayObj(false, _rightArrowNoSelect.gameObject, _rightArrowSelect.gameObject, _rightArrowInteractable.gameObject);
        }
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
        if (!_returnPressableButtonHoloLens2.IsTouching && !_returnInteractable.HasFocus)
        {
            return;
        }
        ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
        await UniTask.Delay(TimeSpan.FromMilliseconds(245));

        // Closes this window before opening MainMenu.
        HideThisView();
        ShowView(typeof(MainMenu));
    }



    public override void OnViewHide()
    {
        base.OnViewHide();
        // Reactivates both arrow objects, which the page logic may have hidden, before detaching
        // the handlers that Init attached.
        DisPlayObj(true, _leftArrowInteractable.gameObject, _rightArrowInteractable.gameObject);
        MRTKButtonListener.RemoveListener(_leftArrowInteractable, _leftArrowPressableButtonHoloLens2, OnLeftArrowEnter, OnLeftArrowExit, OnLeftArrowPressed, OnLeftArrowRelease);
        MRTKButtonListener.RemoveListener(_rightArrowInteractable, _rightArrowPressableButtonHoloLens2, OnRightArrowEnter, OnRightArrowExit, OnRightArrowPressed, OnRightArrowRelease);
        MRTKButtonListener.RemoveListener(_returnInteractable, _returnPressableButtonHoloLens2, OnReturnEnter, OnReturnExit, OnReturnPressed, OnReturnRelease);
    }


}
