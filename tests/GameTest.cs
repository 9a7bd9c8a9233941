using System;
using System.IO;
using UnityEngine;
using Xunit;

// The stand-in world is one per process, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets a fresh world with its own data folder and a fixed seed, built by the example's
/// scene builders and driven by the example's commands; the speaker's lines are captured.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly Host host;
    protected readonly StringWriter speaker = new StringWriter();
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Engine.Output = speaker;
        Engine.ThrowOnError = true;
        host = new Host(dataPath, 7);
    }

    public void Dispose()
    {
        host.Close();
        Engine.Reset(dataPath);
        Engine.Output = Console.Out;
        Directory.Delete(dataPath, true);
    }

    protected void Run(params string[] commands)
    {
        foreach (string command in commands) host.Execute(command);
    }

    protected string Look() => host.Look();
    protected string Heard => speaker.ToString();

    /// <summary>Starts a new game from the menu, as the Play button does.</summary>
    protected void NewGame()
    {
        Run("tap Play", "wait 4");
        Assert.Equal("NewGame", host.SceneName);
    }

    /// <summary>Places the player at (x, y) facing (dx, dy), then runs a frame.</summary>
    protected void Stand(float x, float y, float dx, float dy)
    {
        CharacterManager.instance.transform.position = new Vector3(x, y, 0);
        CharacterManager.instance.direction = new Vector3(dx, dy, 0);
        host.Frame();
    }

    protected static T Find<T>(string name) where T : Component => GameObject.Find(name).GetComponent<T>();
}
