/*
 * A pooled turret projectile that flies along its up axis. It deals random damage between
 * minDamage and maxDamage to the first Enemy-tagged collider it enters, then goes back to its
 * TurretWeapon's pool on a hit or after projectileLifetime.
 */
using UnityEngine;

public class TurretShot : MonoBehaviour {
	public TurretWeapon weapon;
	public float projectileVelocity;
	public float projectileLifetime;
	public int maxDamage;
	public int minDamage;
	void Update () {
		transform.position += transform.up * Time.deltaTime * projectileVelocity;
	}
	void OnTriggerEnter2D(Collider2D collider){
		if (collider.CompareTag (StringsHolder.enemyTag)) {
			collider.SendMessage (StringsHolder.takeDamage, RandomGenerator.RandomInt (minDamage, maxDamage), SendMessageOptions.DontRequireReceiver);
			// Drops the pending lifetime Deactivate, so it cannot fire on this object after reuse.
			CancelInvoke ();
			Deactivate ();
		}
	}
	public void Activate(){
		Invoke ("Deactivate", projectileLifetime);
	}
	void Deactivate(){
		gameObject.SetActive (false);
		weapon.ReturnProjectile (gameObject);
	}
}
