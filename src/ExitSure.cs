/*
 * Confirmation window with a sure button and a cancel button. Each button is an MRTK Interactable
 * and a PressableButtonHoloLens2 on the same object, plus a highlighted image and a plain image.
 * InitView binds these by name, then Init registers four handlers per button. The handlers swap
 * the images on focus enter and exit and play press and unpress sounds. A confirmed release hides
 * the window; sure then calls SceneLoadFrameComponent.SceneEsc, and cancel opens ModelSelect
 * instead.
 */
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;
using VallezaFramework;
using UnityEngine.Events;
using Cysharp.Threading.Tasks;

[RequireComponent(typeof(VallezaFramework.BaseWindowGenerateScripts))]
public class ExitSure : BaseWindow
{
	//组件MRTKButtonComponent_16
	Image _sureNoSelect = null;
	// 组件InteractableComponent_3
	Image _sureSelect = null;
	// 组件InteractableComponent_1
	private Interactable _sureInteractable = null;
	// 组件PressableButtonHoloLens2_0
	private PressableButtonHoloLens2 _surePressableButtonHoloLens2 = null;
	//组件MRTKButtonComponent_17
	Image _cancelNoSelect = null;
	// 组件InteractableComponent_9
	Image _cancelSelect = null;
	// 组件InteractableComponent
	private Interactable _cancelInteractable = null;
	// 组件PressableButtonHoloLens2_1
	private PressableButtonHoloLens2 _cancelPressableButtonHoloLens2 = null;

	/// <summary>
	/// Init depends on InitView having filled the fields first; until then they are null, and
	/// AddListener would receive null components.
	/// </summary>
	public override void Init()
	{
		MRTKButtonListener.AddListener(_sureInteractable,_surePressableButtonHoloLens2,OnSureEnter,OnSureExit,OnSurePressed,OnSureRelease);
		MRTKButtonListener.AddListener(_cancelInteractable,_cancelPressableButtonHoloLens2,OnCancelEnter,OnCancelExit,OnCancelPressed,OnCancelRelease);
	}

	void OnSureEnter()
	{
		DisPlayObj(true, _sureSelect);
		DisPlayObj(false, _sureNoSelect);
	}

	void OnSureExit()
	{
		DisPlayObj(false, _sureSelect);
		DisPlayObj(true, _sureNoSelect);
	}

	void OnSurePressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnSureRelease()
	{
		// A release is ignored when the finger no longer touches the button and the pointer has
		// left it, so dragging off before letting go gives no sound and no action.
		if (!_surePressableButtonHoloLens2.IsTouching&&!_sureInteractable.HasFocus)
		{
			return;
		}
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		// Waits 245 ms after the unpress sound starts, so the window hides about a quarter second
		// after release.
		await UniTask.Delay(245);
		// 隐藏该界面
		HideThisView();
		SceneLoadFrameComponent.Instance.SceneEsc();
	}

	void OnCancelEnter()
	{
		DisPlayObj(true, _cancelSelect);
		DisPlayObj(false, _cancelNoSelect);
	}

	void OnCancelExit()
	{
		DisPlayObj(false, _cancelSelect);
		DisPlayObj(true, _cancelNoSelect);
	}

	void OnCancelPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnCancelRelease()
	{
		if (!_cancelPressableButtonHoloLens2.IsTouching&&!_cancelInteractable.HasFocus)
		{
			return;
		}
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		await UniTask.Delay(245);
		// 隐藏该界面
		HideThisView();
		// 返回上一级
		 ShowView(typeof(ModelSelect));
	}
	
	protected override void InitView()
	{
		BindUi<Image>(ref _sureNoSelect, "SureNoSelect");
		BindUi<Image>(ref _sureSelect, "SureSelect");
		BindUi<Interactable>(ref _sureInteractable, "Sure");
		BindUi<PressableButtonHoloLens2>(ref _surePressableButtonHoloLens2, "Sure");
		BindUi<Image>(ref _cancelNoSelect, "CancelNoSelect");
		BindUi<Image>(ref _cancelSelect, "CancelSelect");
		BindUi<Interactable>(ref _cancelInteractable, "Cancel");
		BindUi<PressableButtonHoloLens2>(ref _cancelPressableButtonHoloLens2, "Cancel");
	}

	protected override void InitListener()
	{
		
	}
}
