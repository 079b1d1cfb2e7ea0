/*
 * Lets the user adjust an environment object's position, rotation and scale with MRTK buttons, and
 * saves one setting per operation mode. StartComponent runs InitView to look up the labels,
 * buttons and the "Env" transform, then AddListener to register press and release handlers and a
 * repeating "设备移动" task that calls Move. A press applies one step at once and registers a task
 * that sets that button's hold flag. While a flag is set, Move adds or subtracts
 * envMoveData.factor on every tick. Stored values are scaled by 10000 and divided back in
 * ChangeEnvPos and UpdateUI. SetEnvMoveData loads the setting for the current mode, and
 * EndComponent saves it through SaveEnvMoveData.
 */
using UnityEngine;
using VallezaFramework;
using TMPro;
using System;
using Microsoft.MixedReality.Toolkit.UI;

public class EnvMoveSceneComponent : SceneComponent
{
    /// <summary>
    /// Transform of the "Env" entity, assigned at the end of InitView. ChangeEnvPos writes its
    /// world position, its Euler angles and its local scale, so InitView must run before any call
    /// that reaches ChangeEnvPos.
    /// </summary>
    private Transform env;
    /// <summary>
    /// Offset stored by SetScanQrCodePos. It stays the zero vector until that event fires.
    /// ChangeEnvPos adds it to the position only in InKind mode and only when isOffset is true.
    /// </summary>
    private Vector3 scanQrCodePos;
    //设置环境位置
    public EnvMoveData envMoveData = new EnvMoveData();
    /// <summary>
    /// 离线/练兵环境位置/旋转/缩放设置缓存
    /// </summary>
    EnvMoveData offlineEnvMoveData = new EnvMoveData();
    /// <summary>
    /// 实操环境位置/旋转/缩放设置缓存
    /// </summary>
    EnvMoveData inKindEnvMoveData = new EnvMoveData();

    #region 环境移动界面
    /// <summary>
    /// Hold flags for the position buttons. A flag is set by the task its Pressed handler registers
    /// and cleared by its Released handler, and Move reads all of them on every tick. If Add and
    /// Sub on the same axis are both held, both steps apply and that axis does not change.
    /// </summary>
    private bool moveXAddPressed = false;
    private bool moveYAddPressed = false;
    private bool moveZAddPressed = false;
    private bool moveXSubPressed = false;
    private bool moveYSubPressed = false;
    private bool moveZSubPressed = false;

    /// <summary>
    /// Labels showing posx, posy and posz divided by 10000. UpdateUI rewrites them after every
    /// step.
    /// </summary>
    private TextMeshProUGUI moveXValue;
    private TextMeshProUGUI moveYValue;
    private TextMeshProUGUI moveZValue;
    /// <summary>
    /// Each button is fetched twice under one entity name, once as an Interactable and once as a
    /// PressableButtonHoloLens2. The pair is passed together to MRTKButtonListener, so both members
    /// of a pair must come from the same object.
    /// </summary>
    public Interactable moveXValueAddInteractable;
    public PressableButtonHoloLens2 moveXValueAddPressableButtonHoloLens2;
    public Interactable moveYValueAddInteractable;
    public PressableButtonHoloLens2 moveYValueAddPressableButtonHoloLens2;
    public Interactable moveZValueAddInteractable;
    public PressableButtonHoloLens2 moveZValueAddPressableButtonHoloLens2;
    public Interactable moveXValueSubInteractable;
    public PressableButtonHoloLens2 moveXValueSubPressableButtonHoloLens2;
    public Interactable moveYValueSubInteractable;
    public PressableButtonHoloLens2 moveYValueSubPressableButtonHoloLens2;
    public Interactable moveZValueSubInteractable;
    public PressableButtonHoloLens2 moveZValueSubPressableButtonHoloLens2;

    /// <summary>
    /// Hold flags for rotation. They work like the position flags, and Move applies them in the
    /// same tick.
    /// </summary>
    private bool rotXAddPressed = false;
    private bool rotYAddPressed = false;
    private bool rotZAddPressed = false;
    private bool rotXSubPressed = false;
    private bool rotYSubPressed = false;
    private bool rotZSubPressed = false;

