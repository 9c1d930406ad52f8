/*
 * Holds one mission's outcome: the mission type and result flags, the kill, sample and shot
 * counters, and the chunk's income totals.
 */
using UnityEngine;

public class MissionResults : MonoBehaviour {

    public bool fight;
    public bool build;
    public bool defend;

    public bool sucsesfullyDefended;
    public bool sectorCleared;
    public bool outpost;

    public bool droneDestroyed;
    public bool outpostDestroyed;
    public bool shipDestroyed;
    public bool hiveDestroyed;

    public int chunkMetalsIncome = 0;
    public int chunkScienceIncome = 0;

    public int samplesCollected;

    public int bugsKilled;
    public int armoredBugsKilled;
    public int spikedBugsKilled;

    public int shotsFired;

    /// <summary>
    /// The totals are zeroed first so repeated calls do not accumulate. Then every MiningSite's
    /// metalsIncome and every ScienceLab's researchIncome in the scene are summed, so sites
    /// yielding 3 and 5 give 8.
    /// </summary>
    public void CalculateIncomeOfChunk() {

        chunkMetalsIncome = 0;
        chunkScienceIncome = 0;

        MiningSite[] miningSites = FindObjectsOfType<MiningSite>();
        for (int i = 0; i < miningSites.Length; i++) {
            chunkMetalsIncome += miningSites[i].metalsIncome;
        }

        ScienceLab[] scienceLabs = FindObjectsOfType<ScienceLab>();
        for (int i = 0; i < scienceLabs.Length; i++) {
            chunkScienceIncome += scienceLabs[i].researchIncome;
        }
    }

}
