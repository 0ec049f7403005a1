// Starts a scene the way the start program does, with a save folder of its own for each test.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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

    protected static bool Shown(string name) { return Engine.Objects.Any(g => g.name == name && g.activeInHierarchy); }

    /// <summary>Presses the dialog on until it closes.</summary>
    protected static void EndDialog()
    {
        for (int i = 0; i < 50 && GameManager.instance.dm.obj_dialog.activeSelf; i++) Run("call DialogManager Next_Line");
        Assert.False(GameManager.instance.dm.obj_dialog.activeSelf);
    }

    /// <summary>What Debug.Log printed while the action ran.</summary>
    protected static List<string> Logs(Action act)
    {
        var logs = new List<string>();
        Action<string> keep = Debug.Output;
        Debug.Output = logs.Add;
        try { act(); } finally { Debug.Output = keep; }
        return logs;
    }

    public void Dispose()
    {
        Engine.Quit();
        if (Directory.Exists(save_dir)) Directory.Delete(save_dir, true);
    }
}
