// Runs the example the way a player does: a scene loaded through the stand-in, typed commands,
// saves in a temporary folder. The engine is one per process, so the tests run one at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Session : IDisposable
{
    public readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
    private readonly StringWriter output = new StringWriter();
    private Player player;

    public Session() { Directory.CreateDirectory(SaveFolder); Application.persistentDataPath = SaveFolder; }

    public Session Start(string scene = "MainMenu") { player = Player.Start(scene, output); return this; }

    /// <summary>Types the commands, one a line, and returns what they printed.</summary>
    public string Type(params string[] commands)
    {
        output.GetStringBuilder().Clear();
        foreach (string command in commands) player.Execute(command);
        return output.ToString();
    }

    public string Show(string name = null) { return Player.Show(name); }
    public string File(string name) { return System.IO.File.ReadAllText(Path.Combine(SaveFolder, name)); }
    public bool Exists(string name) { return System.IO.File.Exists(Path.Combine(SaveFolder, name)); }

    public void Dispose() { Engine.Reset(); Directory.Delete(SaveFolder, true); }
}
