using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs the game as the player does, in a fresh data folder, and keeps what it printed.
/// </summary>
public class Play : IDisposable
{
    static readonly TextWriter console = Console.Out;
    public readonly string Data = Path.Combine(Path.GetTempPath(), "shoe-test-" + Guid.NewGuid().ToString("N"));
    StringWriter output;
    Game game;

    public Play(string web = "http://127.0.0.1:9")
    {
        Directory.CreateDirectory(Data);
        Web = web;
    }

    public string Web { get; }

    /// <summary>Writes PlayerPrefs before the start, as a prefs file in the data folder.</summary>
    public Play Prefs(params string[] lines)
    {
        File.AppendAllLines(Path.Combine(Data, PlayerPrefs.FileName), lines);
        return this;
    }

    /// <summary>Starts (or restarts) the game and runs the frames that load scene 1.</summary>
    public Play Start(int frames = 10)
    {
        output = new StringWriter();
        Console.SetOut(output);
        game = new Game(Data, Web);
        game.Start();
        Run("frames " + frames);
        return this;
    }

    public string Run(params string[] commands)
    {
        int from = output.GetStringBuilder().Length;
        foreach (string c in commands) game.Execute(c);
        return output.ToString().Substring(from);
    }

    public string Output { get { return output.ToString(); } }

    /// <summary>Opens the Load list, loads a saved design and opens a menu, as the player does.</summary>
    public string Design(int indexName, string menu)
    {
        return Run("send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/Load", "frames 1",
            "send UiCanvasMainMenu/Load/Scroll/Content/Button_" + indexName + " ScrollItem.onClickLoad",
            "send UiCanvasMainMenu MenuManager.ShowMenu UiCanvasMainMenu/" + menu);
    }

    public static T Get<T>(string path) { return Game.Find(path).GetComponent<T>(); }

    public void Dispose()
    {
        Console.SetOut(console);
        Assert.Empty(Host.Exceptions);
        Directory.Delete(Data, true);
    }
}
