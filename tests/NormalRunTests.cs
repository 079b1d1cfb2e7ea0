/*
 * Drives the Player scene through a hand that pokes, waits and scans QR codes, then checks the
 * NormalRun screens by reading active flags, local Euler angles and renderer material names. Every
 * test starts a fresh scene with TestScene.Start. Most tests then pick a mode (Offline, or InKind
 * with a QR scan), open NormalRun from the main menu and choose one of its two operations before
 * using the DeviceOperation toggles, the timed turning of the qz objects or the Return button. The
 * helpers turn scene state into strings or floats, so assertions compare formatted vectors and
 * comma-joined material names. The last test calls OnSave and OnLoad directly against the per-test
 * storage folder.
 */
using System.IO;
using System.Linq;
using Player;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// NormalRun -> the atmospheric / vacuum operation with DeviceOperation, per mode, the return; save/load.
/// </summary>
public class NormalRunTests
{
    /// <summary>
    /// The Hide/Show buttons and their Select markers sit under one of these two panel paths. A
    /// poke on either panel's button is expected to update the markers on both panels.
    /// </summary>
    private const string Frame = "DeviceOperation/FramePanel/", Frame2 = "DeviceOperation/FramePanel2/";

    /// <summary>
    /// Shared preamble. For InKind, the QR scan of unit-1 with 1 2 3 comes right after the mode
    /// poke and before the main menu. Then NormalRun and the named operation are poked.
    /// </summary>
    private static Hand StartOperation(string mode, string operation)
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/" + mode);
        if (mode == "InKind")
        {
            hand.Do("qr unit-1 1 2 3");
        }
        hand.Do("poke MainMenu/NormalRun", "poke NormalRun/" + operation);
        return hand;
    }

    private static string Materials(string path)
    {
        // Renderer material names joined by comma and space. A two-material renderer reads like
        // "cyt_mat, cyt_metal", and a single material reads as just its name.
        return string.Join(", ", TestScene.Get<MeshRenderer>(path).materials.Select(m => m.name));
    }

    private static Vector3 Angles(string path)
    {
        return Hand.Find(path).transform.localEulerAngles;
    }

    /// <summary>
    /// Forward turn in degrees between two angle readings, wrapped into 0..360. For example, before
    /// 300 and after 40 gives (40 - 300 + 360) % 360 = 100. A small backward turn reads as nearly
    /// 360: before 50 and after 40 gives 350.
    /// </summary>
    private static float Turned(float before, float after)
    {
        return (after - before + 360f) % 360f;
    }

    private static bool On(string path)
    {
        // Reads activeSelf, not activeInHierarchy. It reports the object's own flag even while a
        // parent is inactive, which TestScene.Shown would not.
        return Hand.Find(path).activeSelf;
    }

    [Fact]
    public void AtmosphericOperationNarratesTurnsTheFlagsAndSetsTheGates()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline", "poke MainMenu/NormalRun");
        // The NormalRun list must be on screen before an operation is chosen.
        Assert.True(TestScene.Shown("UI/NormalRun"));

        // Do returns each command's output on its own line, so the narration is found as a "played
        // GameRoot: <clip>" substring.
        Assert.Contains("played GameRoot: AtmosphericDistillation", hand.Do("poke NormalRun/Operation1"));
        Assert.False(TestScene.Shown("UI/NormalRun"));
        Assert.True(TestScene.Shown("AtmosphericDistillationOperation"));
        Assert.True(TestScene.Shown("DeviceOperation"));
        // fm_1 and fm_2 are posed at once on entry. The two-decimal vector text makes these exact
        // pose comparisons.
        Assert.Equal("(0.00, 90.00, 0.00)", Angles("fm_1").ToString());
        Assert.Equal("(90.00, 0.00, 0.00)", Angles("fm_2").ToString());

        // These readings are taken before a one-second wait. In that second, qz_1 should turn
        // about 100 degrees around y and qz_2 about 75 around z, with a one-degree window either
        // side.
        Vector3 flag1 = Angles("qz_1"), flag2 = Angles("qz_2");
        hand.Do("wait 1");
        Assert.InRange(Turned(flag1.y, Angles("qz_1").y), 99f, 101f);
        Assert.InRange(Turned(flag2.z, Angles("qz_2").z), 74f, 76f);
        // All other axes of both objects must stay exactly zero, so each turns around a single
        // axis only.
        Assert.Equal(0f, Angles("qz_1").x + Angles("qz_1").z + Angles("qz_2").x + Angles("qz_2").y);
    }

    [Fact]
    public void DeviceOperationTogglesChangeTheUnitOffline()
    {
        Hand hand = StartOperation("Offline", "Operation1");

        // In the atmospheric operation, hiding hides kuangjia only and kuangjia_2 stays active.
        // The vacuum test expects both to hide.
        hand.Do("poke " + Frame + "HideFrame");
        Assert.False(On("kuangjia"));
        Assert.True(On("kuangjia_2"));
        Assert.True(On(Frame + "HideFrameSelect") && On(Frame2 + "HideFrameSelect2"));
        Assert.False(On(Frame + "ShowFrameSelect") || On(Frame2 + "ShowFrameSelect2"));
        // Showing through the second panel flips the markers on both panels back, so the two
        // panels share one frame state.
        hand.Do("poke " + Frame2 + "ShowFrame2");
        Assert.True(On("kuangjia"));
        Assert.True(On(Frame + "ShowFrameSelect") && On(Frame2 + "ShowFrameSelect2"));
        Assert.False(On(Frame + "HideFrameSelect") || On(Frame2 + "HideFrameSelect2"));

        // Transparency reaches cyt but not jyt. jyt is not among the saved deviceEntityName
        // entries cyt, jrl and lnq, and it keeps its own two materials.
        hand.Do("poke DeviceTransparentDevice");
        Assert.Equal("Transparent, Transparent", Materials("cyt"));
        Assert.Equal("jyt_mat, jyt_metal", Materials("jyt"));
        Assert.True(On("DeviceTransparentSelect") && !On("ShowDeviceSelect"));
        hand.Do("poke ShowDevice");
        Assert.Equal("cyt_mat, cyt_metal", Materials("cyt"));
        Assert.True(On("ShowDeviceSelect") && !On("DeviceTransparentSelect"));

        // The logistics view makes gd_1 transparent and turns on ld_1 and ld_2. ld_3 stays off;
        // that object is checked in the vacuum operation.
        hand.Do("poke ShowLogisticsDevice");
        Assert.Equal("Transparent", Materials("gd_1"));
        Assert.True(On("gd_1"));
        Assert.True(On("ld_1") && On("ld_2") && !On("ld_3"));
        Assert.True(On("ShowLogisticsSelect") && !On("ShowPipelineSelect"));
        // The pipeline view restores gd_mat and turns ld_1 and ld_2 off again.
        hand.Do("poke ShowPipeline");
        Assert.Equal("gd_mat", Materials("gd_1"));
        Assert.False(On("ld_1") || On("ld_2"));
        Assert.True(On("ShowPipelineSelect") && !On("ShowLogisticsSelect"));
    }

    [Fact]
    public void ReturnRestoresTheUnitAndResetsDeviceOperation()
    {
        Hand hand = StartOperation("Offline", "Operation1");
        // All three toggles are put in their non-default state first, so Return has something to
        // undo.
        hand.Do("poke " + Frame + "HideFrame", "poke DeviceTransparentDevice", "poke ShowLogisticsDevice");
        hand.Do("poke AtmosphericDistillationOperation/Return");

        Assert.True(TestScene.Shown("UI/NormalRun"));
        Assert.False(TestScene.Shown("AtmosphericDistillationOperation"));
        // Uses On, not Shown: DeviceOperation's own flag must be off, not merely hidden by a
        // parent.
        Assert.False(On("DeviceOperation"));
        Assert.True(On("kuangjia"));
        Assert.Equal("cyt_mat, cyt_metal", Materials("cyt"));
        Assert.Equal("gd_mat", Materials("gd_1"));
        Assert.False(On("ld_1") || On("ld_2"));

        // The fm and qz angles are compared only after a one-second wait. Each must then read
        // exactly zero on every axis.
        hand.Do("wait 1");
        Assert.Equal(Vector3.zero.ToString(), Angles("fm_1").ToString());
        Assert.Equal(Vector3.zero.ToString(), Angles("fm_2").ToString());
        Assert.Equal(Vector3.zero.ToString(), Angles("qz_1").ToString());
        Assert.Equal(Vector3.zero.ToString(), Angles("qz_2").ToString());

        // The markers on both panels and both device toggles must be back on their Show defaults.
        Assert.True(On(Frame + "ShowFrameSelect") && !On(Frame + "HideFrameSelect"));
        Assert.True(On(Frame2 + "ShowFrameSelect2") && !On(Frame2 + "HideFrameSelect2"));
        Assert.True(On("ShowDeviceSelect") && !On("DeviceTransparentSelect"));
        Assert.True(On("ShowPipelineSelect") && !On("ShowLogisticsSelect"));
    }

    [Fact]
    public void VacuumOperationRunsOnItsOwnDataAndReturnsToNormalRun()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline", "poke MainMenu/NormalRun");
        // Operation2 narrates a different clip from Operation1 and opens the vacuum view, with
        // fm_2 posed differently than in the atmospheric run.
        Assert.Contains("played GameRoot: VacuumDistillation", hand.Do("poke NormalRun/Operation2"));
        Assert.True(TestScene.Shown("VacuumDistillationOperation"));
        Assert.True(TestScene.Shown("DeviceOperation"));
        Assert.Equal("(0.00, 0.00, 90.00)", Angles("fm_2").ToString());
        Assert.Equal("(0.00, 90.00, 0.00)", Angles("fm_3").ToString());

        // qz_3 turns around x. Over 0.2 seconds it should advance about 30 degrees, give or take
        // one.
        float flag = Angles("qz_3").x;
        hand.Do("wait 0.2");
        Assert.InRange(Turned(flag, Angles("qz_3").x), 29f, 31f);

        // The same three toggles as the atmospheric run, with different targets: both kuangjia
        // objects hide, zkb rather than cyt turns transparent, and gd_3 with ld_3 take the place
        // of gd_1 with ld_1.
        hand.Do("poke " + Frame + "HideFrame", "poke DeviceTransparentDevice", "poke ShowLogisticsDevice");
        Assert.False(On("kuangjia") || On("kuangjia_2"));
        Assert.Equal("Transparent, Transparent", Materials("zkb"));
        Assert.Equal("cyt_mat, cyt_metal", Materials("cyt"));
        Assert.Equal("Transparent", Materials("gd_3"));
        Assert.True(On("ld_3") && !On("ld_1"));

        // Return must restore zkb, gd_3 and both kuangjia objects, turn ld_3 off and zero fm_3 and
        // qz_3 immediately, with no wait.
        hand.Do("poke VacuumDistillationOperation/Return");
        Assert.True(TestScene.Shown("UI/NormalRun"));
        Assert.False(TestScene.Shown("VacuumDistillationOperation") || On("DeviceOperation"));
        Assert.True(On("kuangjia") && On("kuangjia_2"));
        Assert.Equal("zkb_mat, zkb_metal", Materials("zkb"));
        Assert.Equal("gd_mat", Materials("gd_3"));
        Assert.False(On("ld_3"));
        Assert.Equal(Vector3.zero.ToString(), Angles("fm_3").ToString());
        Assert.Equal(Vector3.zero.ToString(), Angles("qz_3").ToString());
    }

    [Fact]
    public void InKindMovesTheDevicesUnderCloneAndHidesThem()
    {
        Hand hand = StartOperation("InKind", "Operation1");
        // In InKind the frame buttons carry different label text from Offline. The end of this
        // test checks that the Offline text comes back.
        Assert.Equal("显示装置", TestScene.Get<TextMeshProUGUI>(Frame2 + "ShowFrameLabel2").text);
        Assert.Equal("隐藏装置", TestScene.Get<TextMeshProUGUI>(Frame + "HideFrameLabel").text);
        // Entering the operation in InKind reparents cyt under an object named Clone.
        Assert.Equal("Clone", Hand.Find("cyt").transform.parent.name);

        // In InKind, hiding hides the unit parts JLSX_czdn, jlsx_jz and model, and also the
        // devices cyt, jrl and lnq.
        hand.Do("poke " + Frame + "HideFrame");
        Assert.False(On("JLSX_czdn") || On("jlsx_jz") || On("model"));
        Assert.False(On("cyt") || On("jrl") || On("lnq"));
        // With the unit hidden, the logistics view leaves gd_1 and gd_2 inactive and keeps gd_mat,
        // while ld_1 still turns on.
        hand.Do("poke ShowLogisticsDevice");
        Assert.False(On("gd_1") || On("gd_2"));
        Assert.Equal("gd_mat", Materials("gd_1"));
        Assert.True(On("ld_1"));

        // Return moves cyt back under model and reactivates model, cyt and gd_1.
        hand.Do("poke AtmosphericDistillationOperation/Return");
        Assert.Equal("model", Hand.Find("cyt").transform.parent.name);
        Assert.True(On("model") && On("cyt") && On("gd_1"));

        // After leaving to ModelSelect and entering Offline again, the labels must be the Offline
        // ones, so the InKind text does not persist.
        hand.Do("poke NormalRun/Return", "poke MainMenu/Exit", "poke ModelSelect/Offline", "poke MainMenu/NormalRun", "poke NormalRun/Operation1");
        Assert.Equal("显示框架", TestScene.Get<TextMeshProUGUI>(Frame2 + "ShowFrameLabel2").text);
        Assert.Equal("隐藏框架", TestScene.Get<TextMeshProUGUI>(Frame + "HideFrameLabel").text);
    }

    [Fact]
    public void OnSaveWritesTheDataAsJsonAndOnLoadReadsItBack()
    {
        // No operation is opened here; the view component is driven directly.
        TestScene.Start();
        var view = TestScene.Get<AtmosphericDistillationOperation>("AtmosphericDistillationOperation");
        // OnSave writes AtmosphericDistillationOperation.json into the random persistentDataPath
        // that TestScene.Start set.
        view.OnSave();
        string json = File.ReadAllText(TestScene.SavedFile("AtmosphericDistillationOperation.json"));
        Assert.Contains("\"audioName\":\"AtmosphericDistillation\"", json);
        // The JSON is matched as exact compact substrings, with no spaces after colons or commas.
        Assert.Contains("\"deviceEntityName\":[\"cyt\",\"jrl\",\"lnq\"]", json);

        // The data is swapped for an empty instance first, so the values asserted afterward can
        // only come from the file.
        view.normalRunDeviceData = new NormalRunDeviceData();
        view.OnLoad();
        Assert.Equal("AtmosphericDistillation", view.normalRunDeviceData.audioName);
        Assert.Equal(new[] { "cyt", "jrl", "lnq" }, view.normalRunDeviceData.deviceEntityName);
        // The second entries of animationList and gateList must survive the round trip: axis Z,
        // and rotation (90, 0, 0).
        Assert.Equal(Axi.Z, view.normalRunDeviceData.animationList[1].axi);
        Assert.Equal(new Vector3(90, 0, 0).ToString(), view.normalRunDeviceData.gateList[1].rotate.ToString());
    }
}
