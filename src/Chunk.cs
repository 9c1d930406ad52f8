/*
 * Holds one map chunk's state: swarm presence and reservation, exploration, outpost and attack
 * flags, and resource and threat figures. It also toggles the chunk's threat image and fog square.
 * BugsSwarm reads and writes these fields directly as swarms move.
 */
using UnityEngine;
using UnityEngine.UI;

public class Chunk : MonoBehaviour
{
    public GameObject bugsThreatImage;
    public GameObject blackSquare;
    public BugsSwarm bugsSwarm;
    /// <summary>
    /// Set by a swarm that has chosen this chunk as its next step, so other swarms avoid it.
    /// </summary>
    public bool swarmComing;
    public bool visited;
    public bool landingZone;
    public bool outpost;
    public bool revealed;
    public bool underAttack;
    public int metalsAmount;
    public int rocksAmount;
    public float rockAreasAverageSize;
    public int bugsThreatLevel;
    public int neuronsAmount;
    public int hivesAmount;
    /// <summary>
    /// Threat levels outside 1 to 8 leave the image untouched.
    /// </summary>
    public void TurnOffThreatImage()
    {
        if (bugsThreatLevel > 0 && bugsThreatLevel <= 8)
            bugsThreatImage.SetActive(false);
    }

    public void TurnOnThreatImage()
    {
        if (bugsThreatLevel > 0 && bugsThreatLevel <= 8)
            bugsThreatImage.SetActive(true);
    }

    /// <summary>
    /// An unscanned chunk is covered again, but revealed is never cleared here, so a chunk once
    /// revealed stays marked.
    /// </summary>
    public void UpdateIntel(bool scanned)
    {
        if (!scanned)
        {
            blackSquare.SetActive(true);
        }
        else
        {
            revealed = true;
            DeactivateBlackSquare();
        }
    }

    public void DeactivateBlackSquare()
    {
        blackSquare.SetActive(false);
    }

    /// <summary>
    /// Copies state onto another chunk. swarmComing and hivesAmount are not copied, and both chunks
    /// end up referencing the same swarm.
    /// </summary>
    public void MakeCopy(Chunk copy)
    {
        copy.rocksAmount = rocksAmount;
        copy.rockAreasAverageSize = rockAreasAverageSize;
        copy.bugsThreatLevel = bugsThreatLevel;
        copy.neuronsAmount = neuronsAmount;
        copy.visited = visited;
        copy.revealed = revealed;
        copy.outpost = outpost;
        copy.landingZone = landingZone;
        copy.underAttack = underAttack;
        copy.bugsSwarm = bugsSwarm;
        copy.metalsAmount = metalsAmount;
    }
}
