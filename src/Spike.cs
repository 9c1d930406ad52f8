/*
 * A pooled spike that moves along its up axis. It sends fixed damage to any collider it enters,
 * whatever its tag, and returns to its SpikedBug's pool on a hit or after projectileLifetime.
 */
using UnityEngine;

public class Spike : MonoBehaviour {
	public SpikedBug spikedBug;
	public float projectileVelocity;
	public float projectileLifetime;
	public int damage;
	void Update () {
		transform.position += transform.up * Time.deltaTime * projectileVelocity;
	}
	void OnTriggerEnter2D(Collider2D collider){
		collider.SendMessage (StringsHolder.takeDamage, damage, SendMessageOptions.DontRequireReceiver);
		// Drops the pending lifetime Deactivate, so it cannot fire after the spike is reused.
		CancelInvoke ();
		Deactivate ();
	}
	public void Activate(){
		Invoke ("Deactivate", projectileLifetime);
	}
	void Deactivate(){
		gameObject.SetActive (false);
		spikedBug.ReturnSpike (gameObject);
	}
}