    /// <summary>
    /// Labels for rotx, roty and rotz divided by 10000, which are the Euler angles in degrees that
    /// ChangeEnvPos applies.
    /// </summary>
    private TextMeshProUGUI rotXValue;
    private TextMeshProUGUI rotYValue;
    private TextMeshProUGUI rotZValue;
    public Interactable rotXValueAddInteractable;
    public PressableButtonHoloLens2 rotXValueAddPressableButtonHoloLens2;
    public Interactable rotYValueAddInteractable;
    public PressableButtonHoloLens2 rotYValueAddPressableButtonHoloLens2;
    public Interactable rotZValueAddInteractable;
    public PressableButtonHoloLens2 rotZValueAddPressableButtonHoloLens2;
    public Interactable rotXValueSubInteractable;
    public PressableButtonHoloLens2 rotXValueSubPressableButtonHoloLens2;
    public Interactable rotYValueSubInteractable;
    public PressableButtonHoloLens2 rotYValueSubPressableButtonHoloLens2;
    public Interactable rotZValueSubInteractable;
    public PressableButtonHoloLens2 rotZValueSubPressableButtonHoloLens2;

    /// <summary>
    /// Hold flags for scale. Move applies them after position and rotation in each tick.
    /// </summary>
    private bool scaleXAddPressed = false;
    private bool scaleYAddPressed = false;
    private bool scaleZAddPressed = false;
    private bool scaleXSubPressed = false;
    private bool scaleYSubPressed = false;
    private bool scaleZSubPressed = false;

    /// <summary>
    /// Labels for scalex, scaley and scalez divided by 10000; 10000 shows as 1.
    /// </summary>
    private TextMeshProUGUI scaleXValue;
    private TextMeshProUGUI scaleYValue;
    private TextMeshProUGUI scaleZValue;

    public Interactable scaleXValueAddInteractable;
    public PressableButtonHoloLens2 scaleXValueAddPressableButtonHoloLens2;
    public Interactable scaleYValueAddInteractable;
    public PressableButtonHoloLens2 scaleYValueAddPressableButtonHoloLens2;
    public Interactable scaleZValueAddInteractable;
    public PressableButtonHoloLens2 scaleZValueAddPressableButtonHoloLens2;

    public Interactable scaleXValueSubInteractable;
    public PressableButtonHoloLens2 scaleXValueSubPressableButtonHoloLens2;
    public Interactable scaleYValueSubInteractable;
    public PressableButtonHoloLens2 scaleYValueSubPressableButtonHoloLens2;
    public Interactable scaleZValueSubInteractable;
    public PressableButtonHoloLens2 scaleZValueSubPressableButtonHoloLens2;

    /// <summary>
    /// Fills every label, button and the env field by entity name. AddListener passes these button
    /// fields to MRTKButtonListener, and UpdateUI and ChangeEnvPos dereference the labels and env,
    /// so this method must run first. StartComponent calls it before AddListener for that reason.
    /// </summary>
    [AddListenerEvent]
    private void InitView()
    {
        //移动
        moveXValue = GetEntity<TextMeshProUGUI>("MoveXValue");
        moveYValue = GetEntity<TextMeshProUGUI>("MoveYValue");
        moveZValue = GetEntity<TextMeshProUGUI>("MoveZValue");

        moveXValueAddInteractable = GetEntity<Interactable>("MoveXValueAdd");
        moveXValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveXValueAdd");
        moveYValueAddInteractable = GetEntity<Interactable>("MoveYValueAdd");
        moveYValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveYValueAdd");
        moveZValueAddInteractable = GetEntity<Interactable>("MoveZValueAdd");
        moveZValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveZValueAdd");

        moveXValueSubInteractable = GetEntity<Interactable>("MoveXValueSub");
        moveXValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveXValueSub");
        moveYValueSubInteractable = GetEntity<Interactable>("MoveYValueSub");
        moveYValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveYValueSub");
        moveZValueSubInteractable = GetEntity<Interactable>("MoveZValueSub");
        moveZValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("MoveZValueSub");

        //旋转
        rotXValue = GetEntity<TextMeshProUGUI>("RotXValue");
        rotYValue = GetEntity<TextMeshProUGUI>("RotYValue");
        rotZValue = GetEntity<TextMeshProUGUI>("RotZValue");

        rotXValueAddInteractable = GetEntity<Interactable>("RotXValueAdd");
        rotXValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotXValueAdd");
        rotYValueAddInteractable = GetEntity<Interactable>("RotYValueAdd");
        rotYValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotYValueAdd");
        rotZValueAddInteractable = GetEntity<Interactable>("RotZValueAdd");
        rotZValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotZValueAdd");

        rotXValueSubInteractable = GetEntity<Interactable>("RotXValueSub");
        rotXValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotXValueSub");
        rotYValueSubInteractable = GetEntity<Interactable>("RotYValueSub");
        rotYValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotYValueSub");
        rotZValueSubInteractable = GetEntity<Interactable>("RotZValueSub");
        rotZValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("RotZValueSub");

        //缩放
        scaleXValue = GetEntity<TextMeshProUGUI>("ScaleXValue");
        scaleYValue = GetEntity<TextMeshProUGUI>("ScaleYValue");
        scaleZValue = GetEntity<TextMeshProUGUI>("ScaleZValue");

        scaleXValueAddInteractable = GetEntity<Interactable>("ScaleXValueAdd");
        scaleXValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleXValueAdd");
        scaleYValueAddInteractable = GetEntity<Interactable>("ScaleYValueAdd");
        scaleYValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleYValueAdd");
        scaleZValueAddInteractable = GetEntity<Interactable>("ScaleZValueAdd");
        scaleZValueAddPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleZValueAdd");

        scaleXValueSubInteractable = GetEntity<Interactable>("ScaleXValueSub");
        scaleXValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleXValueSub");
        scaleYValueSubInteractable = GetEntity<Interactable>("ScaleYValueSub");
        scaleYValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleYValueSub");
        scaleZValueSubInteractable = GetEntity<Interactable>("ScaleZValueSub");
        scaleZValueSubPressableButtonHoloLens2 = GetEntity<PressableButtonHoloLens2>("ScaleZValueSub");

        // Env is looked up as an EntityItem and only its transform is kept. Move separately checks
        // GetEntityState("Env") before it changes anything.
        env = GetEntity<EntityItem>("Env").transform;
    }


