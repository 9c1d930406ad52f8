/*
 * Spawns one group of bugs around its position for a BugsSpawner. Spawn plays dust and schedules
 * one delayed Invoke per bug: plain bugs first, then armored, then spiked. Each invoked method
 * takes the first ready pooled bug of its kind, activates and restores it, and gives it a target
 * and a minimap mark. It then moves the bug from the spawner's ready list to its active list. Five
 * seconds after Spawn the group hands itself back to the spawner.
 */
using UnityEngine;

public class SpawnedGroupOfBugs : MonoBehaviour {
	public BugsSpawner parent;
	public ParticleSystem dust;
	public void Spawn(int bugs, int armoredBugs, int spikedBugs){
		dust.Play ();
		// Delays add up, so each bug appears 0.1 to 0.2 seconds after the previous one, starting
		// just after one second. For example, three bugs arrive at about 1.15, 1.3 and 1.45
		// seconds.
		float time = 1;
		for (int i = 0; i < bugs; i++) {
			// Reseeds Unity's global random state from the current millisecond plus the loop index
			// before each draw.
			Random.InitState (System.DateTime.Now.Millisecond+i);
			time += Random.Range (0.1f, 0.2f);
			Invoke (StringsHolder.spawnOneBug, time);
		}
		if (armoredBugs > 0) {
			for (int i = 0; i < armoredBugs; i++) {
				Random.InitState (System.DateTime.Now.Millisecond+i);
				time += Random.Range (0.1f, 0.2f);
				Invoke (StringsHolder.spawnOneArmoredBug, time);
			}
		}
		if (spikedBugs > 0) {
			for (int i = 0; i < spikedBugs; i++) {
				Random.InitState (System.DateTime.Now.Millisecond+i);
				time += Random.Range (0.1f, 0.2f);
				Invoke (StringsHolder.spawnOneSpikedBug, time);
			}
		}
		// ReturnGroup is scheduled at five seconds, whatever the count of bugs and the delays
		// above.
		Invoke (StringsHolder.returnGroup, 5f);
	}
	void SpawnOneBug(){
		// If the spawner has stopped spawning or its ready list is empty, this scheduled call
		// spawns nothing.
		if (parent.spawnBugs && parent.readyBugs.Count > 0) {
			parent.readyBugs [0].SetActive (true);
			// Offsets the bug from the group's position by
			// RandomGenerator.RandomPointInCircle(1f).
			parent.readyBugs [0].transform.position = transform.position+RandomGenerator.RandomPointInCircle(1f);
			Bug bug = parent.readyBugs [0].GetComponent<Bug> ();
			bug.RestoreBug ();
			bug.target = parent.FindTargetForBug (bug.transform.position);
			parent.minimap.MarkDynamicEnemyOnMinimap (bug.gameObject);
			parent.activeBugs.Add (parent.readyBugs [0]);
			// Index zero is removed last, so the object added to the active list is the same one
			// taken out of the ready list.
			parent.readyBugs.Remove (parent.readyBugs [0]);
		}
	}
	/// <summary>
	/// Same steps as SpawnOneBug, using the spawner's armored ready and active lists.
	/// </summary>
	void SpawnOneArmoredBug(){
		if (parent.spawnBugs && parent.readyArmoredBugs.Count > 0) {
			parent.readyArmoredBugs [0].SetActive (true);
			parent.readyArmoredBugs [0].transform.position = transform.position+RandomGenerator.RandomPointInCircle(1f);
			ArmoredBug bug = parent.readyArmoredBugs [0].GetComponent<ArmoredBug> ();
			bug.RestoreBug ();
			bug.target = parent.FindTargetForBug (bug.transform.position);
			parent.minimap.MarkDynamicEnemyOnMinimap (bug.gameObject);
			parent.activeArmoredBugs.Add (parent.readyArmoredBugs [0]);
			parent.readyArmoredBugs.Remove (parent.readyArmoredBugs [0]);
		}
	}
	/// <summary>
	/// Same steps as SpawnOneBug, using the spawner's spiked ready and active lists.
	/// </summary>
	void SpawnOneSpikedBug(){
		if (parent.spawnBugs && parent.readySpikedBugs.Count > 0) {
			parent.readySpikedBugs [0].SetActive (true);
			parent.readySpikedBugs [0].transform.position = transform.position+RandomGenerator.RandomPointInCircle(1f);
			SpikedBug bug = parent.readySpikedBugs [0].GetComponent<SpikedBug> ();
			bug.RestoreBug ();
			bug.target = parent.FindTargetForBug (bug.transform.position);
			parent.minimap.MarkDynamicEnemyOnMinimap (bug.gameObject);
			parent.activeSpikedBugs.Add (parent.readySpikedBugs [0]);
			parent.readySpikedBugs.Remove (parent.readySpikedBugs [0]);
		}
	}
	/// <summary>
	/// Invoked by name from Spawn through StringsHolder.returnGroup.
	/// </summary>
	void ReturnGroup(){
		parent.ReturnGroup (this);
	}
}
