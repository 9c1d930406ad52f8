/*
 * Checks the round trip of the map: a first load gives nothing, and saving two chunks writes
 * MapSave.xml into the session's temporary folder, from which a load returns both chunks under
 * their coordinates.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class OldSaveTests
{
    [Fact]
    public void SaveMapWritesMapSaveAndLoadMapReadsTheSameChunksBack()
    {
        using Session session = new Session();
        GameObject go = new GameObject("OldSave");
        OldSaveSystem save = go.AddComponent<OldSaveSystem>();
        save.manager = go.AddComponent<GameManager>();
        Engine.Frame(); // Start sets the path
        // Before any save exists, loading must give an empty map rather than fail.
        Assert.Empty(save.LoadMap());

        save.manager.chunks[new Vector3(3, 0, -2)] = new MapChunk { coordinates = new Vector3(3, 0, -2), chunkName = "SandChunk" };
        save.manager.chunks[new Vector3(0, 0, 1)] = new MapChunk { coordinates = new Vector3(0, 0, 1), chunkName = "Rocks" };
        save.SaveMap();

        Assert.True(session.Exists("MapSave.xml"));
        Dictionary<Vector3, MapChunk> loaded = save.LoadMap();
        // Two distinct coordinate keys were stored, so exactly two chunks must come back.
        Assert.Equal(2, loaded.Count);
        Assert.Equal("SandChunk", loaded[new Vector3(3, 0, -2)].chunkName);
        Assert.Equal(new Vector3(0, 0, 1), loaded[new Vector3(0, 0, 1)].coordinates);
    }
}
