using System;
using System.IO;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game over a fresh save folder and drives it with the example's commands.</summary>
public abstract class Play : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());
    readonly TextWriter console = Console.Out;
    protected readonly StringWriter log = new StringWriter();

    protected Play()
    {
        Console.SetOut(log);
        Commands.Start(saveFolder);
    }

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            var output = Commands.Run(line);
            Assert.False(output.StartsWith("refused") || output.StartsWith("unknown") || output.StartsWith("Exception"), line + ": " + output);
        }
    }

    protected static string Screen => Commands.Show();
    protected static bool Shown(string name) => Engine.Find(name) != null;
    protected static T Get<T>(string name) => Engine.Find(name).GetComponent<T>();

    /// <summary>The text shown by the active object NAME.</summary>
    protected static string Label(string name) => Get<UnityEngine.UI.Text>(name).text;

    /// <summary>From the start menu into a race of the given panel ("Solo" or "Competition") at a level from 1.</summary>
    protected static void StartRace(string kind, int level)
    {
        PlayerPrefs.SetInt((kind == "Solo" ? "soloLevel_" : "competitionLevel_") + (level - 1), 1);
        Do("press PlayButton", "press MonsterShowButton", kind == "Solo" ? "press JamButton" : "press CompetitionsButton",
            "press " + kind + "Level" + level, "wait 0.1");
    }

    /// <summary>Every checkpoint, then through the finish.</summary>
    protected static void Lap(string car = "PlayerCar") =>
        Do("enter " + car + " CheckPoint1", "enter " + car + " CheckPoint2", "enter " + car + " CheckPoint3",
            "enter " + car + " Finish", "exit " + car + " Finish");

    protected static int Count(string name) => Engine.All().Count(g => g.activeInHierarchy && g.name == name);

    public void Dispose()
    {
        Console.SetOut(console);
        Time.timeScale = 1;
        Directory.Delete(saveFolder, true);
    }
}
