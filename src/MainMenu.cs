/*
 * Main menu window with four buttons: normal run, typical accident, system setting and exit. Each
 * button is a GameObject, an MRTK Interactable and a PressableButtonHoloLens2 bound by the same
 * name, plus a highlighted image and a plain image under Group. InitView binds everything, and
 * Init registers one Enter, Exit, Pressed and Release handler set per button and then calls
 * addEventSceneComponent.StartEvent. OnViewHide removes the same four handler sets. Each Release
 * handler plays the unpress sound, waits, hides this window and opens the next view; exit also
 * hides the Env entity and saves envMoveSceneComponent data before returning to ModelSelect.
 */
using Microsoft.MixedReality.Toolkit.UI;
using UnityEngine;
using UnityEngine.UI;
using VallezaFramework;
using UnityEngine.Events;
using Cysharp.Threading.Tasks;

[RequireComponent(typeof(VallezaFramework.BaseWindowGenerateScripts))]
public class MainMenu : BaseWindow
{
	//Entity 组件MRTKButtonComponent_10
	private GameObject _normalRun = null;
	//组件InteractableComponent_7
	private Interactable _normalRunInteractable = null;
	// 组件PressableButtonHoloLens2_6
	private PressableButtonHoloLens2 _normalRunPressableButtonHoloLens2 = null;
	//Entity 组件MRTKButtonComponent_11
	private GameObject _typicalAccident = null;
	//组件InteractableComponent_16
	private Interactable _typicalAccidentInteractable = null;
	// 组件PressableButtonHoloLens2_7
	private PressableButtonHoloLens2 _typicalAccidentPressableButtonHoloLens2 = null;
	//Entity 组件MRTKButtonComponent_12
	private GameObject _systemSetting = null;
	//组件InteractableComponent_17
	private Interactable _systemSettingInteractable = null;
	// 组件PressableButtonHoloLens2_8
	private PressableButtonHoloLens2 _systemSettingPressableButtonHoloLens2 = null;
	//Entity 组件MRTKButtonComponent_13
	private GameObject _exit = null;
	//组件InteractableComponent_18
	private Interactable _exitInteractable = null;
	// 组件PressableButtonHoloLens2_9
	private PressableButtonHoloLens2 _exitPressableButtonHoloLens2 = null;
	//组件MRTKButtonComponent
	Image _normalRunNoSelect = null;
	// 组件MRTKButtonComponent_9
	Image _typicalAccidentNoSelect = null;
	// 组件MRTKButtonComponent_15
	Image _exitNoSelect = null;
	// 组件MRTKButtonComponent_16
	Image _systemSettingNoSelect = null;
	// 组件InteractableComponent_4
	Image _normalRunSelect = null;
	// 组件InteractableComponent_24
	Image _typicalAccidentSelect = null;
	// 组件InteractableComponent_25
	Image _systemSettingSelect = null;
	// 组件InteractableComponent_26
	Image _exitSelect = null;

	/// <summary>
	/// Each AddListener call here has a matching RemoveListener in OnViewHide with the same
	/// components and handler methods, so a handler that is added or renamed must change in both
	/// places.
	/// </summary>
	public override void Init()
	{
		MRTKButtonListener.AddListener(_normalRunInteractable,_normalRunPressableButtonHoloLens2,OnNormalRunEnter,OnNormalRunExit,OnNormalRunPressed,OnNormalRunRelease);
		MRTKButtonListener.AddListener(_typicalAccidentInteractable,_typicalAccidentPressableButtonHoloLens2,OnTypicalAccidentEnter,OnTypicalAccidentExit,OnTypicalAccidentPressed,OnTypicalAccidentRelease);
		MRTKButtonListener.AddListener(_systemSettingInteractable,_systemSettingPressableButtonHoloLens2,OnSystemSettingEnter,OnSystemSettingExit,OnSystemSettingPressed,OnSystemSettingRelease);
		MRTKButtonListener.AddListener(_exitInteractable,_exitPressableButtonHoloLens2,OnExitEnter,OnExitExit,OnExitPressed,OnExitRelease);
		// Called after all four buttons are registered; OnViewHide in this window removes only the
		// button listeners and makes no matching call.
		ListenerFrameComponent.Instance.addEventSceneComponent.StartEvent();
	}

	/// <summary>
	/// The Enter and Exit handlers flip a Select/NoSelect image pair in opposite directions, so
	/// after either runs, one image of the pair has received true and the other false.
	/// </summary>
	void OnNormalRunEnter()
	{
		DisPlayObj(true, _normalRunSelect);
		DisPlayObj(false, _normalRunNoSelect);
	}

	void OnNormalRunExit()
	{
		DisPlayObj(false, _normalRunSelect);
		DisPlayObj(true, _normalRunNoSelect);
	}

	/// <summary>
	/// Pressing only gives audio feedback; navigation waits for release, so a press that is dragged
	/// away does nothing.
	/// </summary>
	void OnNormalRunPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnNormalRunRelease()
	{
		// When both checks are false, the finger left the button and the pointer lost focus before
		// letting go; that release is dropped with no sound and no navigation.
		if (!_normalRunPressableButtonHoloLens2.IsTouching&&!_normalRunInteractable.HasFocus)
		{
			return;
		}
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		// A 245 ms pause after the unpress sound starts, before the window is hidden and the next
		// view opened; every Release handler here uses the same delay.
		await UniTask.Delay(245);
		
		// 隐藏该界面
		HideThisView();
		// 跳转界面
		ShowView(typeof(NormalRun));
	}

	void OnTypicalAccidentEnter()
	{
		DisPlayObj(true, _typicalAccidentSelect);
		DisPlayObj(false, _typicalAccidentNoSelect);
	}

