// The prefabs the map loads: the chunk and what stands on it, threat levels, the bugs swarm and its
// attack marker, the game finished screen and the map tutorials.
using UnityEngine;

public static partial class Prefabs
{
    /// <summary>
    /// Registers the map's prefabs; as in the building set, each path maps to a lambda that builds
    /// the object.
    /// </summary>
    static void RegisterMap()
    {
        Engine.RegisterPrefab("SandChunk", () =>
        {
            GameObject go = Kit.Obj("SandChunk");
            // The chunk script keeps a reference to its BlackSquare child.
            go.Add<Chunk>().blackSquare = Kit.Obj("BlackSquare", go.transform);
            return go;
        });
        // The ship and outpost markers share MapRadar, so both carry the player tag and a vision
        // radius of 2.
        Engine.RegisterPrefab("OnChunkObjects/ShipOnChunk", () => MapRadar("ShipOnChunk"));
        Engine.RegisterPrefab("OnChunkObjects/OutpostOnChunk", () => MapRadar("OutpostOnChunk"));
        // The foreach variable is fresh on each pass, so each lambda builds an object with its own
        // name rather than the last one.
        foreach (string name in new[] { "RocksOnChunk1", "RocksOnChunk2", "RocksOnChunk3", "MetalsSourceOnChunk", "HiveNeuronsOnChunk1", "HiveNeuronsOnChunk2", "HiveNeuronsOnChunk3" })
            Engine.RegisterPrefab("OnChunkObjects/" + name, () => Kit.Obj(name));
        Engine.RegisterPrefab("OnChunkObjects/HiveOnChunk", () =>
        {
            GameObject go = Kit.Obj("HiveOnChunk");
            // The hive's script is given 5 for daysToSwarm.
            go.Add<HiveOnMap>().daysToSwarm = 5;
            return go;
        });
        // name is declared inside the loop body, so each of ThreatLevel1 to ThreatLevel5 captures
        // its own value. A variable shared across passes would leave all five building the last
        // name.
        for (int i = 1; i <= 5; i++)
        {
            string name = "ThreatLevel" + i;
            Engine.RegisterPrefab("ThreatLevels/" + name, () => Kit.Obj(name));
        }
        Engine.RegisterPrefab("Enemies/BugsSwarm", () =>
        {
            BugsSwarm swarm = Kit.Obj("BugsSwarm").Add<BugsSwarm>();
            swarm.pointer = Kit.Obj("Pointer", swarm.transform);
            swarm.threatLevelText = Kit.Obj("ThreatLevelText", swarm.transform).Add<TextMesh>();
            // TextMesh draws through a MeshRenderer, so one is added to the same object.
            swarm.threatLevelText.gameObject.Add<MeshRenderer>();
            // The swarm script is given 3 for refreshTargetPeriod.
            swarm.refreshTargetPeriod = 3;
            return swarm.gameObject;
        });
        Engine.RegisterPrefab("AttackOnPlayerChunk", () => Kit.Obj("AttackOnPlayerChunk"));
        // The five texts are created without content and stacked from y 600 down to 300, with a
        // gap after ResultText.
        Engine.RegisterPrefab("Screens/GameFinishedScreen", () =>
        {
            Animator screen = Kit.Panel("GameFinishedScreen", null);
            Kit.Text("ResultText", screen.transform, 640, 600);
            Kit.Text("KilledBugs", screen.transform, 640, 480);
            Kit.Text("KilledArmoredBugs", screen.transform, 640, 420);
            Kit.Text("CollectedSamples", screen.transform, 640, 360);
            Kit.Text("ShotsFired", screen.transform, 640, 300);
            return screen.gameObject;
        });
        foreach (string name in new[] { "MapOverallTutorial", "Map2OverallTutorial", "Map3OverallTutorial" }) Tutorial(name);
    }

    static GameObject MapRadar(string name)
    {
        GameObject go = Kit.Obj(name);
        // The player tag comes from StringsHolder rather than a literal.
        go.tag = StringsHolder.playerObjectTag;
        go.Add<Radar>().visionRadius = 2;
        return go;
    }
}
