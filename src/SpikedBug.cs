/*
 * Drives a ranged bug as a set of flags checked in Update. It walks straight at its target and
 * detours around obstacles, or around stopped mates it bumps into. When its attack zone reports
 * the target close, it stops, faces the target and attacks on a cooldown. SpikedBugModel.Shot,
 * sent upward, reaches ShotSpike, which fires a spike from a pool built in Start and refilled
 * through ReturnSpike. BugsSpawner supplies targets, takes the bug back on Death and reactivates
 * it through RestoreBug. selfContact mirrors closeEnough and goingAroundMate so other bugs can
 * read them.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpikedBug : MonoBehaviour {
	public BugsSpawner parent;
	public float attackCooldown;

	public float moveSpeed;
	public BugsContactScript contact;
	public BugsContactScript selfContact;
	public Animator anim;
	public Transform target;
	public Vector3 goAroundTarget;
	public Vector3 matePosition;
	public AudioSource stepSounds;
	public bool closeEnough;
	public bool goingAroundObstacle;
	public bool goingAroundMate;
	public bool movingToTarget;
	public bool movingSlowly;
	public bool cooldown;
	public bool dead;
	private float speed;
	private float timeSpentGoingAround;
	private RaycastHit2D hit;
	/// <summary>
	/// Side lookup for the sidestep in GoAroundObstacle: index 0 gives +1 and index 1 gives -1.
	/// </summary>
	private int[] direction = new int[2];

	public Transform spikesShootPoint;
	public int spikesPoolCount;
	public float spikesSpread;
	/// <summary>
	/// Inactive spikes; ShotSpike always fires index 0.
	/// </summary>
	public List<GameObject> spikesPool = new List<GameObject>();
	public List<GameObject> activeSpikes = new List<GameObject>();
	void Start () {
		InitSpikes ();
		// speed is copied from moveSpeed only here, so Setup affects movement only if it runs
		// before Start.
		speed = moveSpeed;
		direction[0] = 1;
		direction[1] = -1;
		StalkTarget ();
	}
	void Update () {
		if (!dead) {
			// A missing or destroyed target is replaced by the spawner's pick for the current
			// position.
			if (target == null) {
				target = parent.FindTargetForBug (transform.position);
			}
			if (goingAroundObstacle) {
				transform.up = goAroundTarget - transform.position;
				transform.position = Vector3.MoveTowards (transform.position, goAroundTarget, speed * Time.deltaTime);
				timeSpentGoingAround += Time.deltaTime;
				// After one second of detouring, the bug heads for the target if the line to it is
				// clear. Otherwise it picks a new detour point three units ahead.
				if (timeSpentGoingAround > 1f) {
					if (SeeTarget ())
						StalkTarget ();
					else
						GoAroundObstacle ();
				}
			} else if (goingAroundMate) {
				transform.up = goAroundTarget - transform.position;
				transform.position = Vector3.MoveTowards (transform.position, goAroundTarget, speed * Time.deltaTime);
				timeSpentGoingAround += Time.deltaTime;
				// Mate detours last two seconds. Both flags are cleared before the ray toward the
				// target is checked, and a blocked ray starts a fresh sidestep.
				if (timeSpentGoingAround > 2f) {
					goingAroundMate = false;
					selfContact.goingAroundMate = false;
					if (FreeForward ())
						StalkTarget ();
					else
						GoAroundMate ();
				}
			} else if (movingToTarget && target) {
				transform.up = target.position - transform.position;
				transform.position = Vector3.MoveTowards (transform.position, target.position, speed * Time.deltaTime);
			}
			// Runs after movement in the same frame. The bug turns to the target and attacks
			// whenever no cooldown is pending.
			if (closeEnough && !dead) {
				transform.up = target.position - transform.position;
				if (!cooldown)
					Attack ();
			}
		}
	}
	/// <summary>
	/// Picks a detour point relative to the bug's heading. When already detouring, the point is
	/// three units forward with up to 0.4 sideways. On a first obstacle hit it is 1.5 units left or
	/// right and 0.1 back. Range(-0.5, 1.5) rounded gives index 0 or 1, choosing the side.
	/// </summary>
	void GoAroundObstacle(){
		anim.SetBool (StringsHolder.walk, true);
		if (!stepSounds.isPlaying)
			stepSounds.Play ();
		timeSpentGoingAround = 0;
		movingToTarget = false;
		float offset = 0;
		float offsetForward = 0;
		// Seeding from the current millisecond means bugs that detour in the same millisecond draw
		// the same offsets.
		Random.InitState (System.DateTime.Now.Millisecond);
		if (goingAroundObstacle) {
			offset = Random.Range (-0.4f, 0.4f);
			Random.InitState (System.DateTime.Now.Millisecond + 1);
			offsetForward = 3f;
		} else {
			offset = direction [Mathf.RoundToInt (Random.Range (-0.5f, 1.5f))]*1.5f;
			Random.InitState (System.DateTime.Now.Millisecond+1);
			offsetForward = -0.1f;
		}
		// transform.right moves the point sideways by offset, and transform.up moves it along the
		// heading by offsetForward.
		goAroundTarget = transform.position + transform.up * offsetForward + transform.right * offset;
		goingAroundObstacle = true;
	}
	void GoAroundMate(){
		movingToTarget = false;
		goingAroundMate = true;
		selfContact.goingAroundMate = true;
		timeSpentGoingAround = 0;
		// Rotating the direction to the target by 90 degrees about Z gives a point two units to
		// the left. For example, a target straight up, direction (0,1), gives a sidestep of
		// (-2,0).
		var sidestep = Quaternion.Euler(0,0,90)* (target.position - transform.position).normalized * 2f; 
		goAroundTarget = sidestep + transform.position;
	}
	void StalkTarget(){
		// Acts only when not already heading for the target. It clears goingAroundObstacle but
		// leaves goingAroundMate unchanged.
		if (!movingToTarget) {
			anim.SetBool (StringsHolder.walk, true);
			if (!stepSounds.isPlaying)
				stepSounds.Play ();
			goingAroundObstacle = false;
			movingToTarget = true;
		}
	}
	/// <summary>
	/// Called by SpikedBugAttackZone when a player or player object enters range. It stops walking,
	/// so Update switches to facing and attacking.
	/// </summary>
	public void TargetCloseEnough(){
		anim.SetBool (StringsHolder.walk, false);
		if (stepSounds.isPlaying)
			stepSounds.Stop ();
		closeEnough = true;
		selfContact.closeEnough = true;
		movingToTarget = false;
	}
	/// <summary>
	/// While a cooldown is pending, Cooldown decides whether to resume walking.
	/// </summary>
	public void TargetNotClose(){
		closeEnough = false;
		selfContact.closeEnough = false;
		if (!cooldown)
			StalkTarget ();
	}
	/// <summary>
	/// An obstacle hit starts a detour only when the bug is not already detouring and the line to
	/// the target is blocked. A hit with a same-tagged bug that is attacking or sidestepping starts
	/// a sidestep only if a close-range mate blocks the way ahead.
	/// </summary>
	void OnCollisionEnter2D(Collision2D collision){
		if (collision.collider.gameObject.CompareTag (StringsHolder.obstacleTag)) {
			if (!goingAroundObstacle && !SeeTarget ())
				GoAroundObstacle ();
		} else if (collision.collider.gameObject.CompareTag (gameObject.tag)) {
			contact = collision.collider.gameObject.GetComponent<BugsContactScript> ();
			if (contact.closeEnough || contact.goingAroundMate) {
				if (!FreeForward ()) {
					matePosition = collision.collider.gameObject.transform.position;
					GoAroundMate ();
				}
			}
		}
	}
	/// <summary>
	/// Within 0.5 units of the detour point the detour ends, and any pending call of this method by
	/// name is cancelled.
	/// </summary>
	void CheckIfReachedTarget(){
		if ((transform.position - goAroundTarget).magnitude < 0.5f) {
			goingAroundObstacle = false;
			CancelInvoke (StringsHolder.checkIfReachedTarget);
			if (SeeTarget ())
				StalkTarget ();
			else
				GoAroundObstacle ();
		}
	}
	/// <summary>
	/// Linecasts from the bug to the target. Only a first hit tagged Obstacle counts as blocked, so
	/// hitting another bug or nothing counts as visible.
	/// </summary>
	bool SeeTarget(){
		bool result = true;
		hit = Physics2D.Linecast (new Vector2 (transform.position.x, transform.position.y), new Vector2 (target.position.x, target.position.y));
		if ((bool)hit.collider) {
			if (hit.collider.gameObject.CompareTag (StringsHolder.obstacleTag)) {
				result = false;
			}
		}
		return result;
	}
	/// <summary>
	/// Returns false only when the first collider toward the target is a same-tagged bug whose
	/// contact reports closeEnough; that mate's position is recorded.
	/// </summary>
	bool FreeForward(){
		bool result = true;
		// A ray 0.4 units long toward the target.
		hit = Physics2D.Raycast (new Vector2 (transform.position.x, transform.position.y), target.position - transform.position, 0.4f);
		if ((bool)hit.collider) {
			if (hit.collider.gameObject.CompareTag (gameObject.tag)) {
				contact = hit.collider.gameObject.GetComponent<BugsContactScript> ();
				if (contact.closeEnough) {
					matePosition = contact.transform.position;
					result = false;
				}
			}
		}
		return result;
	}
	/// <summary>
	/// cooldown is set here, so Update does not retrigger the attack every frame until Cooldown
	/// runs.
	/// </summary>
	public void Attack(){
		anim.SetTrigger (StringsHolder.attack);
		cooldown = true;
		Invoke (StringsHolder.cooldown, attackCooldown);
	}
	/// <summary>
	/// Activates pool index 0, which starts its lifetime timer. It places the spike at the shoot
	/// point with a random Z spread of up to spikesSpread either way and moves it to activeSpikes.
	/// spikesPoolCount caps how many spikes can be out at once.
	/// </summary>
	public void ShotSpike(){
		spikesPool [0].SetActive (true);
		spikesPool [0].SendMessage (StringsHolder.activate, SendMessageOptions.DontRequireReceiver);
		spikesPool [0].transform.position = spikesShootPoint.transform.position;
		spikesPool [0].transform.rotation = spikesShootPoint.transform.rotation * RandomGenerator.RandomZRotation (-spikesSpread, spikesSpread);
		activeSpikes.Add (spikesPool [0]);
		spikesPool.Remove (spikesPool [0]);
	}
	/// <summary>
	/// Resumes walking only if the target left range during the cooldown; otherwise Update attacks
	/// again next frame.
	/// </summary>
	void Cooldown(){
		cooldown = false;
		if (!closeEnough)
			StalkTarget ();
	}
	/// <summary>
	/// Clears every movement flag and its mirrored contact flags so neighbours stop treating it as
	/// a blocker. It then hands the object back to the spawner and disables its collider.
	/// </summary>
	void Death(){
		closeEnough = false;
		selfContact.closeEnough = false;
		movingToTarget = false;
		goingAroundObstacle = false;
		goingAroundMate = false;
		selfContact.goingAroundMate = false;
		dead = true;
		if (stepSounds.isPlaying)
			stepSounds.Stop ();
		parent.ReturnDeadSpikedBug (gameObject);
		GetComponent<Collider2D> ().enabled = false;
	}
	/// <summary>
	/// Reverses Death: re-enables the collider, resets Health, clears dead and starts walking.
	/// SpawnedGroupOfBugs calls it after activating and placing the bug.
	/// </summary>
	public void RestoreBug(){
		GetComponentInParent<Collider2D> ().enabled = true;
		GetComponent<Health> ().Reset ();
		dead = false;
		StalkTarget ();
	}
	/// <summary>
	/// Each difficulty level adds 10% to moveSpeed and 20% to attackCooldown. For example,
	/// difficulty 3 turns moveSpeed 2 into 2.6 and attackCooldown 1 into 1.6. Repeated calls
	/// compound.
	/// </summary>
	public void Setup(int difficulty){
		moveSpeed += moveSpeed * difficulty * 0.1f;
		attackCooldown += attackCooldown * difficulty * 0.2f;
	}
	/// <summary>
	/// Loads the Spike prefab from Resources spikesPoolCount times, links each copy back to this
	/// bug, and leaves it inactive in the pool.
	/// </summary>
	void InitSpikes(){

		for (int i = 0; i < spikesPoolCount; i++) {
			GameObject spike = Instantiate (Resources.Load <GameObject>("Spike"), Vector3.zero, Quaternion.identity);
			spikesPool.Add (spike);
			spike.GetComponent<Spike> ().spikedBug = this;
			spike.SetActive (false);
		}
	}
	/// <summary>
	/// Called by Spike on deactivation. Returned spikes go to the end of the list, so the earliest
	/// returned is reused first.
	/// </summary>
	public void ReturnSpike(GameObject spike){
		activeSpikes.Remove (spike);
		spikesPool.Add (spike);
	}
}
