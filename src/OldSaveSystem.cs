/*
 * Saves map chunks from the GameManager to MapSave.xml in Unity's persistent data folder, and
 * rebuilds them as a dictionary keyed by coordinates. Start must run first because it sets the
 * folder path, and the component stays alive across scene loads. SaveMap writes one mapChunk
 * element per chunk, and LoadMap reads those elements back.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Xml.Linq;

public class OldSaveSystem : MonoBehaviour
{

    [SerializeField]
    public GameManager manager;
    public string path;

    void Start()
    {
        // The folder is set only here, so save and load calls made before Start do not point into
        // the persistent data folder.
        path = Application.persistentDataPath;
        DontDestroyOnLoad(this);
    }

    public void SaveGame()
    {
        if (File.Exists(path + "/Save.xml"))
        {
            File.Delete(path + "/Save.xml");
        }
        XElement content = new XElement("save");
    }

    public void SaveMap()
    {
        if (File.Exists(path + "/MapSave.xml"))
        {
            File.Delete(path + "/MapSave.xml");
        }
        XElement content = new XElement("save");

        Dictionary<Vector3, MapChunk> chunks = manager.chunks;

        foreach (Vector3 chunk in chunks.Keys)
        {
            // Only x and z are stored and y is dropped; for example, a chunk at (16, 5, 32) is
            // saved as 16 and 32 and loads back as (16, 0, 32).
            XAttribute coordinateX = new XAttribute("coordinateX", chunks[chunk].coordinates.x.ToString());
            XAttribute coordinateZ = new XAttribute("coordinateZ", chunks[chunk].coordinates.z.ToString());
            XAttribute name = new XAttribute("chunkName", chunks[chunk].chunkName);
            XElement mapChunk = new XElement("mapChunk", coordinateX, coordinateZ, name);
            content.Add(mapChunk);
        };
        File.WriteAllText(path + "/MapSave.xml", content.ToString());
    }

    public Dictionary<Vector3,MapChunk> LoadMap()
    {
        Dictionary<Vector3, MapChunk> chunks = new Dictionary<Vector3, MapChunk>();

        if (File.Exists(path + "/MapSave.xml"))
        {
            XElement save = XDocument.Parse(File.ReadAllText(path + "/MapSave.xml")).Element("save");
            foreach(var mapchunk in save.Elements("mapChunk"))
            {
                MapChunk chunk = new MapChunk();

                // float.Parse here and ToString in SaveMap both use the current culture's number
                // format.
                float chunkCoordinatex = float.Parse(mapchunk.Attribute("coordinateX").Value);
                float chunkCoordinatez = float.Parse(mapchunk.Attribute("coordinateZ").Value);
                // Keys are rebuilt from the saved coordinates with y set to 0, so two saved chunks
                // that share x and z make Add throw.
                Vector3 chunkCoordinates = new Vector3(chunkCoordinatex, 0, chunkCoordinatez);
                string chunkName = mapchunk.Attribute("chunkName").Value;

                chunk.coordinates = chunkCoordinates;
                chunk.chunkName = chunkName;
                chunks.Add(chunkCoordinates, chunk);
            }
        }
        return chunks;
    }

    public void DeleteSaves()
    {
        // File.Delete does not throw when the file is absent.
        File.Delete(path + "/Save.xml");
        File.Delete(path + "/MapSave.xml");
    }
}
