/*
 * Window for one typical-accident scenario, with its own TypicalAccidentData and a return button.
 * Init wires the return handlers, gives the data to typicalAccidentOperationSceneComponent, plays
 * its initAudioName and shows TypicalAccidentOperation next to this window. Releasing return while
 * still touching or focusing it hides this window and opens TypicalAccident. On hide, the handlers
 * are removed, Accident3Revert is called and TypicalAccidentOperation is hidden, mirroring Init
 * step by step.
 */
using System;
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;
using VallezaFramework;
using UnityEngine.Events;
using Cysharp.Threading.Tasks;

[RequireComponent(typeof(VallezaFramework.BaseWindowGenerateScripts))]
public class MistEntrainmentInDistillationTower : BaseWindow
{
	/// <summary>
	/// Public default instance; whatever value it holds when Init runs decides the scene setup and
	/// which sound plays first.
	/// </summary>
	public TypicalAccidentData typicalAccidentData = new TypicalAccidentData();
	// 组件MRTKButtonComponent_14
	Image _returnNoSelect = null;
	// 组件InteractableComponent_9
	Image _returnSelect = null;
	// 组件InteractableComponent
	private Interactable _returnInteractable = null;
	// 组件PressableButtonHoloLens2_0
	private PressableButtonHoloLens2 _returnPressableButtonHoloLens2 = null;

	public override void Init()
	{
		MRTKButtonListener.AddListener(_returnInteractable,_returnPressableButtonHoloLens2,OnReturnEnter,OnReturnExit,OnReturnPressed,OnReturnRelease);
		ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Init(typicalAccidentData);
		AudioFrameComponent.Instance.PlayEffectAudio(typicalAccidentData.initAudioName);
		ShowView(typeof(TypicalAccidentOperation));
	}

	void OnReturnEnter()
	{
		DisPlayObj(true, _returnSelect);
		DisPlayObj(false, _returnNoSelect);
	}

	void OnReturnExit()
	{
		DisPlayObj(false, _returnSelect);
		DisPlayObj(true, _returnNoSelect);
	}

	void OnReturnPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnReturnRelease()
	{
		if (!_returnPressableButtonHoloLens2.IsTouching&&!_returnInteractable.HasFocus)
		{
			return;
		}
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		await UniTask.Delay(245);
		// 隐藏该界面
		HideThisView();
		// 返回上一级
		ShowView(typeof(TypicalAccident));
	}
	
	protected override void InitView()
	{
		BindUi<Image>(ref _returnNoSelect, "ReturnNoSelect");
		BindUi<Image>(ref _returnSelect, "ReturnSelect");
		BindUi<Interactable>(ref _returnInteractable, "Return");
		BindUi<PressableButtonHoloLens2>(ref _returnPressableButtonHoloLens2, "Return");
	}

	protected override void InitListener()
	{
		
	}

	public override void OnViewHide()
	{
		// Teardown runs in reverse order of Init: listeners are removed first, then the scene
		// component reverts, then the operation view is hidden.
		base.OnViewHide();
		MRTKButtonListener.RemoveListener(_returnInteractable,_returnPressableButtonHoloLens2,OnReturnEnter,OnReturnExit,OnReturnPressed,OnReturnRelease);
		ListenerFrameComponent.Instance.typicalAccidentOperationSceneComponent.Accident3Revert();
		HideView(typeof(TypicalAccidentOperation));
	}
}
