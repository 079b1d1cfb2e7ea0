// Stand-in for the Unity scene file: the host builds in code the scene Unity would load.
using System;
using System.Collections.Generic;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using Microsoft.MixedReality.Toolkit.Utilities.Solvers;
using QRTracking;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using VallezaFramework;

namespace Player
{
    /// <summary>
    /// Builds the stand-in scene in the active scene (the caller calls SceneManager.NewScene() first).
    /// Roots in order: GameRoot, one object per SceneComponent, QRCodesManager, UI (the views, inactive),
    /// Env (the unit), Clone, HandMenu (with the EnvMove panel).
    /// </summary>
    public static class SceneBuilder
    {
        /// <summary>Outline width MeshOutlineSceneComponent gives every outline at start.</summary>
        public const float OutlineWidth = 0.005f;

        /// <summary>The colour ddt1..ddt4 start with (the one the accident reverts put back).</summary>
        public static readonly Color DdtColor = new Color(0.608f, 0.4204658f, 0.05471998f);

        /// <summary>Builds the whole scene.</summary>
        public static void Build()
        {
            var atmospheric = AtmosphericData();
            var vacuum = VacuumData();
            var accidents = new[] { LiquidFloodingData(), NegativePressureData(), MistEntrainmentData(), SevereLeakageData() };
            var clips = new List<string> { atmospheric.audioName, vacuum.audioName };
            foreach (var accident in accidents)
            {
                clips.AddRange(new[] { accident.initAudioName, accident.abnormalPhenomenonAudioName,
                    accident.faultCauseAnalysisAudioName, accident.faultHandlingMethodsAudioName });
            }

            BuildGameRoot(clips);
            BuildSceneComponents();
            new GameObject("QRCodesManager").AddComponent<QRCodesManager>();
            BuildViews(atmospheric, vacuum, accidents);
            BuildEnv();
            Entity(null, "Clone");
            BuildHandMenu();
        }

        #region Roots

        private static void BuildGameRoot(List<string> clips)
        {
            var root = new GameObject("GameRoot");
            root.AddComponent<GameRoot>();
            root.AddComponent<ViewFrameComponent>();
            root.AddComponent<ListenerFrameComponent>();
            root.AddComponent<EntityFrameComponent>();
            var audio = root.AddComponent<AudioFrameComponent>();
            root.AddComponent<SceneLoadFrameComponent>();
            root.AddComponent<UniTaskFrameComponent>();
            audio.effectAudioSource = root.AddComponent<AudioSource>();
            foreach (var name in clips)
            {
                audio.audioClipList.Add(Clip(name));
            }
        }

        private static void BuildSceneComponents()
        {
            var transparent = Mat("Transparent");
            Component<GameStartInitSceneComponent>().viewType = "ModelSelect";
            Component<DeviceToolTipSceneComponent>().deviceNameList = L("gd278", "ylbz11_2");
            Component<EnvMoveSceneComponent>();
            Component<HandMenuSceneComponent>();
            Component<ScanQRCodeSceneComponent>().quCodePre = QRCodePrefab();
            var buttonAudio = new GameObject("ButtonAudioSceneComponent");
            buttonAudio.AddComponent<AudioSource>();
            var buttonAudioComponent = buttonAudio.AddComponent<ButtonAudioSceneComponent>();
            buttonAudioComponent.buttonPressAudioClip = Clip("ButtonPress");
            buttonAudioComponent.buttonUnpressAudioClip = Clip("ButtonUnpress");
            Component<MeshOutlineSceneComponent>().outlineWidth = OutlineWidth;
            Component<AddEventSceneComponent>();
            Component<ParticleSystemSceneComponent>();
            Component<TranslationSceneComponent>().content = "atmospheric distillation unit";
            Component<NormalRunDeviceSceneComponent>().transparentMaterial = transparent;
            Component<TypicalAccidentOperationSceneComponent>().transparentMaterial = transparent;
        }

        /// <summary>The QR code prefab: an asset outside the scene that the QR visualizer instantiates.</summary>
        private static GameObject QRCodePrefab()
        {
            var prefab = new GameObject("QRCode");
            prefab.AddComponent<EntityItem>().entityName = "QRCode";
            prefab.AddComponent<QRCode>();
            prefab.AddComponent<QRCodeAddToEntity>();
            // The object is taken back out of the active scene's roots, so it is not a scene
            // object. This is how a prefab asset sits in Unity, where a prefab is never part of
            // the loaded scene and only its instances are.
            SceneManager.GetActiveScene().RemoveRoot(prefab);
            return prefab;
        }

