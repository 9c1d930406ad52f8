/*
 * Fires the animator's startWalking or attack trigger from Walk or Attack.
 */
using UnityEngine;

public class TestScript : MonoBehaviour {

	public Animator anim;
	public void Walk () {
		anim.SetTrigger ("startWalking");
	}
	public void Attack () {
		anim.SetTrigger ("attack");
	}
}