    /// <summary>
    /// 获取环境位置/旋转/缩放设置
    /// </summary>
    [AddListenerEvent]
    private void SetEnvMoveData()
    {
        // The mode is read on every call, so the file loaded depends on the mode at that moment.
        // Offline and InKind each load their own JSON file. If the file is missing, they start
        // from a default with each scale value at 10000 (unit scale after division) and every
        // other field at its default. In None mode nothing is loaded or applied, and envMoveData
        // keeps its previous contents.
        OperationModel operationModel = ListenerFrameComponent.Instance.modelSelect.GetOperationModel();
        switch (operationModel)
        {
            case OperationModel.Offline:
                // The existence check joins the storage path and the file name with "/", while the
                // loader gets the directory and the file name as separate arguments.
                if (System.IO.File.Exists(RuntimeGlobal.GetDeviceStoragePath(false) + "/OfflineEnvMoveData.json"))
                {
                    // Deserialising replaces envMoveData as a whole, so any unsaved in-memory
                    // adjustments for the previous mode are dropped.
                    envMoveData = JsonMapper.ToObject<EnvMoveData>(FileOperationComponent.GetTextToLoad(RuntimeGlobal.GetDeviceStoragePath(false), "OfflineEnvMoveData.json"));
                }
                else
                {
                    //新建存档
                    envMoveData = new EnvMoveData()
                    {
                        scalex = 10000,
                        scaley = 10000,
                        scalez = 10000
                    };
                }

                // Labels are refreshed before the transform is applied; both read the freshly
                // loaded envMoveData. Offline passes false, so scanQrCodePos is never added in
                // this branch.
                UpdateUI();
                ChangeEnvPos(false);
                break;
            case OperationModel.InKind:
                if (System.IO.File.Exists(RuntimeGlobal.GetDeviceStoragePath(false) + "/InKindEnvMoveData.json"))
                {
                    envMoveData = JsonMapper.ToObject<EnvMoveData>(FileOperationComponent.GetTextToLoad(RuntimeGlobal.GetDeviceStoragePath(false), "InKindEnvMoveData.json"));
                }
                else
                {
                    //新建存档
                    envMoveData = new EnvMoveData()
                    {
                        scalex = 10000,
                        scaley = 10000,
                        scalez = 10000
                    };
                }
                // InKind calls ChangeEnvPos with its default true, so the last scanned offset is
                // added to the loaded position. If no scan has happened yet, that offset is still
                // zero.
                UpdateUI();
                ChangeEnvPos();
                break;
            // No operation mode: the environment data is neither loaded nor applied.
            case OperationModel.None:
                break;
            default:
                // Any enum value not listed above is rejected with an exception.
                throw new ArgumentOutOfRangeException();
        }
    }

