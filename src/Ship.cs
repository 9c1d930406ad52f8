/*
 * On Death the camera follows the ship. Three seconds later the mission is flagged ship-destroyed,
 * the controls hide, all bugs deactivate, and MissionFinished runs two seconds after that.
 */
using UnityEngine;

public class Ship : MonoBehaviour {
	public void Death(){
		FindObjectOfType<CameraFollow> ().target = transform;
		Invoke ("FinishMission", 3f);
	}
	void FinishMission(){
		FindObjectOfType<MissionResults> ().shipDestroyed = true;
		UIManager manager = FindObjectOfType<UIManager> ();
		manager.HideControls ();
		manager.Invoke ("MissionFinished", 2);
		FindObjectOfType<BugsSpawner> ().DeactivateAllBugs ();
	}
}
