using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in's state is static: one scene at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh scene built by the example in a fresh data folder, driven by the commands a user types;
/// what they print is kept. Disposing checks that nothing threw, then unloads the scene.
/// </summary>
sealed class Session : IDisposable
{
    public readonly string Dir;
    public readonly BikeScene Scene;
    private readonly StringWriter _output = new StringWriter();
    private readonly TextWriter _console = Console.Out;
    private readonly bool _ownsDir;

    public Session(string dir = null)
    {
        _ownsDir = dir == null;
        Dir = dir ?? Path.Combine(Path.GetTempPath(), "bike-tests-" + Guid.NewGuid().ToString("N"));
        Console.SetOut(_output);
        Scene = BikeScene.Build(Dir);
    }

    /// <summary>Runs the commands and returns what they printed.</summary>
    public string Do(params string[] commands)
    {
        int start = _output.GetStringBuilder().Length;
        foreach (string command in commands)
            Scene.Run(command);
        return _output.ToString().Substring(start);
    }

    /// <summary>The text of the active label at that path, or null when it is not on the screen.</summary>
    public string Label(string path)
    {
        string line = Do("screen").Split('\n').FirstOrDefault(l => l.StartsWith(path + ": "));
        return line == null ? null : line.Substring(path.Length + 2).TrimEnd('\r');
    }

    /// <summary>An object at that path, active or not.</summary>
    public GameObject Find(string path)
    {
        return EngineHost.Roots.SelectMany(BikeScene.All).FirstOrDefault(go => BikeScene.PathOf(go) == path);
    }

    public static PersistenceEngine Save
    {
        get { return MonoSingleton<PersistenceEngine>.Instance; }
    }

    /// <summary>Starts a race from the title and rides until it is under way.</summary>
    public void StartRace()
    {
        Do("click TitleScreen ButtonStart", "frames 60");
    }

    /// <summary>Holds the finger for that many frames, then lands.</summary>
    public void Flip(int frames)
    {
        Do("press", "frames " + frames, "release", "touch Ground");
    }

    public void Dispose()
    {
        string[] errors = EngineHost.Errors.ToArray();
        EngineHost.Unload();
        Console.SetOut(_console);
        if (_ownsDir && Directory.Exists(Dir))
            Directory.Delete(Dir, true);
        Assert.Empty(errors);
    }
}
