/*
 * An automatic turret. After Initialise it asks BugsSpawner for a target every second. Update
 * snaps turretView toward the target, rotates the turret toward that view at rotationSpeed and
 * copies the rotation to the shadow. It fires once aligned and in range. A target that has become
 * inactive causes an immediate retarget.
 */
using UnityEngine;

public class Turret : MonoBehaviour {
	public float range;
	public float rotationSpeed;
	public TurretWeapon weapon;
	public Transform turretShadow;
	public Transform target;
	public Transform turretView;
	public Transform turret;
	public BugsSpawner bugsSpawner;
	bool canAttack;
	bool cooldown;
	public bool active = false;
	public void Initialise () {
		bugsSpawner = FindObjectOfType<BugsSpawner> ();
		InvokeRepeating ("FindTarget", 1, 1);
	}
	void Update () {
		Vector3 turretAngle = turret.eulerAngles;
		// MoveTowardsAngle takes the shorter way round, so from 350 to 10 degrees it turns 20
		// degrees forward, not 340 back.
		float angle = Mathf.MoveTowardsAngle(turretAngle.z, turretView.eulerAngles.z, rotationSpeed*Time.deltaTime);
		turret.eulerAngles = new Vector3 (0f, 0f, angle);
		turretShadow.rotation = turret.rotation;
		if (target) {
			if (target.gameObject.activeSelf) {
				turretView.transform.up = (target.position - transform.position).normalized;
				if (Vector3.Angle (turret.up, turretView.up) < 10f) //если направление на цель отличается на угол меньше 10, атакуем
					Attack ();
			} else FindTarget ();
		}
	}
	public void FindTarget(){
		// When the spawner is not spawning, the old target is kept.
		if (bugsSpawner.spawnBugs) {
			target = bugsSpawner.FindTargetForTurret (transform.position);
		}
	}
	public void Attack(){
		// Range is checked here rather than in targeting, so a distant target is still tracked but
		// not fired on.
		if ((transform.position - target.position).magnitude < range) {
			weapon.ShotWeapon ();
		}
	}
	public void Death(){
		Instantiate (Resources.Load <GameObject>("Explosions/SmallExplosion"), transform.position, Quaternion.identity);
	}
	public void TurnOff(){
		active = false;
	}
	public void TurnOn(){
		active = true;
	}
}
