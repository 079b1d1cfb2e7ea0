/*
 * Runs each of the four typical accidents through its three narrated steps and then through the
 * repair. In the repair, touching ready objects in order turns valves, swaps materials, scales or
 * recolours objects and swaps effect objects over timed waits. Each test then pokes that
 * accident's Return and checks that angles, materials, scales, active flags and touchability are
 * back at their starting values. ToHandling performs the shared menu route. Small readers format
 * angles, scales, material names and the first material's colour as strings, so Each can compare
 * one expected value across several paths. Ready means an object is both touchable and outlined.
 */
using System;
using System.Linq;
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using Player;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// The four typical accidents, their steps in order, the repair by touching, the modes, the revert on return.
/// </summary>
public class TypicalAccidentTests
{
    /// <summary>
    /// Red as Unity's Color.ToString formats it, with three decimals per channel.
    /// </summary>
    private const string Red = "RGBA(1.000, 0.000, 0.000, 1.000)";
    /// <summary>
    /// Starting colour of the ddt tanks, taken from the scene builder so the revert can be compared
    /// as text.
    /// </summary>
    private static readonly string Origin = SceneBuilder.DdtColor.ToString();

    [Fact]
    public void LiquidFloodingIsRepairedByItsFourValvesAndReturnRevertsIt()
    {
        Hand hand = TestScene.Start();
        // ToHandling returns the output of the accident poke and all three step pokes, so all four
        // narrations appear in one string.
        string output = ToHandling(hand, "Offline", 1);
        Assert.True(TestScene.Shown("LiquidFloodingInDistillationTower") && TestScene.Shown("TypicalAccidentOperation"));
        Assert.Contains("played GameRoot: LiquidFloodingInit\n", output);
        Assert.Contains("played GameRoot: LiquidFloodingAbnormalPhenomenon\n", output);
        Assert.Contains("played GameRoot: LiquidFloodingFaultCauseAnalysis\n", output);
        Assert.Contains("played GameRoot: LiquidFloodingFaultHandlingMethods\n", output);
        // On entry fm_4 is posed and tb_1 turned transparent at once.
        Assert.Equal("(0.00, 0.00, 90.00)", Angles("fm_4"));
        Assert.Equal("Transparent, Transparent", Materials("tb_1"));
        Assert.True(TestScene.Shown("yf_tx") && TestScene.Shown("nbjg_1"));
        // Only the first two valves are ready. ywj_csyw_1 stays untouchable until both are turned.
        Assert.True(Ready("jlsx_kg49_2") && Ready("jlsx_kg48_2"));
        Assert.False(Touchable("ywj_csyw_1"));

        // Both valves turn to 120 on x, and liushui-2 and liushui-3 shrink to 0.6.
        hand.Do("touch jlsx_kg49_2", "touch jlsx_kg48_2", "wait 1");
        Assert.Equal("(120.00, 0.00, 0.00)", Angles("jlsx_kg49_2"));
        Assert.Equal("(120.00, 0.00, 0.00)", Angles("jlsx_kg48_2"));
        Each("(0.60, 0.60, 0.60)", Scale, "liushui-2", "liushui-3");
        // Touching ywj_csyw_1 shrinks liushui-1. Then jlsx_kg42_2 turns to 45, swaps liushui-5 for
        // liushui-5 (1) and shows tx12.
        hand.Do("touch ywj_csyw_1");
        Assert.Equal("(0.60, 0.60, 0.60)", Scale("liushui-1"));
        hand.Do("touch jlsx_kg42_2", "wait 1");
        Assert.Equal("(45.00, 0.00, 0.00)", Angles("jlsx_kg42_2"));
        Assert.True(TestScene.Shown("liushui-5 (1)") && TestScene.Shown("tx12"));
        Assert.False(TestScene.Shown("liushui-5"));
        // Three seconds later tx12 gives way to tx11, which every accident test expects at the end
        // of the repair.
        hand.Do("wait 3");
        Assert.False(TestScene.Shown("tx12"));
        Assert.True(TestScene.Shown("tx11"));

        hand.Do("poke LiquidFloodingInDistillationTower/Return");
        Assert.True(TestScene.Shown("TypicalAccident"));
        Assert.False(TestScene.Shown("TypicalAccidentOperation"));
        // fm_4 and jlsx_kg42_2 go back to zero. Valves 49 and 48 go back to 90 on x, not zero.
        Each("(0.00, 0.00, 0.00)", Angles, "fm_4", "jlsx_kg42_2");
        Each("(90.00, 0.00, 0.00)", Angles, "jlsx_kg49_2", "jlsx_kg48_2");
        Assert.Equal("tb_mat, tb_glass", Materials("tb_1"));
        Each("(1.00, 1.00, 1.00)", Scale, "liushui-1", "liushui-2", "liushui-3");
        Assert.True(TestScene.Shown("liushui-5") && TestScene.Shown("tx12"));
        Assert.False(TestScene.Shown("yf_tx") || TestScene.Shown("liushui-5 (1)") || TestScene.Shown("tx11"));
        // All four repair targets lose touchability.
        Assert.False(Touchable("jlsx_kg49_2") || Touchable("jlsx_kg48_2") || Touchable("ywj_csyw_1") || Touchable("jlsx_kg42_2"));

        // Reopening Accident1 must repeat the step order: analysis before the phenomenon plays
        // nothing.
        Assert.True(Hand.Find("FramePanel/FaultCauseAnalysisPanel/FaultCauseAnalysisUnSelect").activeSelf);
        Assert.DoesNotContain("FaultCauseAnalysis", hand.Do("poke TypicalAccident/Accident1", "poke FaultCauseAnalysis"));
        output = hand.Do("poke AbnormalPhenomenon", "poke FaultCauseAnalysis", "poke FaultHandlingMethods");
        Assert.Contains("played GameRoot: LiquidFloodingFaultHandlingMethods\n", output);
    }

