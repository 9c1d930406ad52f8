/*
 * Keeps the strategic map of chunk objects in two dictionaries keyed by whole-number position, one
 * holding the GameObjects and one their Chunk scripts. GenerateNewMap builds the starting column
 * at x = 0: a landing zone with the ship at y = -1 and three contaminated chunks with threat 1 to
 * 3 above it. A bug swarm starts at (0, 2). SelectChunk picks which area panel the UI shows from
 * the chunk's state, and RefreshMap reveals chunks within each radar's range.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapManager : MonoBehaviour
{
    public HeightsGenerator heightsGenerator;
    public MapUIManager uimanager;

    public GameObject selectedChunk;
    public GameObject selectedChunkImage;

    public float resourcePersistance;
    public float resourceLacunarity;
    public float resourceScale;

    /// <summary>
    /// Dictionary lookups use Vector3.Equals, which compares exactly, so positions must be rounded
    /// before lookup. Both dictionaries get the same keys, and SelectChunk checks chunks and then
    /// indexes chunksScripts.
    /// </summary>
    public Dictionary<Vector3, GameObject> chunks = new Dictionary<Vector3, GameObject>();
    public Dictionary<Vector3, Chunk> chunksScripts = new Dictionary<Vector3, Chunk>();

    /// <summary>
    /// After the first selection, switching chunks hides the other panels and shows the new one
    /// after 1 s instead of at once.
    /// </summary>
    bool selected;

    public void GenerateNewMap()
    {
        Vector3 chunkPos = 1f * new Vector3(0f, -1f, 0f);
        GameObject chunk = Instantiate(Resources.Load<GameObject>("SandChunk"), chunkPos, Quaternion.identity, transform);
        ProductionChunk prodchunk = chunk.AddComponent<ProductionChunk>();
        prodchunk.metalsProduction = 5;
        prodchunk.scienceProduction = 0;
        Chunk chunkscript = chunk.GetComponent<Chunk>();
        chunkscript.bugsThreatLevel = 0;
        chunkscript.landingZone = true;
        chunkscript.visited = true;
        GameObject ship = Instantiate(Resources.Load<GameObject>("OnChunkObjects/ShipOnChunk"), chunk.transform);
        ship.transform.localPosition = Vector3.zero;
        ship.name = "ShipOnChunk";

        // Dictionary.Add throws on a duplicate key, so a second call without clearing both
        // dictionaries throws.
        chunks.Add(chunkPos, chunk);
        chunksScripts.Add(chunkPos, chunkscript);

        GameProgress progress = GameObject.Find("GameProgress").GetComponent<GameProgress>();

        chunkPos = 1f * new Vector3(0f, 0f, 0f);
        chunk = Instantiate(Resources.Load<GameObject>("SandChunk"), chunkPos, Quaternion.identity, transform);
        chunkscript = chunk.GetComponent<Chunk>();
        chunkscript.visited = false;
        chunkscript.rocksAmount = 7;
        chunkscript.rockAreasAverageSize = 7f;
        chunkscript.bugsThreatLevel = 1;
        chunkscript.bugsThreatImage = Instantiate(Resources.Load<GameObject>("ThreatLevels/ThreatLevel1"), chunk.transform);
        chunkscript.bugsThreatImage.transform.localPosition = Vector3.zero;
        Instantiate(Resources.Load<GameObject>("OnChunkObjects/RocksOnChunk2"), chunk.transform).transform.localPosition = Vector3.zero;

        chunks.Add(chunkPos, chunk);
        chunksScripts.Add(chunkPos, chunkscript);

        chunkPos = 1f * new Vector3(0f, 1f, 0f);
        chunk = Instantiate(Resources.Load<GameObject>("SandChunk"), chunkPos, Quaternion.identity, transform);
        chunkscript = chunk.GetComponent<Chunk>();
        chunkscript.visited = false;
        chunkscript.rocksAmount = 9;
        chunkscript.rockAreasAverageSize = 5f;
        chunkscript.bugsThreatLevel = 2;
        chunkscript.bugsThreatImage = Instantiate(Resources.Load<GameObject>("ThreatLevels/ThreatLevel2"), chunk.transform);
        chunkscript.bugsThreatImage.transform.localPosition = Vector3.zero;
        Instantiate(Resources.Load<GameObject>("OnChunkObjects/RocksOnChunk1"), chunk.transform).transform.localPosition = Vector3.zero;

        chunks.Add(chunkPos, chunk);
        chunksScripts.Add(chunkPos, chunkscript);

        chunkPos = 1f * new Vector3(0f, 2f, 0f);
        chunk = Instantiate(Resources.Load<GameObject>("SandChunk"), chunkPos, Quaternion.identity, transform);
        chunkscript = chunk.GetComponent<Chunk>();
        chunkscript.visited = false;
        chunkscript.rocksAmount = 8;
        chunkscript.rockAreasAverageSize = 6f;
        chunkscript.bugsThreatLevel = 3;
        chunkscript.bugsThreatImage = Instantiate(Resources.Load<GameObject>("ThreatLevels/ThreatLevel3"), chunk.transform);
        chunkscript.bugsThreatImage.transform.localPosition = Vector3.zero;
        Instantiate(Resources.Load<GameObject>("OnChunkObjects/RocksOnChunk1"), chunk.transform).transform.localPosition = Vector3.zero;
        chunks.Add(chunkPos, chunk);
        chunksScripts.Add(chunkPos, chunkscript);

        // The swarm is linked to the threat-3 chunk at (0, 2) through that chunk's bugsSwarm
        // field.
        BugsSwarm swarm = Instantiate(Resources.Load<GameObject>("Enemies/BugsSwarm"), 1f * new Vector3(0f, 2f, 0f), Quaternion.identity).GetComponent<BugsSwarm>();
        swarm.Initialize(1f*new Vector3(0f, 0f, 0f), 2, new Vector3(0f,2f,0f));
        swarm.mapManager = FindObjectOfType<MapManager>();
        chunksScripts[new Vector3(0f, 2f, 0f)].bugsSwarm = swarm;

        // Matches the three chunks given a threat level above 0.
        progress.contaminatedChunks = 3;
    }

    /// <summary>
    /// Only revealed chunks react. For example, a revealed chunk with threat 2 that is not under
    /// attack shows the enter panel at once on the first selection; later, the defend and build
    /// panels are hidden and the enter panel follows after 1 s. A negative threat level only moves
    /// the highlight. A position with no chunk moves the highlight away and hides all three panels.
    /// </summary>
    public void SelectChunk(Vector3 chunkPosition)
    {
        if (chunks.ContainsKey(chunkPosition))
        {
            if (chunksScripts[chunkPosition].revealed)
            {
                if (chunksScripts[chunkPosition].bugsThreatLevel > 0)
                {
                    if (chunksScripts[chunkPosition].underAttack)
                    {
                        selectedChunk = chunks[chunkPosition];
                        // Cancels a delayed panel from an earlier click, so only the latest
                        // selection's panel appears.
                        CancelInvoke();
                        if (!selected)
                        {
                            selected = true;
                            SelectedChunkUnderAttack();
                        }
                        else
                        {
                            uimanager.HideEnterArea();
                            uimanager.HideBuildInArea();
                            Invoke("SelectedChunkUnderAttack", 1f);
                        }
                    }
                    else
                    {
                        selectedChunk = chunks[chunkPosition];
                        CancelInvoke();
                        if (!selected)
                        {
                            selected = true;
                            SelectedContaminatedChunk();
                        }
                        else
                        {
                            uimanager.HideDefendArea();
                            uimanager.HideBuildInArea();
                            Invoke("SelectedContaminatedChunk", 1f);
                        }
                    }
                } else if (chunksScripts[chunkPosition].bugsThreatLevel == 0)
                {
                    selectedChunk = chunks[chunkPosition];
                    CancelInvoke();
                    if (!selected)
                    {
                        selected = true;
                        SelectedChunkToBuild();
                    }
                    else
                    {
                        uimanager.HideEnterArea();
                        uimanager.HideDefendArea();
                        Invoke("SelectedChunkToBuild", 1f);
                    }
                }
            
                selectedChunkImage.transform.position = chunkPosition;
            }
        }
        else
        {
            // Parks the highlight far off-screen at (1000, 1000).
            selectedChunkImage.transform.position = 1000f * new Vector3(1f, 1f, 0);
            if (selectedChunk != null)
            {
                selectedChunk = null;
                uimanager.HideEnterArea();
                uimanager.HideBuildInArea();
                uimanager.HideDefendArea();
                CancelInvoke();
            }
        }
    }

    /// <summary>
    /// For each radar it scans a square of offsets from -visionRadius to visionRadius and keeps
    /// those no farther than visionRadius from the radar. With radius 1 that is the centre and four
    /// neighbours; the corners at √2 are dropped. The distance is measured from the radar's own
    /// position to the rounded point.
    /// </summary>
    public void RefreshMap()
    {
        Radar[] radars = FindObjectsOfType<Radar>();
        for (int j=0; j<radars.Length; j++)
        {
            for (int i = -radars[j].visionRadius; i <= radars[j].visionRadius; i++)
            {
                for (int k = -radars[j].visionRadius; k <= radars[j].visionRadius; k++)
                {
                    Vector3 distantVector = 1f * new Vector3(i, k, 0f);
                    Vector3 pointToCheck = RandomGenerator.RoundVector3(radars[j].transform.position + distantVector);
                    if ((pointToCheck-radars[j].transform.position).magnitude <= radars[j].visionRadius && chunks.ContainsKey(pointToCheck))
                    {
                        chunks[pointToCheck].GetComponent<Chunk>().UpdateIntel(true);
                    }
                }
            }
        }
    }

    private void SelectedContaminatedChunk()
    {
        uimanager.ShowEnterArea();
    }

    private void SelectedChunkToBuild()
    {
        uimanager.ShowBuildInArea();
    }

    private void SelectedChunkUnderAttack()
    {
        uimanager.ShowDefendArea();
    }
}
