/*
 * Drives a 3D spitting enemy. Each frame it walks toward a short-lived detour point, walks
 * straight at the player, or, once flagged close, faces the player and attacks when neither
 * cooldown nor canAttack blocks it. Outside callers set the range flags through PlayerClose,
 * PlayerInAttackRange and PlayerIsOutOfAttackRange, and EndedAttack re-arms attacking after each
 * attack. Spit fires two pooled projectiles in turn, each at a launch angle worked out from the
 * distance. Several steps run later by name through Invoke, so private method names must match the
 * strings that call them.
 */
using UnityEngine;

public class AcidBug : MonoBehaviour
{
    /// <summary>
    /// Spit sets this transform's local pitch each shot, and spits launch from its position along
    /// its forward axis.
    /// </summary>
    public Transform spitsLauncher;
    /// <summary>
    /// Pool of exactly two projectiles, filled in InitialyzeSpits. Spit alternates between index 0
    /// and 1.
    /// </summary>
    public GameObject[] spits = new GameObject[2];
    public BugsSpawner parent;
    public float spitsSpeed;
    public float blowRadius;
    public float damage;
    public float attackCooldownTime;
    public float moveSpeed;
    public PlayerHealth playerHealth;
    public Animator anim;
    public Transform player;
    public Vector3 target;
    public bool closeEnough;
    public bool playerInAttackRange;
    public bool goingAround;
    public bool movingToPlayer;
    public bool movingSlowly;
    public bool cooldown;
    public bool canAttack;
    public bool dead;


    /// <summary>
    /// Current walking speed, copied from moveSpeed in Start and restored by WaitForFree.
    /// </summary>
    private float speed;
    private float timeSpentGoingAround;
    private RaycastHit hit;
    /// <summary>
    /// Index of the next spit to launch, toggled between 0 and 1.
    /// </summary>
    private int spitsCount;
    /// <summary>
    /// Method names passed to Invoke and CancelInvoke. Renaming a target method without updating
    /// its string stops that step from running.
    /// </summary>
    private string replaceDead = "ReplaceDead";
    private string waitForFree = "WaitForFree";
    private string canAttackString = "CanAttack";
    private string checkIfReachedTarget = "CheckIfReachedTarget";

    /// <summary>
    /// Sideways signs for GoAround, set in Start: index 0 is +1 (right) and index 1 is -1 (left).
    /// </summary>
    int[] direction = new int[2];

