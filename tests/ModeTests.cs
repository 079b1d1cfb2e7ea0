/*
 * Covers the mode choice made from ModelSelect. Offline places Env from a saved file. In kind
 * waits for a QR code and places Env relative to it. Leaving goes through ExitSure, and
 * PressableButtonHoloLens2 has its own release rules. Saved placements are whole numbers in
 * ten-thousandths: posx 20000 reads as 2.00 and a scale of 5000 as 0.50.
 */
using System.IO;
using Microsoft.MixedReality.Toolkit.UI;
using Player;
using QRTracking;
using UnityEngine;
using VallezaFramework;
using Xunit;

/// <summary>
/// Start, offline, in kind on a QR code, leaving the program.
/// </summary>
public class ModeTests
{
    [Fact]
    public void StartShowsOnlyModelSelect()
    {
        TestScene.Start();
        foreach (GameObject view in Hand.AllObjects())
        {
            if (view.GetComponent<BaseWindow>() != null)
            {
                // A view with a BaseWindow may be active only if it is ModelSelect.
                Assert.Equal(view.name == "ModelSelect", view.activeInHierarchy);
            }
        }
    }

    [Fact]
    public void OfflineShowsMainMenuAndEnvAtTheSavedPlacement()
    {
        Hand hand = TestScene.Start();
        Directory.CreateDirectory(Application.persistentDataPath);
        // The file is written before Offline is poked, so the saved placement is read on entry.
        File.WriteAllText(TestScene.SavedFile("OfflineEnvMoveData.json"), "{\"posx\":20000,\"scalex\":5000,\"scaley\":5000,\"scalez\":5000,\"factor\":100}");

        string output = hand.Do("poke ModelSelect/Offline");

        Assert.False(TestScene.Shown("ModelSelect"));
        Assert.True(TestScene.Shown("MainMenu"));
        Assert.True(TestScene.Shown("Env"));
        // 20000 ten-thousandths is 2.00 on x; the axes missing from the file stay 0.
        Assert.Equal("(2.00, 0.00, 0.00)", Hand.Find("Env").transform.position.ToString());
        Assert.Equal("(0.50, 0.50, 0.50)", Hand.Find("Env").transform.localScale.ToString());
        Assert.Contains("played", output);
    }