    /// <summary>
    /// 保存环境位置/旋转/缩放设置
    /// </summary>
    [AddListenerEvent]
    private void SaveEnvMoveData()
    {
        // The target file is chosen by the mode at save time, not by the mode that loaded the
        // data. In None mode nothing is written.
        OperationModel operationModel = ListenerFrameComponent.Instance.modelSelect.GetOperationModel();
        switch (operationModel)
        {
            case OperationModel.Offline:
                // Serialises the whole envMoveData to JSON, so the file holds exactly what
                // SetEnvMoveData will read back next time.
                FileOperationComponent.SaveTextToLoad(RuntimeGlobal.GetDeviceStoragePath(false),
                    "OfflineEnvMoveData.json", JsonMapper.ToJson(envMoveData));
                break;
            case OperationModel.InKind:
                FileOperationComponent.SaveTextToLoad(RuntimeGlobal.GetDeviceStoragePath(false),
                    "InKindEnvMoveData.json", JsonMapper.ToJson(envMoveData));
                break;
            case OperationModel.None:
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
    }


    /// <summary>
    /// InitView must precede AddListener because the listeners are built from the fields InitView
    /// fills. The "EnvMove" panel starts hidden with its local scale reset to one. Saved
    /// environment data is not loaded here; that happens only when the SetEnvMoveData event fires.
    /// </summary>
    public override void StartComponent()
    {
        InitView();
        AddListener();
        DisplayEntity(false, "EnvMove");
        GetEntity<Transform>("EnvMove").localScale = Vector3.one;
    }

    /// <summary>
    /// Stores the new offset and reapplies the transform at once with isOffset true. In Offline
    /// mode ChangeEnvPos ignores the offset, so only InKind mode moves.
    /// </summary>
    [AddListenerEvent]
    private void SetScanQrCodePos(Vector3 pos)
    {
        scanQrCodePos = pos;
        ChangeEnvPos(true);
    }

    /// <summary>
    /// Registers the Pressed and Released handlers for all eighteen buttons: position, rotation and
    /// scale, on three axes each, with Add and Sub. The two null arguments leave the other
    /// callbacks empty. The order of registration has no effect, because each button has its own
    /// handler pair.
    /// </summary>
    [AddListenerEvent]
    private void AddListener()
    {
        //环境移动
        MRTKButtonListener.AddListener(moveXValueAddInteractable, moveXValueAddPressableButtonHoloLens2
            , null, null, MoveXAddPressed, MoveXAddReleased);
        MRTKButtonListener.AddListener(moveYValueAddInteractable, moveYValueAddPressableButtonHoloLens2
            , null, null, MoveYAddPressed, MoveYAddReleased);
        MRTKButtonListener.AddListener(moveZValueAddInteractable, moveZValueAddPressableButtonHoloLens2
            , null, null, MoveZAddPressed, MoveZAddReleased);

        MRTKButtonListener.AddListener(moveXValueSubInteractable, moveXValueSubPressableButtonHoloLens2
            , null, null, MoveXSubPressed, MoveXSubReleased);
        MRTKButtonListener.AddListener(moveYValueSubInteractable, moveYValueSubPressableButtonHoloLens2
            , null, null, MoveYSubPressed, MoveYSubReleased);
        MRTKButtonListener.AddListener(moveZValueSubInteractable, moveZValueSubPressableButtonHoloLens2
            , null, null, MoveZSubPressed, MoveZSubReleased);


        //旋转缩放
        MRTKButtonListener.AddListener(rotXValueAddInteractable, rotXValueAddPressableButtonHoloLens2
            , null, null, RotXAddPressed, RotXAddReleased);
        MRTKButtonListener.AddListener(rotYValueAddInteractable, rotYValueAddPressableButtonHoloLens2
            , null, null, RotYAddPressed, RotYAddReleased);
        MRTKButtonListener.AddListener(rotZValueAddInteractable, rotZValueAddPressableButtonHoloLens2
            , null, null, RotZAddPressed, RotZAddReleased);

        MRTKButtonListener.AddListener(rotXValueSubInteractable, rotXValueSubPressableButtonHoloLens2
            , null, null, RotXSubPressed, RotXSubReleased);
        MRTKButtonListener.AddListener(rotYValueSubInteractable, rotYValueSubPressableButtonHoloLens2
            , null, null, RotYSubPressed, RotYSubReleased);
        MRTKButtonListener.AddListener(rotZValueSubInteractable, rotZValueSubPressableButtonHoloLens2
            , null, null, RotZSubPressed, RotZSubReleased);


        MRTKButtonListener.AddListener(scaleXValueAddInteractable, scaleXValueAddPressableButtonHoloLens2
            , null, null, ScaleXAddPressed, ScaleXAddReleased);
        MRTKButtonListener.AddListener(scaleYValueAddInteractable, scaleYValueAddPressableButtonHoloLens2
            , null, null, ScaleYAddPressed, ScaleYAddReleased);
        MRTKButtonListener.AddListener(scaleZValueAddInteractable, scaleZValueAddPressableButtonHoloLens2
            , null, null, ScaleZAddPressed, ScaleZAddReleased);

        MRTKButtonListener.AddListener(scaleXValueSubInteractable, scaleXValueSubPressableButtonHoloLens2
            , null, null, ScaleXSubPressed, ScaleXSubReleased);
        MRTKButtonListener.AddListener(scaleYValueSubInteractable, scaleYValueSubPressableButtonHoloLens2
            , null, null, ScaleYSubPressed, ScaleYSubReleased);
        MRTKButtonListener.AddListener(scaleZValueSubInteractable, scaleZValueSubPressableButtonHoloLens2
            , null, null, ScaleZSubPressed, ScaleZSubReleased);


        // Drives Move with the 0.04 interval. The step per tick is envMoveData.factor, so a held
        // button changes its value by factor/10000 on each tick. For example, if the interval is
        // in seconds and factor is 100, one second of holding is 25 ticks, which is 2500 stored or
        // 0.25 applied.
        UniTaskFrameComponent.Instance.AddTask("设备移动", 0.04f, 0, null, null, Move);
    }

    /// <summary>
    /// Mirrors AddListener exactly: the same handler pairs are removed, then the repeat task is
    /// removed by its name, which must match the name used in AddListener. Per-button hold tasks
    /// are not removed here; only each Released handler removes its own task.
    /// </summary>
    [AddListenerEvent]
    private void RemoveListener()
    {
        //环境移动
        MRTKButtonListener.RemoveListener(moveXValueAddInteractable, moveXValueAddPressableButtonHoloLens2
            , null, null, MoveXAddPressed, MoveXAddReleased);
        MRTKButtonListener.RemoveListener(moveYValueAddInteractable, moveYValueAddPressableButtonHoloLens2
            , null, null, MoveYAddPressed, MoveYAddReleased);
        MRTKButtonListener.RemoveListener(moveZValueAddInteractable, moveZValueAddPressableButtonHoloLens2
            , null, null, MoveZAddPressed, MoveZAddReleased);

        MRTKButtonListener.RemoveListener(moveXValueSubInteractable, moveXValueSubPressableButtonHoloLens2
            , null, null, MoveXSubPressed, MoveXSubReleased);
        MRTKButtonListener.RemoveListener(moveYValueSubInteractable, moveYValueSubPressableButtonHoloLens2
            , null, null, MoveYSubPressed, MoveYSubReleased);
        MRTKButtonListener.RemoveListener(moveZValueSubInteractable, moveZValueSubPressableButtonHoloLens2
            , null, null, MoveZSubPressed, MoveZSubReleased);


        //旋转缩放
        MRTKButtonListener.RemoveListener(rotXValueAddInteractable, rotXValueAddPressableButtonHoloLens2
            , null, null, RotXAddPressed, RotXAddReleased);
        MRTKButtonListener.RemoveListener(rotYValueAddInteractable, rotYValueAddPressableButtonHoloLens2
            , null, null, RotYAddPressed, RotYAddReleased);
        MRTKButtonListener.RemoveListener(rotZValueAddInteractable, rotZValueAddPressableButtonHoloLens2
            , null, null, RotZAddPressed, RotZAddReleased);

        MRTKButtonListener.RemoveListener(rotXValueSubInteractable, rotXValueSubPressableButtonHoloLens2
            , null, null, RotXSubPressed, RotXSubReleased);
        MRTKButtonListener.RemoveListener(rotYValueSubInteractable, rotYValueSubPressableButtonHoloLens2
            , null, null, RotYSubPressed, RotYSubReleased);
        MRTKButtonListener.RemoveListener(rotZValueSubInteractable, rotZValueSubPressableButtonHoloLens2
            , null, null, RotZSubPressed, RotZSubReleased);


        MRTKButtonListener.RemoveListener(scaleXValueAddInteractable, scaleXValueAddPressableButtonHoloLens2
            , null, null, ScaleXAddPressed, ScaleXAddReleased);
        MRTKButtonListener.RemoveListener(scaleYValueAddInteractable, scaleYValueAddPressableButtonHoloLens2
            , null, null, ScaleYAddPressed, ScaleYAddReleased);
        MRTKButtonListener.RemoveListener(scaleZValueAddInteractable, scaleZValueAddPressableButtonHoloLens2
            , null, null, ScaleZAddPressed, ScaleZAddReleased);

        MRTKButtonListener.RemoveListener(scaleXValueSubInteractable, scaleXValueSubPressableButtonHoloLens2
            , null, null, ScaleXSubPressed, ScaleXSubReleased);
        MRTKButtonListener.RemoveListener(scaleYValueSubInteractable, scaleYValueSubPressableButtonHoloLens2
            , null, null, ScaleYSubPressed, ScaleYSubReleased);
        MRTKButtonListener.RemoveListener(scaleZValueSubInteractable, scaleZValueSubPressableButtonHoloLens2
            , null, null, ScaleZSubPressed, ScaleZSubReleased);
        UniTaskFrameComponent.Instance.RemoveTask("设备移动");
    }

    /// <summary>
    /// 环境缩放
    /// </summary>
    #region ScaleX
    private void ScaleXAddPressed()
    {
        // One immediate step on press, so a tap changes the value even if the hold task never
        // runs. Example: scalex 10000 plus factor 100 gives 10100, which ChangeEnvPos applies as
        // local scale x 1.01.
        envMoveData.scalex += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        // The task name must equal the one ScaleXAddReleased removes. Once this task sets the
        // flag, Move keeps stepping scalex every tick until the release clears it. A release
        // before the task runs leaves only the single step above.
        UniTaskFrameComponent.Instance.AddTask("ScaleXAdd", 0.5f, 0, null, null, () => { scaleXAddPressed = true; });
    }

    /// <summary>
    /// Removes the pending or running hold task first and then clears the flag, so Move stops
    /// stepping this axis from its next tick.
    /// </summary>
    private void ScaleXAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleXAdd");
        scaleXAddPressed = false;
    }

