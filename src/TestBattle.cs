/*
 * On start, calls StartDefend(Vector3.down, 3) on the scene's BugsSpawner and initialises every
 * Turret in the scene.
 */
using UnityEngine;

public class TestBattle : MonoBehaviour {

	void Start () {
		FindObjectOfType<BugsSpawner> ().StartDefend (Vector3.down, 3);
		Turret[] turrets = FindObjectsOfType<Turret> ();
		if (turrets.Length > 0) {
			for (int i = 0; i < turrets.Length; i++) {
				turrets [i].Initialise ();
			}
		}
	}
}
