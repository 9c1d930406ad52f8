/*
 * A trigger zone around a SpikedBug. A Player or PlayerObject entering it becomes the bug's target
 * and puts the bug into close range. When the current target leaves, TargetNotClose is sent up the
 * hierarchy.
 */
using UnityEngine;

public class SpikedBugAttackZone : MonoBehaviour {
	public SpikedBug spikedBug;
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.gameObject.CompareTag(StringsHolder.playerTag)) {
			// Any qualifying entrant replaces the current target, even while another is already in
			// range.
			if (spikedBug.target != collider.gameObject.transform)
				spikedBug.target = collider.gameObject.transform;
			spikedBug.TargetCloseEnough ();
		} else if (collider.gameObject.CompareTag (StringsHolder.playerObjectTag)) {
			if (spikedBug.target != collider.gameObject.transform)
				spikedBug.target = collider.gameObject.transform;
			spikedBug.TargetCloseEnough ();
		}
	}
	void OnTriggerExit2D(Collider2D collider){
		// Only leaving of the current target ends close range.
		if (collider.transform == spikedBug.target) {
			SendMessageUpwards ("TargetNotClose", SendMessageOptions.DontRequireReceiver);
		}
	}
}