    [Fact]
    public void NegativePressureTurnsItsValveThenItsTanksRedAndReturnRevertsIt()
    {
        Hand hand = TestScene.Start();
        string output = ToHandling(hand, "Offline", 2);
        Assert.Contains("played GameRoot: NegativePressureInit\n", output);
        Assert.Contains("played GameRoot: NegativePressureFaultHandlingMethods\n", output);
        // Entry poses fm_5 around y and makes tb_3 transparent.
        Assert.Equal("(0.00, 90.00, 0.00)", Angles("fm_5"));
        Assert.Equal("Transparent, Transparent", Materials("tb_3"));
        Assert.True(TestScene.Shown("fy_tx") && TestScene.Shown("nbjg_2"));
        // This accident's frame buttons are HideFrame2 and ShowFrame, and hiding removes both
        // kuangjia objects.
        hand.Do("poke HideFrame2");
        Assert.False(TestScene.Shown("kuangjia") || TestScene.Shown("kuangjia_2"));
        hand.Do("poke ShowFrame");
        Assert.True(TestScene.Shown("kuangjia") && TestScene.Shown("kuangjia_2"));

        Assert.True(Ready("jlsx_kg55_2"));
        // jlsx_kg55_2 turns to (180, 0, 180) and swaps the listed pipe parts from origin to final
        // materials. Then ddt1 and ddt2 become ready.
        hand.Do("touch jlsx_kg55_2", "wait 1");
        Assert.Equal("(180.00, 0.00, 180.00)", Angles("jlsx_kg55_2"));
        Each("shui2_final", Materials, "zz1  (19)", "zz1  (25)", "zzlj1_zt_blg", "ww1  (17)", "ww1  (19)");
        Each("shui1_final", Materials, "ww1  (15)", "ww1  (16)");
        Assert.True(Ready("ddt1") && Ready("ddt2"));

        // Timeline after touching ddt2, with the waits added up. By 2.5 s both tanks are red. At 7
        // s tx2_water_0 is still tx2_origin, and by 7.5 s both water objects are tx2_final. By 13
        // s the tanks are back to Origin while tx13 still shows, and by 13.5 s tx11 has replaced
        // it.
        hand.Do("touch ddt2", "wait 2.5");
        Each(Red, Colour, "ddt1", "ddt2");
        hand.Do("wait 4.5");
        Assert.Equal("tx2_origin", Materials("tx2_water_0"));
        hand.Do("wait 0.5");
        Each("tx2_final", Materials, "tx2_water_0", "tx2_water_1");
        hand.Do("wait 5.5");
        Each(Origin, Colour, "ddt1", "ddt2");
        Assert.True(TestScene.Shown("tx13"));
        hand.Do("wait 0.5");
        Assert.False(TestScene.Shown("tx13"));
        Assert.True(TestScene.Shown("tx11"));

        hand.Do("poke SystemPressureNegativePressure/Return");
        Assert.True(TestScene.Shown("TypicalAccident"));
        // The valve reverts to (90, 0, 180), its own starting pose.
        Assert.Equal("(90.00, 0.00, 180.00)", Angles("jlsx_kg55_2"));
        Assert.Equal("(0.00, 0.00, 0.00)", Angles("fm_5"));
        Assert.Equal("tb_mat, tb_glass", Materials("tb_3"));
        Each("shui2_origin", Materials, "zz1  (19)", "zz1  (25)", "zzlj1_zt_blg", "ww1  (17)", "ww1  (19)");
        Each("shui1_origin", Materials, "ww1  (15)", "ww1  (16)");
        Each("tx2_origin", Materials, "tx2_water_0", "tx2_water_1");
        // tx13 shows again after Return.
        Assert.True(TestScene.Shown("tx13"));
        Assert.False(TestScene.Shown("tx11") || TestScene.Shown("fy_tx"));
        Assert.False(Touchable("jlsx_kg55_2") || Touchable("ddt1") || Touchable("ddt2"));
    }