    // Start is called before the first frame update
    void Start()
    {
        // Needs a scene object named Player with a PlayerHealth under it. If Find returns null,
        // reading transform throws.
        player = GameObject.Find("Player").transform;
        playerHealth = player.GetComponentInChildren<PlayerHealth>();
        speed = moveSpeed;
        direction[0] = 1;
        direction[1] = -1;
        InitialyzeSpits();
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead)
        {
            if (goingAround)
            {
                transform.LookAt(target);
                transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
                timeSpentGoingAround += Time.deltaTime;

                // After one second on a detour, the bug heads for the player if nothing blocks the
                // view. Otherwise it picks a new detour, which also resets this timer.
                if (timeSpentGoingAround > 1)
                {
                    if (SeePlayer())
                    {
                        StalkPlayer();
                    }
                    else
                    {
                        GoAround();
                    }

                }
            }
            else if (movingToPlayer && canAttack)
            {
                // The direct approach only runs while canAttack is true, so the bug stands still
                // from Attack until CanAttack runs.
                transform.LookAt(player.position);
                transform.position = Vector3.MoveTowards(transform.position, player.position, speed * Time.deltaTime);

            }


            // closeEnough is set by PlayerClose and cleared by PlayerIsOutOfAttackRange or Death.
            // While it is set, the bug keeps facing the player even during cooldown.
            if (closeEnough)
            {
                transform.LookAt(player.position);

                if (!cooldown && canAttack && !dead)
                {
                    Attack();

                }

            }
        }
    }

    void GoAround()
    {

        anim.SetBool("walk", true);

        timeSpentGoingAround = 0;
        movingToPlayer = false;

        float randomSway = 0;
        float forwardOffset = 0;

        // Reseeds Unity's shared Random from the current millisecond, which affects every other
        // user of UnityEngine.Random too.
        Random.InitState(System.DateTime.Now.Millisecond);

        // During a detour the next point is 3 units ahead with up to 0.4 of sideways jitter. A new
        // detour steps 1.5 units straight left or right and 0.1 back.
        if (goingAround)
        {
            randomSway = Random.Range(-0.4f, 0.4f);



            Random.InitState(System.DateTime.Now.Millisecond + 1);

            forwardOffset = 3f;
        }
        else
        {

            // A value in -0.5..1.5 is rounded into an index of direction, which picks the sign.
            // For example, 0.8 rounds to 1, giving a sway of -1.5.
            randomSway = direction[Mathf.RoundToInt(UnityEngine.Random.Range(-.5f, 1.5f))] * 1.5f;

            Random.InitState(System.DateTime.Now.Millisecond + 1);

            forwardOffset = -0.1f;
        }


        // Example: at the origin facing +z with sway 0.2 during a detour, the target is (0.2, 0,
        // 3).
        target = transform.position + transform.forward * forwardOffset + transform.right * randomSway;
        goingAround = true;
    }


    void StalkPlayer()
    {

        // The guard stops repeated calls from restarting the walk animation. Calling it also ends
        // any detour.
        if (!movingToPlayer)
        {

            anim.SetBool("walk", true);

            goingAround = false;

            movingToPlayer = true;
        }
    }

    void StopStalkingPlayer()
    {
        anim.SetBool("walk", false);

        movingToPlayer = false;

    }

    /// <summary>
    /// Switches to close range only when SeePlayer reports no obstacle in the way.
    /// </summary>
    public void PlayerClose()
    {
        if (SeePlayer())
        {

            StopStalkingPlayer();

            closeEnough = true;
        }

    }

    public void PlayerInAttackRange()
    {
        playerInAttackRange = true;
    }

    /// <summary>
    /// Leaving range clears both flags and resumes the direct approach.
    /// </summary>
    public void PlayerIsOutOfAttackRange()
    {
        playerInAttackRange = false;
        closeEnough = false;
        StalkPlayer();
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.gameObject.CompareTag(StringsHolder.obstacleTag))
        {
            // A detour starts only on an obstacle hit while not already detouring and with the
            // player hidden.
            if (!goingAround && !SeePlayer())
            {
                movingToPlayer = false;
                GoAround();
            }
        }
    }




    void WaitForFree()
    {
        // Polls every 0.7 seconds until nothing sharing this bug's tag is within 0.6 units ahead,
        // then restores full speed.
        if (FreeForward())
        {
            movingSlowly = false;
            speed = moveSpeed;

        }
        else
            Invoke(waitForFree, 0.7f);


    }


    void CheckIfReachedTarget()
    {
        float remainingDistance;
        remainingDistance = (transform.position - target).magnitude;

        // Arriving within 0.5 units ends the detour and cancels further runs of this check before
        // the next move is chosen.
        if (remainingDistance < 0.5f)
        {
            goingAround = false;
            CancelInvoke(checkIfReachedTarget);

            if (SeePlayer())
            {
                StalkPlayer();
            }
            else
            {
                GoAround();
            }
        }

    }


    bool SeePlayer()
    {

        bool valueToReturn = false;



        // The ray reaches only 2 units toward the player. It returns true when nothing is hit or
        // the first hit is not an obstacle, so only an obstacle closer than 2 units hides the
        // player.
        if (Physics.Raycast(transform.position, player.position - transform.position, out hit, 2))
        {



            if (!hit.collider.gameObject.CompareTag(StringsHolder.obstacleTag))
            {
                valueToReturn = true;
            }
        }
        else
            valueToReturn = true;


        return valueToReturn;

    }

    bool FreeForward()
    {
        bool valueToReturn = false;


        // The way counts as blocked only when an object sharing this bug's tag is within 0.6 units
        // straight ahead.
        if (Physics.Raycast(transform.position, transform.forward, out hit, 0.6f))
        {
            if (!hit.collider.gameObject.CompareTag(this.gameObject.tag))
            {
                valueToReturn = true;
            }
        }
        else
            valueToReturn = true;

        return valueToReturn;
    }


    public void Attack()
    {
        transform.LookAt(player);
        anim.SetBool("attack", true);

        // Both flags must clear before Update attacks again. canAttack returns through CanAttack,
        // scheduled by EndedAttack. cooldown returns through the method named by
        // StringsHolder.cooldown after attackCooldownTime.
        canAttack = false;

        cooldown = true;
        Invoke(StringsHolder.cooldown, attackCooldownTime);
    }

    public void Spit()
    {


        float angle;


        // The launch pitch is half of asin(distance * 9.81 / speed^2), turned into degrees and
        // negated so the launcher tilts upward. Example: distance 4.9 and spitsSpeed 10 give
        // asin(0.48) ≈ 28.7°, so angle ≈ -14.4. Asin returns a number only while the ratio is at
        // most 1, that is, while distance is at most speed^2 / 9.81.
        angle = -(180 / Mathf.PI) * Mathf.Asin(Vector3.Magnitude(player.position - transform.position) * 9.81f / (spitsSpeed * spitsSpeed)) / 2;
       
        

        Quaternion rotation = new Quaternion();
        rotation.eulerAngles = new Vector3(angle, 0, 0);
        spitsLauncher.localRotation = rotation;


        // Reuses the current pooled spit: activates it, moves it to the launcher and gives it a
        // velocity along the launcher's forward axis.
        spits[spitsCount].SetActive(true);
        spits[spitsCount].SendMessage("Activate", SendMessageOptions.DontRequireReceiver);
        spits[spitsCount].transform.position = spitsLauncher.position;
        spits[spitsCount].GetComponent<Rigidbody>().velocity = (spitsLauncher.forward * spitsSpeed);

        if (spitsCount == 0)
        {
            spitsCount = 1;

        }
        else
            spitsCount = 0;


    }

    public void EndedAttack()
    {

        anim.SetBool("attack", false);
        // Attacking is re-enabled 0.1 seconds later. If the player is no longer close, the
        // approach resumes, though Update only moves the bug once CanAttack has run.
        Invoke(canAttackString, 0.1f);

        if (!closeEnough)
            StalkPlayer();
    }

    void CanAttack()
    {
        canAttack = true;
    }

    void Cooldown()
    {
        cooldown = false;
    }

    /// <summary>
    /// Clears every movement and combat flag so Update does nothing, and disables the collider.
    /// After 3 seconds ReplaceDead swaps in a corpse.
    /// </summary>
    void Death()
    {
        closeEnough = false;
        playerInAttackRange = false;
        canAttack = false;
        movingToPlayer = false;
        goingAround = false;
        dead = true;
        anim.SetBool("death", true);
        Invoke(replaceDead, 3);
        GetComponent<Collider>().enabled = false;

    }

    void ReplaceDead()
    {

        // Spawns the corpse prefab with the same rotation and parent, raised slightly on y. It
        // then resets the Health on this object or a parent and hands this object back to the
        // spawner.
        Instantiate(Resources.Load<GameObject>("Enemies/DeadAcidBug"), transform.position + Vector3.up * 0.02766f, transform.rotation, transform.parent);
        GetComponentInParent<Health>().Reset();
        parent.ReturnDeadBug(this.gameObject);
        dead = false;

        anim.SetBool("death", false);
    }


    /// <summary>
    /// Brings a reused bug back after Death: re-enables attacking and the collider and starts the
    /// direct approach. dead was already cleared in ReplaceDead.
    /// </summary>
    public void RestoreBug()
    {
        canAttack = true;

        GetComponentInParent<Collider>().enabled = true;
        StalkPlayer();
    }

    void InitialyzeSpits()
    {
        // Creates both spits at the origin and sends them damage and blowRadius, so those fields
        // must be set before Start runs.
        for (int i = 0; i < 2; i++)
        {
            spits[i] = Instantiate(Resources.Load<GameObject>("AcidBugSpit"), Vector3.zero, Quaternion.identity);
            spits[i].SendMessage("Deactivate", SendMessageOptions.DontRequireReceiver);
            spits[i].SendMessage("AssignDamage", damage, SendMessageOptions.DontRequireReceiver);
            spits[i].SendMessage("AssignBlowRadius", blowRadius, SendMessageOptions.DontRequireReceiver);

        }
    }
}
