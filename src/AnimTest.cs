/*
 * Fires the "attack" trigger on the assigned Animator whenever Test is called.
 */
using UnityEngine;

public class AnimTest : MonoBehaviour {

	public Animator anim;
	public void Test () {
		anim.SetTrigger ("attack");
	}
}
