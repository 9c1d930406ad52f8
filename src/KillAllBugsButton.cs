/*
 * Ends the sector at once: marks it cleared, zeroes the spawner's neuron count, sets samples
 * collected to 1000 and fires the spawner's hive or all-bugs completion.
 */
using UnityEngine;

public class KillAllBugsButton : MonoBehaviour
{
    public void KillAlllBugs()
    {
        BugsSpawner spawner = GameObject.Find("LevelGenerator").GetComponent<BugsSpawner>();
        FindObjectOfType<MissionResults>().sectorCleared = true;
        spawner.neuronsCount = 0;
        spawner.samplesCollected = 1000;
        if (spawner.hive != null)
        {
            spawner.HiveDestroyed();
        }
        else{
            spawner.AllBugsEliminated();
        }

    }
}