        private static void BuildHandMenu()
        {
            var handMenu = Entity(null, "HandMenu");
            handMenu.AddComponent<HandConstraintPalmUp>();
            var envMove = Entity(handMenu, "EnvMove").transform;
            foreach (var kind in new[] { "Move", "Rot", "Scale" })
            {
                foreach (var axis in new[] { "X", "Y", "Z" })
                {
                    Entity(envMove.gameObject, kind + axis + "Value").AddComponent<TextMeshProUGUI>().text = "0";
                    Button(envMove, kind + axis + "ValueAdd").AddComponent<EntityItem>().entityName = kind + axis + "ValueAdd";
                    Button(envMove, kind + axis + "ValueSub").AddComponent<EntityItem>().entityName = kind + axis + "ValueSub";
                }
            }
        }

        #endregion

        #region Env

        private static void BuildEnv()
        {
            var env = Entity(null, "Env");
            Entity(env, "EnvOperationCanvas");
            Entity(env, "TypicalAccidentOperationCanvas");
            Mesh(Entity(env, "kuangjia"), "kuangjia_mat");
            Mesh(Entity(env, "kuangjia_2"), "kuangjia_mat");
            Mesh(Entity(env, "jlsx_jz"), "jlsx_jz_mat");
            Mesh(Entity(env, "JLSX_czdn"), "JLSX_czdn_mat");

            var model = Entity(env, "model");
            // devices of the normal run (a tower, the furnace, the condenser, the vacuum pump)
            foreach (var name in new[] { "cyt", "jyt", "jrl", "lnq", "zkb" })
            {
                Mesh(Entity(model, name), name + "_mat", name + "_metal");
            }
            // pipelines, flags, gates and the accidents' tower walls
            foreach (var name in new[] { "gd_1", "gd_2", "gd_3" })
            {
                Mesh(Entity(model, name), "gd_mat");
            }
            foreach (var name in new[] { "qz_1", "qz_2", "qz_3", "fm_1", "fm_2", "fm_3", "fm_4", "fm_5", "fm_6" })
            {
                Mesh(Entity(model, name), name.Substring(0, 2) + "_mat");
            }
            foreach (var name in new[] { "tb_1", "tb_2", "tb_3", "tb_4" })
            {
                Mesh(Entity(model, name), "tb_mat", "tb_glass");
            }
            // gauges with their live tooltips (DeviceToolTipSceneComponent, AddEventSceneComponent)
            foreach (var name in new[] { "gd278", "ylbz11_2" })
            {
                var gauge = Entity(model, name);
                Mesh(gauge, name + "_mat");
                var interactable = gauge.AddComponent<Interactable>();
                interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnFocusReceiver() });
                Entity(gauge, name + "ToolTip", false).AddComponent<ToolTip>().ToolTipText = "";
            }
            // valves touched in MainMenu's chain and in the accidents
            Touchable(model, "jlsx_kg26_2", new Vector3(0, 180, 0));
            Touchable(model, "yct", Vector3.zero, false);
            Touchable(model, "mhq", Vector3.zero, false);
            Touchable(model, "jlsx_kg49_2", new Vector3(90, 0, 0));
            Touchable(model, "jlsx_kg48_2", new Vector3(90, 0, 0));
            Touchable(model, "ywj_csyw_1", Vector3.zero);
            Touchable(model, "jlsx_kg42_2", Vector3.zero);
            Touchable(model, "jlsx_kg55_2", new Vector3(90, 0, -180));
            foreach (var name in new[] { "ddt1", "ddt2", "ddt3", "ddt4" })
            {
                Touchable(model, name, Vector3.zero).GetComponent<MeshRenderer>().materials[0].color = DdtColor;
            }
            // pipes whose water changes colour in accident 2
            var pipes = Child(model, "pipes");
            foreach (var name in new[] { "zz1  (19)", "zz1  (20)", "zz1  (21)", "zz1  (22)", "zz1  (23)", "zz1  (24)",
                         "zz1  (25)", "zzlj1_zt_blg", "ww1  (17)", "ww1  (18)", "ww1  (19)" })
            {
                Mesh(Entity(pipes, name), "shui2_origin");
            }
            Mesh(Entity(pipes, "ww1  (15)"), "shui1_origin");
            Mesh(Entity(pipes, "ww1  (16)"), "shui1_origin");
            Mesh(Entity(pipes, "shui2Final"), "shui1_final", "shui2_final", "tx2_final");
            var tx2 = Entity(pipes, "tx2");
            var tx2Water = Child(tx2, "tx2_water");
            Mesh(Child(tx2Water, "tx2_water_0"), "tx2_origin");
            Mesh(Child(tx2Water, "tx2_water_1"), "tx2_origin");