    /// <summary>
    /// Same press pattern as ScaleXAddPressed, but for the y axis.
    /// </summary>
    private void ScaleYAddPressed()
    {
        envMoveData.scaley += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleYAdd", 0.5f, 0, null, null, () => { scaleYAddPressed = true; });
    }
    private void ScaleYAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleYAdd");
        scaleYAddPressed = false;
    }

    /// <summary>
    /// Same press pattern, but for the z axis.
    /// </summary>
    private void ScaleZAddPressed()
    {
        envMoveData.scalez += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleZAdd", 0.5f, 0, null, null, () => { scaleZAddPressed = true; });
    }
    private void ScaleZAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleZAdd");
        scaleZAddPressed = false;
    }

    /// <summary>
    /// Subtraction has no lower bound. Scale can reach zero or go negative, which ChangeEnvPos
    /// applies as a flattened or mirrored local scale. Example: 10000 minus 100 gives 0.99.
    /// </summary>
    private void ScaleXSubPressed()
    {
        envMoveData.scalex -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleXSub", 0.5f, 0, null, null, () => { scaleXSubPressed = true; });
    }
    private void ScaleXSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleXSub");
        scaleXSubPressed = false;
    }

    /// <summary>
    /// Same press pattern as ScaleXSubPressed, but for the y axis.
    /// </summary>
    private void ScaleYSubPressed()
    {
        envMoveData.scaley -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleYSub", 0.5f, 0, null, null, () => { scaleYSubPressed = true; });
    }

    private void ScaleYSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleYSub");
        scaleYSubPressed = false;
    }

    /// <summary>
    /// Same press pattern, but for the z axis.
    /// </summary>
    private void ScaleZSubPressed()
    {
        envMoveData.scalez -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("ScaleZSub", 0.5f, 0, null, null, () => { scaleZSubPressed = true; });
    }

    private void ScaleZSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("ScaleZSub");
        scaleZSubPressed = false;
    }
    #endregion

    /// <summary>
    /// 环境旋转
    /// </summary>
    #region RotX
    private void RotXAddPressed()
    {
        // Rotation is stored in ten-thousandths of a degree. Example: factor 10000 turns the
        // environment by 1 degree per step. ChangeEnvPos sets world Euler angles, so the value is
        // not clamped or wrapped here.
        envMoveData.rotx += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        // The task name "RotXAdd" pairs with RotXAddReleased. The flag it sets makes Move keep
        // adding to rotx.
        UniTaskFrameComponent.Instance.AddTask("RotXAdd", 0.5f, 0, null, null, () => { rotXAddPressed = true; });
    }

    /// <summary>
    /// Removes the hold task before clearing the flag, matching the scale release handlers.
    /// </summary>
    private void RotXAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotXAdd");
        rotXAddPressed = false;
    }

    private void RotYAddPressed()
    {
        envMoveData.roty += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotYAdd", 0.5f, 0, null, null, () => { rotYAddPressed = true; });
    }
    private void RotYAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotYAdd");
        rotYAddPressed = false;
    }

    private void RotZAddPressed()
    {
        envMoveData.rotz += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotZAdd", 0.5f, 0, null, null, () => { rotZAddPressed = true; });
    }
    private void RotZAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotZAdd");
        rotZAddPressed = false;
    }

    /// <summary>
    /// Decreases rotx with no bound. Negative angles are passed straight to eulerAngles.
    /// </summary>
    private void RotXSubPressed()
    {
        envMoveData.rotx -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotXSub", 0.5f, 0, null, null, () => { rotXSubPressed = true; });
    }
    private void RotXSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotXSub");
        rotXSubPressed = false;
    }

    private void RotYSubPressed()
    {
        envMoveData.roty -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotYSub", 0.5f, 0, null, null, () => { rotYSubPressed = true; });
    }
    private void RotYSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotYSub");
        rotYSubPressed = false;
    }

    private void RotZSubPressed()
    {
        envMoveData.rotz -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("RotZSub", 0.5f, 0, null, null, () => { rotZSubPressed = true; });
    }

    private void RotZSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("RotZSub");
        rotZSubPressed = false;
    }
    #endregion

    /// <summary>
    /// 环境移动
    /// </summary>
    #region MoveX
    private void MoveXAddPressed()
    {
        // Position is stored in ten-thousandths of a world unit. Example: posx 15000 plus factor
        // 100 gives 15100, applied as x = 1.51, plus the scan offset in InKind mode.
        envMoveData.posx += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        // The task name "MoveXAdd" pairs with MoveXAddReleased; the flag it sets is read by Move.
        UniTaskFrameComponent.Instance.AddTask("MoveXAdd", 0.5f, 0, null, null, () => { moveXAddPressed = true; });
    }
    /// <summary>
    /// Clears the hold for this axis; the single step applied on press is kept.
    /// </summary>
    private void MoveXAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveXAdd");
        moveXAddPressed = false;
    }

    private void MoveYAddPressed()
    {
        envMoveData.posy += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveYAdd", 0.5f, 0, null, null, () => { moveYAddPressed = true; });
    }
    private void MoveYAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveYAdd");
        moveYAddPressed = false;
    }

    private void MoveZAddPressed()
    {
        envMoveData.posz += envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveZAdd", 0.5f, 0, null, null, () => { moveZAddPressed = true; });
    }

    private void MoveZAddReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveZAdd");
        moveZAddPressed = false;
    }
    /// <summary>
    /// Subtracts one step from posx with no bound; the applied x can become negative.
    /// </summary>
    private void MoveXSubPressed()
    {
        envMoveData.posx -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveXSub", 0.5f, 0, null, null, () => { moveXSubPressed = true; });
    }

    private void MoveXSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveXSub");
        moveXSubPressed = false;
    }

    private void MoveYSubPressed()
    {
        envMoveData.posy -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveYSub", 0.5f, 0, null, null, () => { moveYSubPressed = true; });
    }
    private void MoveYSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveYSub");
        moveYSubPressed = false;
    }

    private void MoveZSubPressed()
    {
        envMoveData.posz -= envMoveData.factor;
        ChangeEnvPos();
        UpdateUI();
        UniTaskFrameComponent.Instance.AddTask("MoveZSub", 0.5f, 0, null, null, () => { moveZSubPressed = true; });
    }
    private void MoveZSubReleased()
    {
        UniTaskFrameComponent.Instance.RemoveTask("MoveZSub");
        moveZSubPressed = false;
    }
    /// <summary>
    /// Runs on each tick of the "设备移动" task. It applies every set hold flag, then reapplies the
    /// transform and refreshes all labels, even on ticks where no flag is set.
    /// </summary>
    private void Move()
    {
        // While the Env entity is inactive, the tick changes nothing, but the flags stay as they
        // are. Stepping resumes as soon as Env is active again and a button is still held.
        if (GetEntityState("Env") == false)
            return;
        if (moveXAddPressed)
        {
            envMoveData.posx += envMoveData.factor;
        }

        if (moveYAddPressed)
        {
            envMoveData.posy += envMoveData.factor;
        }

        if (moveZAddPressed)
        {
            envMoveData.posz += envMoveData.factor;
        }

        if (moveXSubPressed)
        {
            envMoveData.posx -= envMoveData.factor;
        }

        if (moveYSubPressed)
        {
            envMoveData.posy -= envMoveData.factor;
        }

        if (moveZSubPressed)
        {
            envMoveData.posz -= envMoveData.factor;
        }

        // Rotation steps use the same factor as position and scale. One factor value therefore
        // sets the step size for all three kinds of change.
        if (rotXAddPressed)
        {
            envMoveData.rotx += envMoveData.factor;
        }

        if (rotYAddPressed)
        {
            envMoveData.roty += envMoveData.factor;
        }
        if (rotZAddPressed)
        {
            envMoveData.rotz += envMoveData.factor;
        }

        if (rotXSubPressed)
        {
            envMoveData.rotx -= envMoveData.factor;
        }

        if (rotYSubPressed)
        {
            envMoveData.roty -= envMoveData.factor;
        }
        if (rotZSubPressed)
        {
            envMoveData.rotz -= envMoveData.factor;
        }


        // Scale steps also have no lower bound here, just as in the Sub press handlers.
        if (scaleXAddPressed)
        {
            envMoveData.scalex += envMoveData.factor;
        }

        if (scaleYAddPressed)
        {
            envMoveData.scaley += envMoveData.factor;
        }

        if (scaleZAddPressed)
        {
            envMoveData.scalez += envMoveData.factor;
        }

        if (scaleXSubPressed)
        {
            envMoveData.scalex -= envMoveData.factor;
        }
        if (scaleYSubPressed)
        {
            envMoveData.scaley -= envMoveData.factor;
        }
        if (scaleZSubPressed)
        {
            envMoveData.scalez -= envMoveData.factor;
        }

        // Called with the default isOffset true, so in InKind mode every tick keeps the scanned
        // offset included, consistent with SetEnvMoveData's InKind branch.
        ChangeEnvPos();
        UpdateUI();
    }
    #endregion
    /// <summary>
    /// Saves the current data to the file for the active mode when the component ends. The
    /// listeners and the repeat task are not removed here.
    /// </summary>
    public override void EndComponent()
    {
        SaveEnvMoveData();
    }

    #region 静态方法

    /// <summary>
    /// Exposes the current envMoveData as a listener event, so other components can read the same
    /// data that Move changes and SaveEnvMoveData writes.
    /// </summary>
    [AddListenerEvent]
    private EnvMoveData GetEnvMoveData()
    {
        return envMoveData;
    }

    #endregion

    /// <summary>
    /// Turns the scaled stored values into transform values by dividing by 10000f. The mode is
    /// checked on each call, and the offset is added after the division. Example: posx 15000 with
    /// scanQrCodePos.x 0.2 gives x = 1.7 in InKind mode and 1.5 otherwise.
    /// </summary>
    void ChangeEnvPos(bool isOffset = true)
    {
        // Both conditions must hold. Offline, None, or an isOffset of false all place the
        // environment at the raw stored position.
        if (isOffset && ListenerFrameComponent.Instance.modelSelect.GetOperationModel() == OperationModel.InKind)
        {
            env.position = new Vector3(envMoveData.posx / 10000f,
                envMoveData.posy / 10000f, envMoveData.posz / 10000f)
                + scanQrCodePos;
        }
        else
        {
            env.position = new Vector3(envMoveData.posx / 10000f,
                envMoveData.posy / 10000f, envMoveData.posz / 10000f);
        }

        // Sets world-space Euler angles and world position, not local ones, so the result does not
        // depend on Env's parent transform. Scale, by contrast, is local.
        env.eulerAngles = new Vector3(envMoveData.rotx / 10000f,
            envMoveData.roty / 10000f, envMoveData.rotz / 10000f);
        env.localScale = new Vector3(envMoveData.scalex / 10000f,
            envMoveData.scaley / 10000f, envMoveData.scalez / 10000f);
    }

    /// <summary>
    /// Shows the same divided values that ChangeEnvPos applies, using default float formatting.
    /// Example: rotx 450000 shows as 45, and scalex 10100 shows as 1.01.
    /// </summary>
    private void UpdateUI()
    {
        moveXValue.text = (envMoveData.posx / 10000f).ToString();
        moveYValue.text = (envMoveData.posy / 10000f).ToString();
        moveZValue.text = (envMoveData.posz / 10000f).ToString();
        rotXValue.text = (envMoveData.rotx / 10000f).ToString();
        rotYValue.text = (envMoveData.roty / 10000f).ToString();
        rotZValue.text = (envMoveData.rotz / 10000f).ToString();
        scaleXValue.text = (envMoveData.scalex / 10000f).ToString();
        scaleYValue.text = (envMoveData.scaley / 10000f).ToString();
        scaleZValue.text = (envMoveData.scalez / 10000f).ToString();
    }
    #endregion
}
