// The example plays Unity's part: it registers the scenes and prefabs, loads the first scene and
// turns typed player input into taps, drags, slider moves and frames.
using System;
using UnityEngine;

public static class Program
{
    public static int Main(string[] args)
    {
        Player player = Player.Start(args.Length > 0 ? args[0] : "MainMenu", Console.Out);
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) player.Execute(line);
        return 0;
    }
}