            // the accidents' inner structures (shown with the abnormal phenomenon)
            foreach (var name in new[] { "nbjg_1", "nbjg_2", "nbjg_3", "nbjg_4" })
            {
                Mesh(Entity(env, name, false), "nbjg_mat");
            }
            // effects: flow in the pipelines, abnormal phenomena, the water and flow of the accidents
            var effects = Child(env, "Effects");
            foreach (var name in new[] { "ld_1", "ld_2", "ld_3", "yf_tx", "fy_tx", "wmjd_tx", "ly_tx" })
            {
                Entity(effects, name, false).AddComponent<ParticleSystem>();
            }
            foreach (var name in new[] { "liushui-1", "liushui-2", "liushui-3", "liushui-5", "tx12", "tx13", "tx13 (1)", "tx14" })
            {
                Entity(effects, name);
            }
            Entity(effects, "liushui-5 (1)", false);
            Entity(effects, "tx11", false).AddComponent<ParticleSystem>();
        }

        /// <summary>A valve the hand touches: not touchable until a step enables it.</summary>
        private static GameObject Touchable(GameObject parent, string name, Vector3 angles, bool active = true)
        {
            var go = Entity(parent, name, active);
            go.transform.localEulerAngles = angles;
            var outline = Mat("ValveOutline");
            // The second material is named the way Unity names a per-renderer copy of a material
            // ("<name> (Instance)"). It is a separate object from the outline material made just
            // above, which only the MeshOutline receives.
            Mesh(go, name + "_mat", "ValveOutline (Instance)");
            var interactable = go.AddComponent<Interactable>();
            interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnTouchReceiver() });
            interactable.enabled = false;
            go.AddComponent<BoxCollider>().enabled = false;
            go.AddComponent<BoundingBox>().enabled = false;
            var meshOutline = go.AddComponent<MeshOutline>();
            meshOutline.OutlineMaterial = outline;
            meshOutline.enabled = false;
            return go;
        }

        #endregion

        #region Views

        private static void BuildViews(NormalRunDeviceData atmospheric, NormalRunDeviceData vacuum, TypicalAccidentData[] accidents)
        {
            var ui = new GameObject("UI").transform;

            var modelSelect = View<ModelSelect>(ui);
            Buttons(modelSelect, "Offline", "UnSelect", "InKind", "UnSelect", "Exit", "NoSelect");

            var mainMenu = View<MainMenu>(ui);
            var group = Child(mainMenu.gameObject, "Group").transform;
            foreach (var name in new[] { "NormalRun", "TypicalAccident", "SystemSetting", "Exit" })
            {
                Button(mainMenu, name);
                Images(group, name, "NoSelect");
            }

            Buttons(View<ExitSure>(ui), "Sure", "NoSelect", "Cancel", "NoSelect");
            Buttons(View<ScanQRCodeTips>(ui), "Return", "NoSelect");
            Buttons(View<NormalRun>(ui), "Operation1", "NoSelect", "Operation2", "NoSelect", "Return", "NoSelect");

            var atmosphericView = View<AtmosphericDistillationOperation>(ui);
            Buttons(atmosphericView, "Return", "NoSelect");
            atmosphericView.GetComponent<AtmosphericDistillationOperation>().normalRunDeviceData = atmospheric;
            var vacuumView = View<VacuumDistillationOperation>(ui);
            Buttons(vacuumView, "Return", "NoSelect");
            vacuumView.GetComponent<VacuumDistillationOperation>().normalRunDeviceData = vacuum;

            BuildDeviceOperation(View<DeviceOperation>(ui));

            Buttons(View<TypicalAccident>(ui), "Accident1", "NoSelect", "Accident2", "NoSelect",
                "Accident3", "NoSelect", "Accident4", "NoSelect", "Return", "NoSelect");
            var accident1 = View<LiquidFloodingInDistillationTower>(ui);
            Buttons(accident1, "Return", "NoSelect");
            accident1.GetComponent<LiquidFloodingInDistillationTower>().typicalAccidentData = accidents[0];
            var accident2 = View<SystemPressureNegativePressure>(ui);
            Buttons(accident2, "Return", "NoSelect");
            accident2.GetComponent<SystemPressureNegativePressure>().typicalAccidentData = accidents[1];
            var accident3 = View<MistEntrainmentInDistillationTower>(ui);
            Buttons(accident3, "Return", "NoSelect");
            accident3.GetComponent<MistEntrainmentInDistillationTower>().typicalAccidentData = accidents[2];
            var accident4 = View<SevereLeakageInTheDistillationTower>(ui);
            Buttons(accident4, "Return", "NoSelect");
            accident4.GetComponent<SevereLeakageInTheDistillationTower>().typicalAccidentData = accidents[3];

            BuildTypicalAccidentOperation(View<TypicalAccidentOperation>(ui));

            var systemSetting = View<SystemSetting>(ui);
            Buttons(systemSetting, "Return", "NoSelect", "LeftArrow", "NoSelect", "RightArrow", "NoSelect");
            Image(systemSetting, "Introduce1");
            Image(systemSetting, "Introduce2", false);
            Image(systemSetting, "Introduce3", false);
            systemSetting.Find("LeftArrowNoSelect").gameObject.SetActive(false);
        }

        private static void BuildDeviceOperation(Transform view)
        {
            var framePanel = Image(view, "FramePanel");
            Toggle(framePanel, "ShowFrame", "", true, "显示框架");
            Toggle(framePanel, "HideFrame", "", false, "隐藏框架");
            var framePanel2 = Image(view, "FramePanel2");
            Toggle(framePanel2, "ShowFrame", "2", true, "显示框架");
            Toggle(framePanel2, "HideFrame", "2", false, "隐藏框架");

            var operationPanel = Child(view.gameObject, "OperationPanel").transform;
            var devicePanel = Image(operationPanel, "DevicePanel");
            Image(devicePanel, "ShowDeviceSelect");
            Image(devicePanel, "ShowDeviceUnSelect", false);
            Label(devicePanel, "ShowDeviceLabel", "显示设备");
            Button(devicePanel, "ShowDevice");
            Image(devicePanel, "DeviceTransparentSelect", false);
            Image(devicePanel, "DeviceTransparentUnSelect");
            Label(devicePanel, "DeviceTransparentDeviceLabel", "设备透明");
            Button(devicePanel, "DeviceTransparentDevice");

            var hotPipeline = Image(operationPanel, "HotPipeline");
            Image(hotPipeline, "ShowPipelineSelect");
            Image(hotPipeline, "ShowPipelineUnSelect", false);
            Label(hotPipeline, "ShowPipelineLabel", "显示管道");
            Button(hotPipeline, "ShowPipeline");
            Image(hotPipeline, "ShowLogisticsSelect", false);
            Image(hotPipeline, "ShowLogisticsUnSelect");
            Label(hotPipeline, "ShowLogisticsDeviceLabel", "显示物流");
            Button(hotPipeline, "ShowLogisticsDevice");

            Label(Image(operationPanel, "Title"), "TitleLabel", "设备操作");
        }

        private static void BuildTypicalAccidentOperation(Transform view)
        {
            foreach (var suffix in new[] { "", "2" })
            {
                var panel = Image(view, "FramePanel" + suffix);
                Toggle(panel, "ShowFrame", suffix, true, "显示框架");
                Toggle(panel, "HideFrame", suffix, false, "隐藏框架");
                var steps = new[] { "AbnormalPhenomenon", "FaultCauseAnalysis", "FaultHandlingMethods" };
                var labels = new[] { "异常现象", "故障原因分析", "故障处理方法" };
                for (int i = 0; i < steps.Length; i++)
                {
                    var stepPanel = Child(panel.gameObject, steps[i] + "Panel").transform;
                    Image(stepPanel, steps[i] + "Select" + suffix, false);
                    Image(stepPanel, steps[i] + "UnSelect" + suffix);
                    Label(stepPanel, steps[i] + "Label" + suffix, labels[i]);
                    Button(stepPanel, steps[i] + suffix);
                }
            }
        }

        /// <summary>A frame toggle of DeviceOperation / TypicalAccidentOperation: Select, UnSelect, Label, button.</summary>
        private static void Toggle(Transform panel, string name, string suffix, bool selected, string label)
        {
            Image(panel, name + "Select" + suffix, selected);
            Image(panel, name + "UnSelect" + suffix, !selected);
            Label(panel, name + "Label" + suffix, label);
            Button(panel, name + suffix);
        }

        /// <summary>Pairs of (button name, resting image suffix): the button, its hidden *Select image and its shown resting image.</summary>
        private static void Buttons(Transform view, params string[] pairs)
        {
            for (int i = 0; i < pairs.Length; i += 2)
            {
                Button(view, pairs[i]);
                Images(view, pairs[i], pairs[i + 1]);
            }
        }

        private static void Images(Transform parent, string name, string restSuffix)
        {
            Image(parent, name + "Select", false);
            Image(parent, name + restSuffix);
        }

        /// <summary>A view under UI: inactive, as views sit in the scene file.</summary>
        private static Transform View<T>(Transform ui) where T : BaseWindow
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            go.transform.SetParent(ui, false);
            go.AddComponent<BaseWindowGenerateScripts>();
            go.AddComponent<T>();
            return go.transform;
        }

        #endregion

        #region Data

        private static NormalRunDeviceData AtmosphericData()
        {
            return new NormalRunDeviceData
            {
                audioName = "AtmosphericDistillation",
                framePos = new Vector3(0, 0, 0.5f),
                frameRot = new Vector3(0, 180, 0),
                devicePos = new Vector3(0, 0, 0.5f),
                deviceRot = new Vector3(0, 180, 0),
                frameEntityName = L("kuangjia"),
                deviceEntityName = L("cyt", "jrl", "lnq"),
                pipelineEntityName = L("gd_1", "gd_2"),
                pipelineEffectName = L("ld_1", "ld_2"),
                animationList = new List<Animations>
                {
                    new Animations { entityName = "qz_1", axi = Axi.Y, speed = 2f },
                    new Animations { entityName = "qz_2", axi = Axi.Z, speed = 1.5f },
                },
                gateList = new List<Gate> { Gate("fm_1", 0, 90, 0), Gate("fm_2", 90, 0, 0) },
            };
        }

        private static NormalRunDeviceData VacuumData()
        {
            return new NormalRunDeviceData
            {
                audioName = "VacuumDistillation",
                framePos = new Vector3(0, 0, 0.8f),
                frameRot = new Vector3(0, 90, 0),
                devicePos = new Vector3(0, 0, 0.8f),
                deviceRot = new Vector3(0, 90, 0),
                frameEntityName = L("kuangjia", "kuangjia_2"),
                deviceEntityName = L("jyt", "jrl", "zkb"),
                pipelineEntityName = L("gd_2", "gd_3"),
                pipelineEffectName = L("ld_3"),
                animationList = new List<Animations>
                {
                    new Animations { entityName = "qz_3", axi = Axi.X, speed = 3f },
                },
                gateList = new List<Gate> { Gate("fm_2", 0, 0, 90), Gate("fm_3", 0, 90, 0) },
            };
        }

        private static TypicalAccidentData LiquidFloodingData()
        {
            return Accident("LiquidFlooding", L("kuangjia"), L("tb_1", "tb_2"), L("yf_tx"), L("nbjg_1"), Gate("fm_4", 0, 0, 90),
                Gate("jlsx_kg42_2", 0, 0, 0));
        }

        private static TypicalAccidentData NegativePressureData()
        {
            return Accident("NegativePressure", L("kuangjia", "kuangjia_2"), L("tb_3"), L("fy_tx"), L("nbjg_2"), Gate("fm_5", 0, 90, 0));
        }

        private static TypicalAccidentData MistEntrainmentData()
        {
            return Accident("MistEntrainment", L("kuangjia"), L("tb_1", "tb_4"), L("wmjd_tx"), L("nbjg_3"), Gate("fm_6", 90, 0, 0));
        }

        private static TypicalAccidentData SevereLeakageData()
        {
            return Accident("SevereLeakage", L("kuangjia", "kuangjia_2"), L("tb_2", "tb_4"), L("ly_tx"), L("nbjg_4"),
                Gate("fm_4", 0, 0, 45), Gate("fm_6", 0, 0, 90));
        }

        private static TypicalAccidentData Accident(string clip, List<string> frame, List<string> abnormal,
            List<string> effects, List<string> internals, params Gate[] gates)
        {
            return new TypicalAccidentData
            {
                initAudioName = clip + "Init",
                abnormalPhenomenonAudioName = clip + "AbnormalPhenomenon",
                faultCauseAnalysisAudioName = clip + "FaultCauseAnalysis",
                faultHandlingMethodsAudioName = clip + "FaultHandlingMethods",
                gateList = new List<Gate>(gates),
                frameEntityName = frame,
                abnormalPhenomenonEntityName = abnormal,
                abnormalPhenomenonEffectEntityName = effects,
                abnormalPhenomenonInternalStructureEntityName = internals,
            };
        }

        private static Gate Gate(string name, float x, float y, float z)
        {
            return new Gate { entityName = name, rotate = new Vector3(x, y, z) };
        }

        #endregion

        #region Helpers

        private static List<string> L(params string[] names)
        {
            return new List<string>(names);
        }

        /// <summary>
        /// Each material here is made from its name alone, and every call gives a new object even
        /// for a repeated name. In Unity, the Material constructors take a Shader or another
        /// Material, and scene materials are shared imported assets.
        /// </summary>
        private static Material Mat(string name)
        {
            return new Material(name);
        }

        /// <summary>
        /// Each clip here is made from its name alone. Unity's AudioClip has no public constructor:
        /// clips come from imported assets or AudioClip.Create.
        /// </summary>
        private static AudioClip Clip(string name)
        {
            return new AudioClip(name);
        }

        /// <summary>A root object holding one SceneComponent, named after it.</summary>
        private static T Component<T>() where T : SceneComponent
        {
            return new GameObject(typeof(T).Name).AddComponent<T>();
        }

        /// <summary>A plain child object (or a root when parent is null).</summary>
        private static GameObject Child(GameObject parent, string name, bool active = true)
        {
            var go = new GameObject(name);
            if (!active)
            {
                go.SetActive(false);
            }
            if (parent != null)
            {
                go.transform.SetParent(parent.transform, false);
            }
            return go;
        }

        /// <summary>An entity: an object with EntityItem.entityName = its name.</summary>
        private static GameObject Entity(GameObject parent, string name, bool active = true)
        {
            var go = Child(parent, name, active);
            go.AddComponent<EntityItem>().entityName = name;
            return go;
        }

        /// <summary>
        /// Only a MeshRenderer carrying materials made from the given names is added here, with no
        /// MeshFilter or mesh, whereas in Unity a renderer without a MeshFilter and mesh draws
        /// nothing.
        /// </summary>
        private static void Mesh(GameObject go, params string[] materials)
        {
            var array = new Material[materials.Length];
            for (int i = 0; i < materials.Length; i++)
            {
                array[i] = Mat(materials[i]);
            }
            go.AddComponent<MeshRenderer>().materials = array;
        }

        /// <summary>An MRTK button: Interactable with [0] a focus and [1] a press receiver, and PressableButtonHoloLens2.</summary>
        private static GameObject Button(Transform parent, string name)
        {
            var go = Child(parent.gameObject, name);
            var interactable = go.AddComponent<Interactable>();
            interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnFocusReceiver() });
            interactable.InteractableEvents.Add(new InteractableEvent { Receiver = new InteractableOnPressReceiver() });
            go.AddComponent<PressableButtonHoloLens2>();
            return go;
        }

        private static Transform Image(Transform parent, string name, bool active = true)
        {
            var go = Child(parent.gameObject, name, active);
            go.AddComponent<Image>();
            return go.transform;
        }

        private static void Label(Transform parent, string name, string text)
        {
            Child(parent.gameObject, name).AddComponent<TextMeshProUGUI>().text = text;
        }

        #endregion
    }
}
