// The scenes, built in code with the objects the scripts look up or are wired to, as the scene
// files would hold them.
using UnityEngine;

public static partial class Scenes
{
    public static void Register()
    {
        Engine.RegisterScene("MainMenu", MainMenu);
        Engine.RegisterScene("WorkScene", () => WorkScene(false));
        Engine.RegisterScene("TestBattle", () => WorkScene(true));
        Engine.RegisterScene("MapScene", MapScene);
    }
}
