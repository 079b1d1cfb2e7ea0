/*
 * Checks the three help pages of the system settings, the palm-up hand menu that moves, rotates
 * and scales the Env object, the saving of that placement per mode, and three scene-wide helpers.
 * Each test starts a fresh scene and drives it with hand commands (poke, hold, palm, qr, call,
 * wait). It then reads active state, transforms or text labels. The outline and particle checks
 * scan every MeshOutline or ParticleSystem in the scene through DataFrameComponent. The
 * translation test sets a component's content field directly before calling its method.
 */
using System.IO;
using Microsoft.MixedReality.Toolkit.Utilities;
using Player;
using UnityEngine;
using VallezaFramework;
using Xunit;

/// <summary>
/// The help pages, the hand menu that moves the unit, outline widths, particle scaling, translation.
/// </summary>
public class SettingsAndHandMenuTests
{
    [Fact]
    public void TheArrowsTurnTheHelpPages()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline", "poke MainMenu/SystemSetting");
        Assert.True(TestScene.Shown("Introduce1"));
        // On page one the left arrow is hidden. The pages stop at 1 and 3 without wrapping.
        Assert.False(TestScene.Shown("SystemSetting/LeftArrow"));

        hand.Do("poke RightArrow");
        Assert.True(TestScene.Shown("Introduce2"));
        Assert.True(TestScene.Shown("SystemSetting/LeftArrow"));
        hand.Do("poke RightArrow");
        Assert.True(TestScene.Shown("Introduce3"));
        // On the last page the right arrow hides.
        Assert.False(TestScene.Shown("SystemSetting/RightArrow"));

