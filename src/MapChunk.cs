using UnityEngine;

/// <summary>
/// One chunk of the map as the old map save writes and reads it.
/// </summary>
public class MapChunk {
    public Vector3 coordinates;
    public string chunkName;
}