    [Fact]
    public void OfflineWithoutASaveStartsAtZeroAndScaleOne()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline");
        Assert.Equal(Vector3.zero.ToString(), Hand.Find("Env").transform.position.ToString());
        Assert.Equal(Vector3.one.ToString(), Hand.Find("Env").transform.localScale.ToString());
    }

    [Fact]
    public void InKindPlacesEnvOnTheScannedCode()
    {
        Hand hand = TestScene.Start();
        Directory.CreateDirectory(Application.persistentDataPath);
        // posx 10000 is an offset of 1.00, and scale 10000 is 1.00.
        File.WriteAllText(TestScene.SavedFile("InKindEnvMoveData.json"), "{\"posx\":10000,\"scalex\":10000,\"scaley\":10000,\"scalez\":10000,\"factor\":100}");

        hand.Do("poke ModelSelect/InKind");
        Assert.True(TestScene.Shown("ScanQRCodeTips"));
        Assert.False(TestScene.Shown("Env"));

        // The code is seen at (1, 2, 3); Env goes to the code plus the saved 1.00 on x, which
        // gives (2, 2, 3).
        hand.Do("qr unit-1 1 2 3");
        Assert.Equal("(1.00, 2.00, 3.00)", Hand.Find("QRCode(Clone)").transform.position.ToString());
        Assert.Equal("(2.00, 2.00, 3.00)", Hand.Find("Env").transform.position.ToString());
        Assert.True(TestScene.Shown("Env"));
        Assert.True(TestScene.Shown("MainMenu"));
        Assert.False(TestScene.Shown("ScanQRCodeTips"));
    }

    [Fact]
    public void ACodeSeenBeforeTheScanTipsChangesNothing()
    {
        Hand hand = TestScene.Start();
        // Before InKind, the scan is ignored, and no code object appears even after the scan tips
        // show.
        Assert.Contains("QR tracking is off", hand.Do("qr unit-1 1 2 3"));
        hand.Do("poke ModelSelect/InKind");
        Assert.True(TestScene.Shown("ScanQRCodeTips"));
        Assert.Null(Hand.Find("QRCode(Clone)"));
    }

    [Fact]
    public void WithoutAQRManagerTheComponentAddsABareOne()
    {
        TestScene.Start();
        // With the scene's manager switched off, the component has to build one under
        // MixedRealitySceneContent.
        Object.FindObjectOfType<QRCodesManager>().gameObject.SetActive(false);
        new GameObject("MixedRealitySceneContent");
        ScanQRCodeSceneComponent scan = Object.FindObjectOfType<ScanQRCodeSceneComponent>();
        scan.QRManagerInit(scan.quCodePre, 0);

        // Adding the manager must not duplicate the scanning component.
        Assert.Single(Hand.AllObjects(), go => go.GetComponent<ScanQRCodeSceneComponent>() != null);
        Assert.NotNull(Hand.Find("MixedRealitySceneContent/QRCodesManager").GetComponent<QRCodesVisualizer>());
    }

    [Fact]
    public void ScanTipsReturnGoesBackToModelSelect()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/InKind", "poke ScanQRCodeTips/Return");
        Assert.True(TestScene.Shown("ModelSelect"));
        Assert.False(TestScene.Shown("ScanQRCodeTips"));
    }

    [Fact]
    public void InKindAfterAScanGoesStraightToMainMenu()
    {
        Hand hand = TestScene.Start();
        // After a scan the placement is kept, so the next InKind skips the scan tips.
        hand.Do("poke ModelSelect/InKind", "qr unit-1 1 2 3", "poke MainMenu/Exit");
        Assert.True(TestScene.Shown("ModelSelect"));
        Assert.False(TestScene.Shown("Env"));

        hand.Do("poke ModelSelect/InKind");
        Assert.True(TestScene.Shown("MainMenu"));
        Assert.True(TestScene.Shown("Env"));
        Assert.False(TestScene.Shown("ScanQRCodeTips"));
    }

    [Fact]
    public void MainMenuExitSavesThePlacementOfTheMode()
    {
        Hand hand = TestScene.Start();
        // One MoveXValueAdd press from zero is saved on exit as posx 100.
        hand.Do("poke ModelSelect/Offline", "palm up", "poke MoveXValueAdd", "poke MainMenu/Exit");

        Assert.False(TestScene.Shown("Env"));
        Assert.True(TestScene.Shown("ModelSelect"));
        Assert.Contains("\"posx\":100,", File.ReadAllText(TestScene.SavedFile("OfflineEnvMoveData.json")));
    }

    [Fact]
    public void ExitSureCancelsOrEndsEveryComponentAndQuits()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline", "poke MainMenu/Exit");
        // The file is deleted so that finding it again after Sure shows the placement is saved
        // again on ending.
        File.Delete(TestScene.SavedFile("OfflineEnvMoveData.json"));

        hand.Do("poke ModelSelect/Exit");
        Assert.True(TestScene.Shown("ExitSure"));
        hand.Do("poke ExitSure/Cancel");
        Assert.True(TestScene.Shown("ModelSelect"));
        Assert.False(PlayerLoop.QuitRequested);

        hand.Do("poke ModelSelect/Exit", "poke ExitSure/Sure");
        Assert.True(PlayerLoop.QuitRequested);
        Assert.True(File.Exists(TestScene.SavedFile("OfflineEnvMoveData.json")));
    }

    [Fact]
    public void AButtonReleasedWithNeitherTouchNorFocusChangesNothing()
    {
        TestScene.Start();
        PressableButtonHoloLens2 offline = TestScene.Get<PressableButtonHoloLens2>("ModelSelect/Offline");
        // Pressed and released with neither IsTouching nor focus, the release is ignored even a
        // second later.
        offline.ButtonPressed.Invoke();
        offline.ButtonReleased.Invoke();
        PlayerLoop.Advance(1);
        Assert.True(TestScene.Shown("ModelSelect"));
        Assert.False(TestScene.Shown("MainMenu"));
    }

    [Fact]
    public void AButtonActsOnlyOnce245MillisecondsOfEngineTimeHavePassed()
    {
        TestScene.Start();
        PressableButtonHoloLens2 offline = TestScene.Get<PressableButtonHoloLens2>("ModelSelect/Offline");
        offline.IsTouching = true;
        offline.ButtonReleased.Invoke();
        // Advance(0.24f) is 12 frames, so 0.24 s have passed since the release, short of 245 ms.
        PlayerLoop.Advance(0.24f);
        Assert.True(TestScene.Shown("ModelSelect"));
        // One more frame makes it 0.26 s, so the menu switches.
        PlayerLoop.Step();
        Assert.True(TestScene.Shown("MainMenu"));
    }
}