        hand.Do("poke LeftArrow", "poke LeftArrow");
        Assert.True(TestScene.Shown("Introduce1"));
        Assert.False(TestScene.Shown("Introduce2"));
        Assert.False(TestScene.Shown("SystemSetting/LeftArrow"));
        Assert.True(TestScene.Shown("SystemSetting/RightArrow"));
    }

    [Fact]
    public void LeavingTheHelpPagesAndComingBackStartsAtPageOne()
    {
        Hand hand = TestScene.Start();
        // Leaves from page three. Re-entering must start again at Introduce1 with only the right
        // arrow shown.
        hand.Do("poke ModelSelect/Offline", "poke MainMenu/SystemSetting", "poke RightArrow", "poke RightArrow", "poke SystemSetting/Return");
        Assert.True(TestScene.Shown("MainMenu"));

        hand.Do("poke MainMenu/SystemSetting");
        Assert.True(TestScene.Shown("Introduce1"));
        Assert.False(TestScene.Shown("Introduce3"));
        Assert.False(TestScene.Shown("SystemSetting/LeftArrow"));
        Assert.True(TestScene.Shown("SystemSetting/RightArrow"));
    }

    [Fact]
    public void ThePalmShowsTheHandMenuOnlyWhileTheUnitIsShown()
    {
        Hand hand = TestScene.Start();
        // Before a mode is picked the unit is not shown, and palm up brings no menu.
        hand.Do("palm up");
        Assert.False(TestScene.Shown("EnvMove"));

        hand.Do("poke ModelSelect/Offline", "palm up");
        Assert.True(TestScene.Shown("EnvMove"));
        hand.Do("palm down");
        Assert.False(TestScene.Shown("EnvMove"));
    }

    [Fact]
    public void TheHandMenuMovesRotatesAndScalesTheUnitOneStepAPoke()
    {
        Hand hand = TestScene.Start();
        // Each poke is one 0.01 step. Scale goes from 1 to 1.01, and the y angle to -0.01, which
        // eulerAngles reports as 359.99; that is why 360 is subtracted.
        hand.Do("poke ModelSelect/Offline", "palm up", "poke MoveXValueAdd", "poke RotYValueSub", "poke ScaleZValueAdd");

        Transform env = Hand.Find("Env").transform;
        Assert.Equal("(0.01, 0.00, 0.00)", env.position.ToString());
        Assert.Equal(-0.01f, env.eulerAngles.y - 360, 3);
        Assert.Equal(1.01f, env.localScale.z, 3);
        // The label shows the accumulated value as the float's own ToString text.
        Assert.Equal((0.01f).ToString(), TestScene.Get<TMPro.TextMeshProUGUI>("MoveXValue").text);
    }

    [Fact]
    public void HoldingAHandMenuButtonKeepsMovingAfterHalfASecondUntilReleased()
    {
        Hand hand = TestScene.Start();
        // A 0.4-second hold is shorter than the half-second delay, so only the single press step
        // of 0.01 applies.
        hand.Do("poke ModelSelect/Offline", "palm up", "hold MoveYValueAdd 0.4");
        Assert.Equal(0.01f, Hand.Find("Env").transform.position.y, 3);

        // A 2-second hold repeats after the delay and starts from the earlier 0.01. The 0.3 to 0.5
        // window allows for frame timing.
        hand.Do("hold MoveYValueAdd 2");
        float held = Hand.Find("Env").transform.position.y;
        Assert.InRange(held, 0.3f, 0.5f);
        // After release the position must not change during a further second.
        hand.Do("wait 1");
        Assert.Equal(held, Hand.Find("Env").transform.position.y);
    }

    [Fact]
    public void EachModeKeepsItsOwnPlacement()
    {
        Hand hand = TestScene.Start();
        // The Offline placement gets one x step before leaving.
        hand.Do("poke ModelSelect/Offline", "palm up", "poke MoveXValueAdd", "poke MainMenu/Exit");
        // InKind places Env from the QR values 1 0 0, then one z step back.
        hand.Do("poke ModelSelect/InKind", "qr unit-1 1 0 0");
        Assert.Equal("(1.00, 0.00, 0.00)", Hand.Find("Env").transform.position.ToString());
        hand.Do("palm up", "poke MoveZValueSub", "poke MainMenu/Exit");

        // Each mode restores its own placement: Offline (0.01, 0, 0) and InKind (1, 0, -0.01). The
        // InKind placement is saved as InKindEnvMoveData.json.
        hand.Do("poke ModelSelect/Offline");
        Assert.Equal("(0.01, 0.00, 0.00)", Hand.Find("Env").transform.position.ToString());
        hand.Do("poke MainMenu/Exit", "poke ModelSelect/InKind");
        Assert.Equal("(1.00, 0.00, -0.01)", Hand.Find("Env").transform.position.ToString());
        Assert.True(File.Exists(TestScene.SavedFile("InKindEnvMoveData.json")));
    }

    [Fact]
    public void EveryOutlineTakesTheConfiguredWidthAtStart()
    {
        TestScene.Start();
        // Every MeshOutline in the scene must carry the width configured in SceneBuilder.
        foreach (MeshOutline outline in DataFrameComponent.Hierarchy_GetAllObjectsInScene<MeshOutline>())
        {
            Assert.Equal(SceneBuilder.OutlineWidth, outline.OutlineWidth);
        }
    }

    [Fact]
    public void ParticleSystemsFollowTheirParentsScale()
    {
        Hand hand = TestScene.Start();
        hand.Do("call ParticleSystemSceneComponent.SetZoomFollowParent");
        // NotEmpty makes sure the loop below checks at least one particle system.
        Assert.NotEmpty(DataFrameComponent.Hierarchy_GetAllObjectsInScene<ParticleSystem>());
        foreach (ParticleSystem particleSystem in DataFrameComponent.Hierarchy_GetAllObjectsInScene<ParticleSystem>())
        {
            Assert.Equal(ParticleSystemScalingMode.Hierarchy, particleSystem.scalingMode);
        }
    }

    [Fact]
    public void TranslationJoinsTheWordsInCamelCase()
    {
        Hand hand = TestScene.Start();
        // content is set directly. The call's output turns "open the valve" into openTheValve.
        Object.FindObjectOfType<TranslationSceneComponent>().content = "open the valve";
        Assert.Contains("translationContent: openTheValve", hand.Do("call TranslationSceneComponent.Translation"));
    }
}
