using Player;
using UnityEngine;
using VallezaFramework;
using Xunit;

/// <summary>
/// The framework's rules that the jobs rest on: timed tasks, the entity process pool, hiding views.
/// </summary>
public class FrameworkTests
{
    [Fact]
    public void ATaskWaitsBeforeEachActionRunsItsRoundsThenEndsAndIsGone()
    {
        TestScene.Start();
        UniTaskFrameComponent tasks = UniTaskFrameComponent.Instance;
        string log = "";
        // Traced: "i" runs at once. Each action then runs 1 s after the one before, for two
        // rounds: a at 1 s, b at 2 s, a at 3 s, b at 4 s. "e" follows the last.
        tasks.AddTask("task", 1, 2, () => log += "i", () => log += "e", () => log += "a", () => log += "b");
        // While a task of this name runs, a second one is refused.
        tasks.AddTask("task", 1, 2, null, null, () => log += "refused");

        PlayerLoop.Advance(0.98f);
        Assert.Equal("i", log);
        PlayerLoop.Step();
        Assert.Equal("ia", log);
        PlayerLoop.Advance(2);
        Assert.Equal("iaba", log);
        PlayerLoop.Advance(1);
        Assert.Equal("iababe", log);

        // Once the task has ended, its name can be used again.
        tasks.AddTask("task", 1, 1, null, null, () => log += "again");
        PlayerLoop.Advance(1);
        Assert.Equal("iababeagain", log);
    }

    [Fact]
    public void ATaskWithoutACountRepeatsUntilRemoved()
    {
        TestScene.Start();
        UniTaskFrameComponent tasks = UniTaskFrameComponent.Instance;
        int runs = 0;
        tasks.AddTask("repeat", 0.5f, 0, null, null, () => runs++);
        // 100 frames of 0.02 s give runs at 0.5, 1, 1.5 and 2 s.
        PlayerLoop.Advance(2);
        Assert.Equal(4, runs);

        tasks.RemoveTask("repeat");
        // Removing an unknown name is expected to change nothing.
        tasks.RemoveTask("unknown");
        PlayerLoop.Advance(2);
        Assert.Equal(4, runs);
    }

    [Fact]
    public void ReleasingAProcessPutsBackWhatItChangedFirst()
    {
        TestScene.Start();
        EntityFrameComponent entities = EntityFrameComponent.Instance;
        // yct starts hidden and tx12 shown, and the process changes both, yct twice. mhq is
        // changed outside any process, so the release leaves it hidden.
        entities.DisplayEntity("process", true, "yct");
        entities.DisplayEntity("process", false, "yct", "tx12");
        entities.DisplayEntity("process", true, "yct");
        entities.DisplayEntity(false, "mhq");

        entities.EntityReleaseProcess("process");
        // A second release, or one with an unknown name, changes nothing.
        entities.EntityReleaseProcess("process");
        entities.EntityReleaseProcess("unknown");
        Assert.False(entities.GetEntityState("yct"));
        Assert.True(entities.GetEntityState("tx12"));
        Assert.False(entities.GetEntityState("mhq"));
    }

    [Fact]
    public void HidingAViewThatIsNotShownLeavesItAlone()
    {
        Hand hand = TestScene.Start();
        hand.Do("poke ModelSelect/Offline", "poke MainMenu/NormalRun", "poke NormalRun/Operation1", "poke DeviceOperation/FramePanel/HideFrame");
        Assert.False(TestScene.Shown("kuangjia"));

        ViewFrameComponent.Instance.HideView(typeof(VacuumDistillationOperation));
        Assert.False(TestScene.Shown("kuangjia"));
        Assert.True(ViewFrameComponent.Instance.GetViewState(typeof(DeviceOperation)));
    }
}
