// The Resources prefabs, one builder a path the scripts load, registered with the engine.
using UnityEngine;

public static partial class Prefabs
{
    public static void Register()
    {
        RegisterWork();
        RegisterMap();
        RegisterBuild();
    }
}