	void OnTypicalAccidentExit()
	{
		DisPlayObj(false, _typicalAccidentSelect);
		DisPlayObj(true, _typicalAccidentNoSelect);
	}

	void OnTypicalAccidentPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnTypicalAccidentRelease()
	{
		if (!_typicalAccidentPressableButtonHoloLens2.IsTouching&&!_typicalAccidentInteractable.HasFocus)
		{
			return;
		}
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		await UniTask.Delay(245);
		// 隐藏该界面
		HideThisView();
		// 跳转界面
		 ShowView(typeof(TypicalAccident));
	}

	void OnSystemSettingEnter()
	{
		DisPlayObj(true, _systemSettingSelect);
		DisPlayObj(false, _systemSettingNoSelect);
	}

	void OnSystemSettingExit()
	{
		DisPlayObj(false, _systemSettingSelect);
		DisPlayObj(true, _systemSettingNoSelect);
	}

	void OnSystemSettingPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnSystemSettingRelease()
	{
		if (!_systemSettingPressableButtonHoloLens2.IsTouching&&!_systemSettingInteractable.HasFocus)
		{
			return;
		}
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		await UniTask.Delay(245);
		// 隐藏该界面
		HideThisView();
		// 跳转界面
		 ShowView(typeof(SystemSetting));
	}

	void OnExitEnter()
	{
		DisPlayObj(true, _exitSelect);
		DisPlayObj(false, _exitNoSelect);
	}

	void OnExitExit()
	{
		DisPlayObj(false, _exitSelect);
		DisPlayObj(true, _exitNoSelect);
	}

	void OnExitPressed()
	{
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonPressAudio();
	}

	async void OnExitRelease()
	{
		if (!_exitPressableButtonHoloLens2.IsTouching&&!_exitInteractable.HasFocus)
		{
			return;
		}
		ListenerFrameComponent.Instance.buttonAudioSceneComponent.PlayButtonUnpressAudio();
		await UniTask.Delay(245);
		// 隐藏该界面
		HideThisView();
		// On exit the order is: hide this menu, pass false for the Env entity, save
		// envMoveSceneComponent data, then show ModelSelect. Unlike the other three buttons, this
		// one also changes the environment before leaving.
		DisplayEntity(false, "Env");
		ListenerFrameComponent.Instance.envMoveSceneComponent.SaveEnvMoveData();
		// 跳转界面
		 ShowView(typeof(ModelSelect));
	}
	
	protected override void InitView()
	{
		// BindUi without a type argument fills the GameObject field, while the typed calls fetch
		// the Interactable and the PressableButtonHoloLens2 from the object of the same name.
		BindUi(ref _normalRun, "NormalRun");
		BindUi<Interactable>(ref _normalRunInteractable, "NormalRun");
		BindUi<PressableButtonHoloLens2>(ref _normalRunPressableButtonHoloLens2, "NormalRun");
		BindUi(ref _typicalAccident, "TypicalAccident");
		BindUi<Interactable>(ref _typicalAccidentInteractable, "TypicalAccident");
		BindUi<PressableButtonHoloLens2>(ref _typicalAccidentPressableButtonHoloLens2, "TypicalAccident");
		BindUi(ref _systemSetting, "SystemSetting");
		BindUi<Interactable>(ref _systemSettingInteractable, "SystemSetting");
		BindUi<PressableButtonHoloLens2>(ref _systemSettingPressableButtonHoloLens2, "SystemSetting");
		BindUi(ref _exit, "Exit");
		BindUi<Interactable>(ref _exitInteractable, "Exit");
		BindUi<PressableButtonHoloLens2>(ref _exitPressableButtonHoloLens2, "Exit");
		// The images are looked up under a Group child, a separate path from the button objects
		// they belong to.
		BindUi<Image>(ref _normalRunNoSelect, "Group/NormalRunNoSelect");
		BindUi<Image>(ref _typicalAccidentNoSelect, "Group/TypicalAccidentNoSelect");
		BindUi<Image>(ref _exitNoSelect, "Group/ExitNoSelect");
		BindUi<Image>(ref _systemSettingNoSelect, "Group/SystemSettingNoSelect");
		BindUi<Image>(ref _normalRunSelect, "Group/NormalRunSelect");
		BindUi<Image>(ref _typicalAccidentSelect, "Group/TypicalAccidentSelect");
		BindUi<Image>(ref _systemSettingSelect, "Group/SystemSettingSelect");
		BindUi<Image>(ref _exitSelect, "Group/ExitSelect");
	}

	protected override void InitListener()
	{
		
	}

	public override void OnViewHide()
	{
		// base.OnViewHide runs first, then the four handler sets registered in Init are passed to
		// RemoveListener.
		base.OnViewHide();
		MRTKButtonListener.RemoveListener(_normalRunInteractable,_normalRunPressableButtonHoloLens2,OnNormalRunEnter,OnNormalRunExit,OnNormalRunPressed,OnNormalRunRelease);
		MRTKButtonListener.RemoveListener(_typicalAccidentInteractable,_typicalAccidentPressableButtonHoloLens2,OnTypicalAccidentEnter,OnTypicalAccidentExit,OnTypicalAccidentPressed,OnTypicalAccidentRelease);
		MRTKButtonListener.RemoveListener(_systemSettingInteractable,_systemSettingPressableButtonHoloLens2,OnSystemSettingEnter,OnSystemSettingExit,OnSystemSettingPressed,OnSystemSettingRelease);
		MRTKButtonListener.RemoveListener(_exitInteractable,_exitPressableButtonHoloLens2,OnExitEnter,OnExitExit,OnExitPressed,OnExitRelease);
	}
}
