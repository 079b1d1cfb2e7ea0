/*
 * Drives the main menu through Hand commands. The first valve turns from 180 to 270 degrees over
 * half a second and then shows yct; touching yct shows mhq, and clicking mhq hides it. The
 * sequence runs once, until AddEventSceneComponent.Revert, and leaving the program undoes it. The
 * tests also check that tooltip values refresh every 4 s and that each device shows its tooltip
 * while focused.
 */
using Microsoft.MixedReality.Toolkit.UI;
using Microsoft.MixedReality.Toolkit.Utilities;
using Player;
using UnityEngine;
using Xunit;

/// <summary>
/// The main menu's valve sequence, the live tooltip values, the device tooltips.
/// </summary>
public class MainMenuTests
{
    [Fact]
    public void TheValveSequenceRunsOnceInOrder()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline");
        Assert.Equal(0.015f, TestScene.Get<MeshOutline>("jlsx_kg26_2").OutlineWidth);
        Assert.True(TestScene.Get<Interactable>("jlsx_kg26_2").enabled);
        // yct is still hidden, so touching it is refused.
        Assert.Contains("hidden", hand.Do("touch yct"));

        hand.Do("touch jlsx_kg26_2");
        // Mid-turn, the angle lies between the 180 start and the 270 end.
        float turning = Hand.Find("jlsx_kg26_2").transform.localEulerAngles.y;
        Assert.True(turning > 180 && turning < 270);
        Assert.False(TestScene.Shown("yct"));
        hand.Do("wait 0.5");
        Assert.Equal("(0.00, 270.00, 0.00)", Hand.Find("jlsx_kg26_2").transform.localEulerAngles.ToString());
        Assert.False(TestScene.Get<Interactable>("jlsx_kg26_2").enabled);
        Assert.True(TestScene.Shown("yct"));

        hand.Do("touch yct");
        Assert.False(TestScene.Shown("yct"));
        Assert.True(TestScene.Shown("mhq"));
        hand.Do("click mhq");
        Assert.False(TestScene.Shown("mhq"));

        // Entering again does not restart a finished sequence; only after Revert is the valve
        // enabled again.
        hand.Do("poke MainMenu/Exit", "poke ModelSelect/Offline");
        Assert.False(TestScene.Get<Interactable>("jlsx_kg26_2").enabled);

        hand.Do("call AddEventSceneComponent.Revert", "poke MainMenu/Exit", "poke ModelSelect/Offline");
        Assert.True(TestScene.Get<Interactable>("jlsx_kg26_2").enabled);
    }

    [Fact]
    public void TooltipsShowNewValuesEveryFourSeconds()
    {
        Hand hand = TestScene.Start();
        string before = TestScene.Get<ToolTip>("gd278ToolTip").ToolTipText;
        // 150 frames in, the first values still show.
        hand.Do("wait 3");
        Assert.Equal(before, TestScene.Get<ToolTip>("gd278ToolTip").ToolTipText);
        // At 4 s the values change.
        hand.Do("wait 1");

        string temperature = TestScene.Get<ToolTip>("gd278ToolTip").ToolTipText;
        Assert.EndsWith("℃", temperature);
        float value = float.Parse(temperature.TrimEnd('℃'));
        Assert.InRange(value, 73.6f, 74.0f);
        // The text must carry exactly one decimal place.
        Assert.Equal(value.ToString("f1"), temperature.TrimEnd('℃'));
        string pressure = TestScene.Get<ToolTip>("ylbz11_2ToolTip").ToolTipText;
        Assert.EndsWith("kPa", pressure);
        Assert.InRange(float.Parse(pressure.Replace("kPa", "")), -0.1f, 0.1f);
    }

    [Fact]
    public void EachDeviceShowsItsTooltipWhileFocused()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline");
        foreach (string device in Object.FindObjectOfType<DeviceToolTipSceneComponent>().deviceNameList)
        {
            hand.Do("focus " + device);
            Assert.True(TestScene.Shown(device + "ToolTip"));
            hand.Do("unfocus " + device);
            Assert.False(TestScene.Shown(device + "ToolTip"));
        }
    }

    [Fact]
    public void LeavingTheProgramRevertsTheValveSequence()
    {
        Hand hand = TestScene.Start();
        // Waiting 1 s lets the half-second turn finish, so yct is shown before it is touched.
        hand.Do("poke ModelSelect/Offline", "touch jlsx_kg26_2", "wait 1", "touch yct");
        hand.Do("poke MainMenu/Exit", "poke ModelSelect/Exit", "poke ExitSure/Sure");

        // After Sure, the valve is back at its 180 start and each step of the sequence is undone.
        Assert.Equal("(0.00, 180.00, 0.00)", Hand.Find("jlsx_kg26_2").transform.localEulerAngles.ToString());
        Assert.False(Hand.Find("yct").activeSelf);
        Assert.False(Hand.Find("mhq").activeSelf);
        Assert.False(TestScene.Get<Interactable>("jlsx_kg26_2").enabled);
        Assert.False(TestScene.Get<Interactable>("mhq").enabled);
    }
}