    [Fact]
    public void MistEntrainmentTurnsItsTanksItsOwnColourThenEndsWithItsEffect()
    {
        Hand hand = TestScene.Start();
        Assert.Contains("played GameRoot: MistEntrainmentFaultHandlingMethods\n", ToHandling(hand, "Offline", 3));
        // Touching ddt3 gives ddt3 and ddt4 this accident's own colour by 2.5 s. By 13.5 s tx13
        // (1) has given way to tx11.
        hand.Do("touch ddt3", "wait 2.5");
        Each("RGBA(0.003, 0.460, 0.538, 1.000)", Colour, "ddt3", "ddt4");
        hand.Do("wait 11");
        Assert.False(TestScene.Shown("tx13 (1)"));
        Assert.True(TestScene.Shown("tx11"));

        hand.Do("poke MistEntrainmentInDistillationTower/Return");
        Assert.True(TestScene.Shown("TypicalAccident") && TestScene.Shown("tx13 (1)"));
        Assert.False(TestScene.Shown("tx11") || Touchable("ddt3") || Touchable("ddt4"));
        Assert.Equal("(0.00, 0.00, 0.00)", Angles("fm_6"));
    }

    [Fact]
    public void SevereLeakageTurnsItsTanksRedThenEndsWithItsEffect()
    {
        Hand hand = TestScene.Start();
        Assert.Contains("played GameRoot: SevereLeakageFaultHandlingMethods\n", ToHandling(hand, "Offline", 4));
        // The touch target is ddt4, yet both ddt3 and ddt4 turn red.
        hand.Do("touch ddt4", "wait 2.5");
        Each(Red, Colour, "ddt3", "ddt4");
        hand.Do("wait 11");
        Assert.False(TestScene.Shown("tx14"));
        Assert.True(TestScene.Shown("tx11"));

        hand.Do("poke SevereLeakageInTheDistillationTower/Return");
        Assert.True(TestScene.Shown("TypicalAccident") && TestScene.Shown("tx14"));
        Assert.False(TestScene.Shown("tx11") || Touchable("ddt3") || Touchable("ddt4"));
        // Return sets both fm_4 and fm_6 back to zero.
        Each("(0.00, 0.00, 0.00)", Angles, "fm_4", "fm_6");
    }

