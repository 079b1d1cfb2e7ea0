using System.IO;
using System.Threading;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The Player's scene and hand, started afresh for a test, with its own storage folder.
/// </summary>
public static class TestScene
{
    public static Hand Start()
    {
        // With no synchronization context, awaited continuations resume on the thread pool.
        SynchronizationContext.SetSynchronizationContext(null);
        // A fresh random folder per test keeps saved placement and data files from carrying over
        // between tests.
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "AtmosphericDistillationTests", Path.GetRandomFileName());
        return Hand.StartScene();
    }

    /// <summary>
    /// Runs the hand's commands; each must raise no error.
    /// </summary>
    public static string Do(this Hand hand, params string[] lines)
    {
        string output = "";
        foreach (string line in lines)
        {
            output += hand.Run(line) + "\n";
            // This is checked after every command, so a failure names the command that raised it.
            Assert.Null(hand.LastError);
        }
        return output;
    }

    public static bool Shown(string path)
    {
        return Hand.Find(path).activeInHierarchy;
    }

    public static T Get<T>(string path) where T : Component
    {
        return Hand.Find(path).GetComponent<T>();
    }

    public static string SavedFile(string file)
    {
        return Path.Combine(Application.persistentDataPath, file);
    }
}
