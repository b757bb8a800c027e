using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts a level as the start program does, and plays it through its commands.</summary>
public static class PlayHelper
{
    public static string Data(string name)
    {
        return Path.Combine(AppContext.BaseDirectory, "data", name);
    }

    /// <summary>A sample level shipped with the start program.</summary>
    public static string Sample(string name)
    {
        return Path.Combine(AppContext.BaseDirectory, "levels", name);
    }

    /// <summary>Builds the game scene for the level file, with a fresh progress, and settles the board.</summary>
    public static GameLogic Start(string levelFile, GlobalSetup setup = null)
    {
        return StartWithProgress(levelFile, Progress.CreateDefaultSave(), setup);
    }

    public static GameLogic StartWithProgress(string levelFile, Progress progress, GlobalSetup setup = null, int seed = 1, GameKind gameKind = GameKind.Campaign)
    {
        Host.Reset();
        The.progress = progress;
        The.setup = setup;
        The.gameLogicAbstract = null;
        GlobalSetup.bot = false;
        PintHelper.WasHacked = PintHelper.tampered = false;
        UnityEngine.Random.seed = seed;
        GameScene.Build(Program.LoadLevel(levelFile), gameKind);
        Program.Settle();
        return The.gameLogic;
    }

    public static void Run(string command)
    {
        Assert.Null(Program.Command(command));
        Program.Settle();
    }

    /// <summary>Runs frames until a popup opens, for a minute of game time at most.</summary>
    public static IngamePopup WaitForPopup()
    {
        for (int frame = 0; frame < 1800 && Popup() == null; frame++)
            Host.Step();
        return Popup();
    }

    public static IngamePopup Popup()
    {
        return UnityEngine.Object.FindObjectsOfType<IngamePopup>().SingleOrDefault();
    }
}