    [Fact]
    public void EachStepDoesNothingBeforeTheStepsBeforeIt()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline", "poke MainMenu/TypicalAccident", "poke TypicalAccident/Accident3");
        // Before AbnormalPhenomenon, neither later step plays anything.
        Assert.DoesNotContain("played GameRoot", hand.Do("poke FaultCauseAnalysis", "poke FaultHandlingMethods2"));
        Assert.Contains("played GameRoot: MistEntrainmentAbnormalPhenomenon", hand.Do("poke AbnormalPhenomenon"));
        // Handling before analysis plays nothing, and ddt3 stays untouchable.
        Assert.DoesNotContain("played GameRoot", hand.Do("poke FaultHandlingMethods"));
        Assert.False(Touchable("ddt3"));
        Assert.Contains("played GameRoot: MistEntrainmentFaultCauseAnalysis", hand.Do("poke FaultCauseAnalysis"));
        Assert.Contains("played GameRoot: MistEntrainmentFaultHandlingMethods", hand.Do("poke FaultHandlingMethods"));
        Assert.True(Ready("ddt3"));
    }

    [Fact]
    public void InKindTheAccidentMovesUnderCloneAndHidingTheUnitKeepsTheWorkedValves()
    {
        Hand hand = TestScene.Start();
        // InKind needs the QR scan before the menu, so ToHandling is called with null to skip the
        // mode poke.
        hand.Do("poke ModelSelect/InKind", "qr unit-1 1 2 3");
        ToHandling(hand, null, 1);
        // These six objects are reparented under Clone on entering the accident.
        string[] moved = { "tb_1", "tb_2", "jlsx_kg49_2", "jlsx_kg48_2", "ywj_csyw_1", "jlsx_kg42_2" };
        Assert.All(moved, name => Assert.Equal("Clone", Hand.Find(name).transform.parent.name));
        Assert.Equal("隐藏装置", TestScene.Get<TextMeshProUGUI>("FramePanel/HideFrameLabel").text);

        // Hiding the unit hides tb_1 and ywj_csyw_1 but keeps the two ready valves visible.
        hand.Do("poke HideFrame");
        Assert.False(TestScene.Shown("JLSX_czdn") || TestScene.Shown("jlsx_jz") || TestScene.Shown("model"));
        Assert.False(TestScene.Shown("tb_1") || TestScene.Shown("ywj_csyw_1"));
        Assert.True(TestScene.Shown("jlsx_kg49_2") && TestScene.Shown("jlsx_kg48_2"));
        // Turning the valves brings ywj_csyw_1 back into view with a ValveOutline material
        // instance. Showing the frame again gives it two materials.
        hand.Do("touch jlsx_kg49_2", "touch jlsx_kg48_2", "wait 1");
        Assert.True(TestScene.Shown("ywj_csyw_1"));
        Assert.Equal("ValveOutline (Instance)", TestScene.Get<MeshRenderer>("ywj_csyw_1").material.name);
        hand.Do("poke ShowFrame");
        Assert.Equal(2, TestScene.Get<MeshRenderer>("ywj_csyw_1").materials.Length);

        // Return moves all six back under model and shows them, along with the unit parts.
        hand.Do("poke LiquidFloodingInDistillationTower/Return");
        Assert.All(moved, name => Assert.True(Hand.Find(name).transform.parent.name == "model" && TestScene.Shown(name)));
        Assert.True(TestScene.Shown("model") && TestScene.Shown("JLSX_czdn") && TestScene.Shown("jlsx_jz"));
    }

    [Fact]
    public void ReturnFromNegativePressureBeforeItsHandlingLeavesThePipesAsTheyWere()
    {
        Hand hand = TestScene.Start();
        // Return comes right after AbnormalPhenomenon, before any handling.
        hand.Do("poke ModelSelect/Offline", "poke MainMenu/TypicalAccident", "poke TypicalAccident/Accident2",
            "poke AbnormalPhenomenon", "poke SystemPressureNegativePressure/Return");
        Assert.Equal("shui2_origin", Materials("zz1  (25)"));
        Assert.Equal("shui1_origin", Materials("ww1  (16)"));
        Assert.Equal("tx2_origin", Materials("tx2_water_1"));
    }

    /// <summary>From ModelSelect (mode given) or MainMenu (null), opens the accident and takes its three steps.</summary>
    private static string ToHandling(Hand hand, string mode, int accident)
    {
        // A null mode skips the mode poke, for a caller that has already chosen a mode.
        if (mode != null)
        {
            hand.Do("poke ModelSelect/" + mode);
        }
        return hand.Do("poke MainMenu/TypicalAccident", "poke TypicalAccident/Accident" + accident,
            "poke AbnormalPhenomenon", "poke FaultCauseAnalysis", "poke FaultHandlingMethods");
    }

    /// <summary>
    /// Applies one reader to every path and requires the same expected string from each.
    /// </summary>
    private static void Each(string expected, Func<string, string> of, params string[] paths)
    {
        Assert.All(paths, path => Assert.Equal(expected, of(path)));
    }

    private static string Angles(string path) => Hand.Find(path).transform.localEulerAngles.ToString();

    private static string Scale(string path) => Hand.Find(path).transform.localScale.ToString();

    /// <summary>
    /// A null material slot reads as "none" instead of throwing, so it shows up in the comparison.
    /// </summary>
    private static string Materials(string path) =>
        string.Join(", ", TestScene.Get<MeshRenderer>(path).materials.Select(m => m == null ? "none" : m.name));

    /// <summary>
    /// Only the first material's colour is read.
    /// </summary>
    private static string Colour(string path) => TestScene.Get<MeshRenderer>(path).materials[0].color.ToString();

    private static bool Touchable(string path) => TestScene.Get<Interactable>(path).enabled;

    /// <summary>
    /// Ready means both touchable and outlined.
    /// </summary>
    private static bool Ready(string path) => Touchable(path) && TestScene.Get<MeshOutline>(path).enabled;
}
