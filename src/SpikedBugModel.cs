/*
 * Relays a Shot call upward as ShotSpike so the parent SpikedBug fires.
 */
using UnityEngine;

public class SpikedBugModel : MonoBehaviour {
	public void Shot(){
		SendMessageUpwards ("ShotSpike", SendMessageOptions.DontRequireReceiver);
	}
}
