using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game as the example does, in a fresh save folder, for one test.</summary>
public static class TestGame
{
    public static string NewData()
    {
        // Each test gets its own folder, so no save carries over into another test.
        string dir = Path.Combine(Path.GetTempPath(), "planet-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        return dir;
    }

    /// <summary>A clean process state, then scene 0 and scene 1 loaded; returns the save folder.</summary>
    public static string Start(string data = null, int seed = 1)
    {
        // Every fake is reset before Program.Start, so ad units, approvals and sign-in from an
        // earlier test don't carry over.
        Engine.Reset();
        IronSource.Reset();
        Percent.CrossPromotion.Reset();
        GooglePlayGames.PlayGamesPlatform.Reset();
        Billing.Store.Reset();
        // Set before Program.Start, because loading the save reads this path.
        Application.persistentDataPath = data ?? NewData();
        // Seeded before the start, so spawns and rolls repeat from run to run.
        UnityEngine.Random.InitState(seed);
        Program.Start();
        return Application.persistentDataPath;
    }

    /// <summary>A new player: the intro plays and the first round starts by itself.</summary>
    public static void FirstRound()
    {
        Start();
        Run(3f, () => GameManager.Instance.isGameStart);
    }

    /// <summary>A player past the first-play intro, on the customize screen.</summary>
    public static void StartReturning(int seed = 1)
    {
        Start(null, seed);
        // Saved as over before the restart, so the next start opens on the customize screen.
        PlayerInfo.Instance.FirstPlayOver();
        Restart();
    }

    /// <summary>The application quits and starts again on the same save.</summary>
    public static void Restart()
    {
        // Read before Quit, and passed on so that Start keeps this save instead of making a new
        // folder.
        string data = Application.persistentDataPath;
        Engine.Quit();
        Start(data);
    }

    public static void Run(float seconds, Func<bool> stop = null)
    {
        Engine.Run(seconds, Program.Frame, stop);
    }
}
