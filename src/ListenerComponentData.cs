/*
 * Typed forwarders for the listener registry. Each nested class stands for one registered class.
 * Each of its methods sends the class name, the method name and the declared parameter types to
 * ListenerFrameComponent.Instance, which builds a key from them, finds the [AddListenerEvent]
 * method stored under that exact key and invokes it on its registered object. Callers reach
 * another component without holding a reference to it, but only after GameRoot.Start has set
 * Instance and registered the scene components and windows. A class name, method name or Type
 * array that differs from the target's declaration by even one type gives a key that is not in the
 * registry.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace VallezaFramework
{
    /// <summary>
    /// 生成的监听事件: 每个类一个字段, 方法转发到 ExecuteEvent / ExecuteReturnEvent
    /// </summary>
    public partial class ListenerFrameComponent
    {
        /// <summary>
        /// There is one forwarder per target class, reached as
        /// ListenerFrameComponent.Instance.deviceOperation.SetFramePos(pos, rot). The forwarders
        /// keep no state, so any instance of one behaves the same.
        /// </summary>
        public ModelSelect modelSelect = new ModelSelect();
        public DeviceOperation deviceOperation = new DeviceOperation();
        /// <summary>
        /// Inside ListenerFrameComponent these type names resolve to the nested forwarder classes
        /// below, not to the scene component classes of the same name, so these fields hold
        /// forwarders and not scene components.
        /// </summary>
        public NormalRunDeviceSceneComponent normalRunDeviceSceneComponent = new NormalRunDeviceSceneComponent();
        public EnvMoveSceneComponent envMoveSceneComponent = new EnvMoveSceneComponent();
        public ScanQRCodeSceneComponent scanQRCodeSceneComponent = new ScanQRCodeSceneComponent();
        public TypicalAccidentOperationSceneComponent typicalAccidentOperationSceneComponent = new TypicalAccidentOperationSceneComponent();
        public AddEventSceneComponent addEventSceneComponent = new AddEventSceneComponent();
        public ButtonAudioSceneComponent buttonAudioSceneComponent = new ButtonAudioSceneComponent();

        public class ModelSelect
        {
            public OperationModel GetOperationModel()
            {
                // With Type.EmptyTypes the key is ModelSelect.GetOperationModel(), which matches
                // only a parameterless listener, and ExecuteReturnEvent casts the boxed result of
                // the invoked method to OperationModel.
                return Instance.ExecuteReturnEvent<OperationModel>("ModelSelect", "GetOperationModel", Type.EmptyTypes);
            }
        }

        public class DeviceOperation
        {
            /// <summary>
            /// An exception thrown inside the target method reaches this caller as it is, because
            /// the registry invokes with BindingFlags.DoNotWrapExceptions.
            /// </summary>
            public void ShowFrame()
            {
                Instance.ExecuteEvent("DeviceOperation", "ShowFrame", Type.EmptyTypes);
            }

            public void SetFramePos(Vector3 pos, Vector3 rot)
            {
                // Both parameters are listed as typeof(Vector3) because the registry builds the
                // key from declared parameter types, giving
                // DeviceOperation.SetFramePos(UnityEngine.Vector3,UnityEngine.Vector3). The values
                // pos and rot go into the params array in that same order.
                Instance.ExecuteEvent("DeviceOperation", "SetFramePos", new Type[] { typeof(Vector3), typeof(Vector3) }, pos, rot);
            }

            public void SetDevicePos(Vector3 pos, Vector3 rot)
            {
                Instance.ExecuteEvent("DeviceOperation", "SetDevicePos", new Type[] { typeof(Vector3), typeof(Vector3) }, pos, rot);
            }

            public bool GetIsDeviceTransparent()
            {
                // The cast in ExecuteReturnEvent unboxes the returned bool. The return type is not
                // part of the key, so a listener declared with another return type fails that
                // cast.
                return Instance.ExecuteReturnEvent<bool>("DeviceOperation", "GetIsDeviceTransparent", Type.EmptyTypes);
            }
        }

        public class NormalRunDeviceSceneComponent
        {
            public void DeviceInit(List<string> frameEntityName, Vector3 framePos, Vector3 frameRot, List<string> deviceEntityName, Vector3 devicePos, Vector3 deviceRot, List<string> pipelineEntityName, List<string> pipelineEffectName, List<Animations> animation, List<Gate> gate)
            {
                // Ten arguments are forwarded in declaration order, and the List types add their
                // constructed full names to the key. The listener must therefore declare exactly
                // these ten types in exactly this order.
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "DeviceInit", new Type[] { typeof(List<string>), typeof(Vector3), typeof(Vector3), typeof(List<string>), typeof(Vector3), typeof(Vector3), typeof(List<string>), typeof(List<string>), typeof(List<Animations>), typeof(List<Gate>) }, frameEntityName, framePos, frameRot, deviceEntityName, devicePos, deviceRot, pipelineEntityName, pipelineEffectName, animation, gate);
            }

            public void DeviceDefault()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "DeviceDefault", Type.EmptyTypes);
            }

            public void ShowFrame()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "ShowFrame", Type.EmptyTypes);
            }

            public void HideFrame()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "HideFrame", Type.EmptyTypes);
            }

            public bool GetIsShowFrame()
            {
                return Instance.ExecuteReturnEvent<bool>("NormalRunDeviceSceneComponent", "GetIsShowFrame", Type.EmptyTypes);
            }

            public void InKindInit()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "InKindInit", Type.EmptyTypes);
            }

            public void SwitchTransparentMaterial()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "SwitchTransparentMaterial", Type.EmptyTypes);
            }

            public void SwitchHide()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "SwitchHide", Type.EmptyTypes);
            }

            public void SwitchDefaultMaterial()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "SwitchDefaultMaterial", Type.EmptyTypes);
            }

            public void SwitchShow()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "SwitchShow", Type.EmptyTypes);
            }

            public void ShowPipeline()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "ShowPipeline", Type.EmptyTypes);
            }

            public void ShowLogistics()
            {
                Instance.ExecuteEvent("NormalRunDeviceSceneComponent", "ShowLogistics", Type.EmptyTypes);
            }
        }

        public class EnvMoveSceneComponent
        {
            public void SetEnvMoveData()
            {
                Instance.ExecuteEvent("EnvMoveSceneComponent", "SetEnvMoveData", Type.EmptyTypes);
            }

            public void SaveEnvMoveData()
            {
                Instance.ExecuteEvent("EnvMoveSceneComponent", "SaveEnvMoveData", Type.EmptyTypes);
            }

            public void SetScanQrCodePos(Vector3 pos)
            {
                Instance.ExecuteEvent("EnvMoveSceneComponent", "SetScanQrCodePos", new Type[] { typeof(Vector3) }, pos);
            }
        }

        public class ScanQRCodeSceneComponent
        {
            public void StartQRTracking()
            {
                Instance.ExecuteEvent("ScanQRCodeSceneComponent", "StartQRTracking", Type.EmptyTypes);
            }

            public bool GetIsFirstScan()
            {
                return Instance.ExecuteReturnEvent<bool>("ScanQRCodeSceneComponent", "GetIsFirstScan", Type.EmptyTypes);
            }
        }

        public class TypicalAccidentOperationSceneComponent
        {
            public void Init(TypicalAccidentData typicalAccidentData)
            {
                // The key comes from this Type array and not from the runtime value, so a null or
                // a derived TypicalAccidentData still reaches the listener declared with a
                // TypicalAccidentData parameter.
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Init", new Type[] { typeof(TypicalAccidentData) }, typicalAccidentData);
            }

            public void ShowFrame()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "ShowFrame", Type.EmptyTypes);
            }

            public void HideFrame()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "HideFrame", Type.EmptyTypes);
            }

            /// <summary>
            /// This parameterless overload has the key
            /// TypicalAccidentOperationSceneComponent.InKindInit(), while the List&lt;string&gt;
            /// overload below has a key ending in its List type, so the two reach different
            /// listeners. NormalRunDeviceSceneComponent.InKindInit() is a third key, because the
            /// class name leads the key.
            /// </summary>
            public void InKindInit()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "InKindInit", Type.EmptyTypes);
            }

            public void InKindInit(List<string> operationEntity)
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "InKindInit", new Type[] { typeof(List<string>) }, operationEntity);
            }

            public void ShowAbnormalPhenomenon()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "ShowAbnormalPhenomenon", Type.EmptyTypes);
            }

            public void ShowFaultCauseAnalysis()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "ShowFaultCauseAnalysis", Type.EmptyTypes);
            }

            /// <summary>
            /// The four FaultHandlingMethods forwarders and the four Revert forwarders differ only
            /// in method name, so each needs its own parameterless listener method on the target.
            /// </summary>
            public void Accident1FaultHandlingMethods()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Accident1FaultHandlingMethods", Type.EmptyTypes);
            }

            public void Accident2FaultHandlingMethods()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Accident2FaultHandlingMethods", Type.EmptyTypes);
            }

            public void Accident3FaultHandlingMethods()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Accident3FaultHandlingMethods", Type.EmptyTypes);
            }

            public void Accident4FaultHandlingMethods()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Accident4FaultHandlingMethods", Type.EmptyTypes);
            }

            public void Accident1Revert()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Accident1Revert", Type.EmptyTypes);
            }

            public void Accident2Revert()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Accident2Revert", Type.EmptyTypes);
            }

            public void Accident3Revert()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Accident3Revert", Type.EmptyTypes);
            }

            public void Accident4Revert()
            {
                Instance.ExecuteEvent("TypicalAccidentOperationSceneComponent", "Accident4Revert", Type.EmptyTypes);
            }
        }

        public class AddEventSceneComponent
        {
            public void StartEvent()
            {
                Instance.ExecuteEvent("AddEventSceneComponent", "StartEvent", Type.EmptyTypes);
            }
        }

        public class ButtonAudioSceneComponent
        {
            /// <summary>
            /// These forward to the two private methods of the scene component. Their visibility
            /// does not matter, because registration also searches non-public methods.
            /// </summary>
            public void PlayButtonPressAudio()
            {
                Instance.ExecuteEvent("ButtonAudioSceneComponent", "PlayButtonPressAudio", Type.EmptyTypes);
            }

            public void PlayButtonUnpressAudio()
            {
                Instance.ExecuteEvent("ButtonAudioSceneComponent", "PlayButtonUnpressAudio", Type.EmptyTypes);
            }
        }
    }
}
