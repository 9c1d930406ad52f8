/*
 * Secondary weapon that, when fired, plays its effects and damages enemy colliders inside a circle
 * around it.
 */
using UnityEngine;

public class ElectricShocker : MonoBehaviour
{
	public float shockRadius;

	public int maxShockDamage;
	public int minShockDamage;

	public ParticleSystem particles;
	public LayerMask enemyLayer;

	public AudioSource aud;

	public void ShotSecondaryWeapon()
	{
		particles.Play();
		aud.Play();

		// Each enemy-layer collider within shockRadius of the object's XY position gets its own
		// damage roll.
		foreach (Collider2D coll in Physics2D.OverlapCircleAll(new Vector2(base.transform.position.x, base.transform.position.y), shockRadius, enemyLayer))
		{
			int damage = RandomGenerator.RandomInt(minShockDamage, maxShockDamage);
			coll.gameObject.SendMessage(StringsHolder.takeDamage, damage);
		}
	}
}
