// Starts a scene the way the start program does, with a save folder of its own for each test.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string save_dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected Play()
    {
        Environment.SetEnvironmentVariable("GAME_DATA_DIR", save_dir);
        UnityEngine.Random.InitState(7);
    }

    /// <summary>Starts main as a returning player: the opening dialog and the ad window were seen.</summary>
    protected GameManager Main()
    {
        PlayerPrefs.SetInt("first_start", 1);
        PlayerPrefs.Save();
        Game.Start("main");
        return GameManager.instance;
    }

    protected static string Run(string command) { return Game.Run(command); }

    public void Dispose()
    {
        Engine.Quit();
        if (Directory.Exists(save_dir)) Directory.Delete(save_dir, true);
    }
}
