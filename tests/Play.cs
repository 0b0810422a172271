using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in keeps its state in statics: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the game over a fresh save folder and drives it with the example's commands.</summary>
public abstract class Play : IDisposable
{
    protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid());

    protected Play() => Commands.Start(saveFolder);

    protected static void Do(params string[] lines)
    {
        foreach (var line in lines)
        {
            var output = Commands.Run(line);
            Assert.False(output.StartsWith("refused") || output.StartsWith("unknown") || output.StartsWith("Exception"), line + ": " + output);
        }
    }

    protected static string Screen => Commands.Show();

    /// <summary>The text shown by the active object NAME.</summary>
    protected static string Label(string name) => StandIn.Engine.Find(name).GetComponent<UnityEngine.UI.Text>().text;

    public void Dispose()
    {
        Time.timeScale = 1;
        Directory.Delete(saveFolder, true);
    }
}
