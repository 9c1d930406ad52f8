/*
 * Drives a 2D melee enemy that faces along its up axis and walks toward a target supplied by the
 * spawner. Each frame it runs one movement mode: an obstacle detour, a two-second sidestep around
 * a stopped mate, or the direct approach. Touching the player or a player object stops it and
 * flags it close, and then it attacks whenever its cooldown clears. selfContact mirrors
 * closeEnough and goingAroundMate so that other bugs bumping into this one can read them.
 */
using UnityEngine;

public class ArmoredBug : MonoBehaviour
{


    public BugsSpawner parent;
    public float damage;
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

    /// <summary>
    /// Walking speed, copied from moveSpeed once in Start. Setup therefore affects movement only if
    /// it runs before Start.
    /// </summary>
    private float speed;
    private float timeSpentGoingAround;
    private RaycastHit2D hit;



    /// <summary>
    /// Sideways signs for GoAroundObstacle: +1 and -1, set in Start.
    /// </summary>
    int[] direction = new int[2];

    // Start is called before the first frame update
    void Start()
    {
        speed = moveSpeed;
        direction[0] = 1;
        direction[1] = -1;
        StalkTarget();

    }

    // Update is called once per frame
    void Update()
    {

        if (!dead)
        {
            // A missing or destroyed target compares equal to null in Unity, so the spawner is
            // asked for one near this bug.
            if (target == null)
            {
                target = parent.FindTargetForBug(transform.position);
            }

            if (goingAroundObstacle)
            {
                transform.up = (goAroundTarget - transform.position);
                transform.position = Vector3.MoveTowards(transform.position, goAroundTarget, speed * Time.deltaTime);
                timeSpentGoingAround += Time.deltaTime;

                // After one second of an obstacle detour, the bug heads for the target if the line
                // to it is clear. Otherwise it picks a further detour point.
                if (timeSpentGoingAround > 1)
                {
                    if (SeeTarget())
                    {
                        StalkTarget();
                    }
                    else
                    {
                        GoAroundObstacle();
                    }

                }
            }

            else if (goingAroundMate)
            {
                transform.up = (goAroundTarget - transform.position);
                transform.position = Vector3.MoveTowards(transform.position, goAroundTarget, speed * Time.deltaTime);
                timeSpentGoingAround += Time.deltaTime;

                // Mate sidesteps last two seconds and clear the mirrored flag before the next
                // choice. If the path is still blocked, another sidestep starts.
                if (timeSpentGoingAround > 2)
                {
                    goingAroundMate = false;
                    selfContact.goingAroundMate = false;

                    if (FreeForward())
                    {
                        StalkTarget();
                    }
                    else
                    {
                        GoAroundMate();
                    }

                }
            }

            else if (movingToTarget && target)
            {

                // The direct approach turns the up axis toward the target and moves straight at
                // it.
                transform.up = target.position - transform.position;
                transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);

            }


            // While in contact, the bug keeps facing the target and attacks whenever the cooldown
            // has cleared. target is read directly here, so it must be set.
            if (closeEnough && !dead)
            {
                transform.up = target.position - transform.position;
                if (!cooldown)
                {
                    Attack();
                }

            }
        }
    }







    void GoAroundObstacle()
    {
        anim.SetBool(StringsHolder.walk, true);

        if (!stepSounds.isPlaying)
            stepSounds.Play();

        timeSpentGoingAround = 0;
        movingToTarget = false;

        float randomSway = 0;
        float forwardOffset = 0;

        Random.InitState(System.DateTime.Now.Millisecond);

        // Works as the 3D detour does, with up as forward. An ongoing detour aims 3 units ahead
        // with up to 0.4 of sway, and a new one steps 1.5 left or right and 0.1 back.
        if (goingAroundObstacle)
        {
            randomSway = Random.Range(-0.4f, 0.4f);
            Random.InitState(System.DateTime.Now.Millisecond + 1);
            forwardOffset = 3f;
        }
        else
        {
            randomSway = direction[Mathf.RoundToInt(UnityEngine.Random.Range(-.5f, 1.5f))] * 1.5f;
            Random.InitState(System.DateTime.Now.Millisecond + 1);
            forwardOffset = -0.1f;
        }


        goAroundTarget = transform.position + transform.up * forwardOffset + transform.right * randomSway;
        goingAroundObstacle = true;
    }

    void GoAroundMate()
    {

        movingToTarget = false;
        goingAroundMate = true;
        selfContact.goingAroundMate = true;
        timeSpentGoingAround = 0;


        // Rotating the unit direction to the target by 90° about z gives the perpendicular to its
        // left, and doubling puts the sidestep point 2 units away. A target straight up gives (-2,
        // 0, 0).
        Vector3 dir = Quaternion.Euler(0, 0, 90) * (target.position - transform.position).normalized;
        dir = dir * 2;

        goAroundTarget = dir + transform.position;

    }


    void StalkTarget()
    {
        // The guard avoids restarting the walk animation and sound on every call. It ends an
        // obstacle detour but leaves goingAroundMate untouched.
        if (!movingToTarget)
        {
            anim.SetBool(StringsHolder.walk, true);


            if (!stepSounds.isPlaying)
                stepSounds.Play();


            goingAroundObstacle = false;
            movingToTarget = true;
        }
    }


    /// <summary>
    /// ArmoredBugAttackZone calls this when the player or a player object leaves it. The bug walks
    /// on at once only if not cooling down; otherwise Cooldown resumes it.
    /// </summary>
    public void TargetNotClose()
    {
        closeEnough = false;
        selfContact.closeEnough = false;
        if (!cooldown)
            StalkTarget();
    }

    void OnCollisionEnter2D(Collision2D collision)
    {

        // Contact with the player or a player object makes it the target, stops walking and flags
        // the bug close so Update attacks. selfContact mirrors the flag.
        if (collision.collider.gameObject.CompareTag(StringsHolder.playerTag))
        {
            if (target != collision.collider.gameObject.transform)
                target = collision.collider.gameObject.transform;
            anim.SetBool(StringsHolder.walk, false);

            if (stepSounds.isPlaying)
                stepSounds.Stop();


            closeEnough = true;
            selfContact.closeEnough = true;
            movingToTarget = false;
        }

        else if (collision.collider.gameObject.CompareTag(StringsHolder.playerObjectTag))
        {
            if (target != collision.collider.gameObject.transform)
                target = collision.collider.gameObject.transform;
            anim.SetBool(StringsHolder.walk, false);


            if (stepSounds.isPlaying)
                stepSounds.Stop();


            closeEnough = true;
            selfContact.closeEnough = true;
            movingToTarget = false;

        }

        else if (collision.collider.gameObject.CompareTag(StringsHolder.obstacleTag))
        {
            // A detour starts only when not already detouring and when an obstacle blocks the line
            // to the target.
            if (!goingAroundObstacle && !SeeTarget())
            {
                GoAroundObstacle();
            }

        }

        else if (collision.collider.gameObject.CompareTag(this.gameObject.tag))
        {
            // Bumping a same-tag bug causes a sidestep only if that bug is close to the target or
            // sidestepping itself, and the ray ahead also finds a close mate. Each such bug needs
            // a BugsContactScript.
            contact = collision.collider.gameObject.GetComponent<BugsContactScript>();

            if (contact.closeEnough || contact.goingAroundMate)
            {
                if (!FreeForward())
                {
                    matePosition = collision.collider.gameObject.transform.position;
                    GoAroundMate();

                }
            }
        }
    }





    void CheckIfReachedTarget()
    {
        float remainingDistance;
        remainingDistance = (transform.position - goAroundTarget).magnitude;

        if (remainingDistance < 0.5f)
        {
            goingAroundObstacle = false;
            CancelInvoke(StringsHolder.checkIfReachedTarget);

            if (SeeTarget())
            {
                StalkTarget();
            }
            else
            {
                GoAroundObstacle();
            }
        }

    }


    bool SeeTarget()
    {

        bool valueToReturn = true;
        // The linecast returns the first collider between this bug and the target. Only an
        // obstacle hides the target, while no hit or any other collider counts as seeing it.
        hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y), new Vector2(target.position.x, target.position.y));
        if (hit.collider && hit.collider.gameObject.CompareTag(StringsHolder.obstacleTag))
        {
            valueToReturn = false;
        }

        return valueToReturn;

    }

    bool FreeForward()
    {
        bool valueToReturn = true;
        // A ray 0.4 units long toward the target.
        hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y), target.position - transform.position, 0.4f);
        // The path counts as blocked only when the first hit is a same-tag bug whose contact says
        // it is close to the target. matePosition records where that bug stands.
        if (hit.collider && hit.collider.gameObject.CompareTag(this.gameObject.tag))
        {
            contact = hit.collider.gameObject.GetComponent<BugsContactScript>();
            if (contact.closeEnough)
            {
                matePosition = contact.transform.position;
                valueToReturn = false;
            }
        }

        return valueToReturn;

    }


    public void Attack()
    {
        anim.SetTrigger(StringsHolder.attack);
        cooldown = true;
        // cooldown stays true until the method named by StringsHolder.cooldown runs after
        // attackCooldown seconds.
        Invoke(StringsHolder.cooldown, attackCooldown);
    }

    /// <summary>
    /// Ends the cooldown and, if contact was lost meanwhile, walks back toward the target.
    /// </summary>
    void Cooldown()
    {
        cooldown = false;

        if (!closeEnough)
            StalkTarget();
    }


    /// <summary>
    /// Damages the target only while still in contact, using PlayerObjectHealth or PlayerHealth
    /// depending on the target's tag. ArmoredBugModel forwards this call by message.
    /// </summary>
    public void ApplyDamage()
    {
        if (closeEnough)
        {
            if (target.gameObject.CompareTag(StringsHolder.playerObjectTag))
            {
                target.gameObject.GetComponent<PlayerObjectHealth>().TakeDamage(damage);
            }
            else if (target.gameObject.CompareTag(StringsHolder.playerTag))
            {
                target.gameObject.GetComponent<PlayerHealth>().TakeDamage(damage);
            }
        }
    }

    /// <summary>
    /// Clears every movement and contact flag, including the ones mirrored on selfContact. It then
    /// returns the bug to the spawner at once and disables its collider.
    /// </summary>
    void Death()
    {
        closeEnough = false;
        selfContact.closeEnough = false;
        movingToTarget = false;
        goingAroundObstacle = false;
        goingAroundMate = false;
        selfContact.goingAroundMate = false;
        dead = true;

        if (stepSounds.isPlaying)
            stepSounds.Stop();

        parent.ReturnDeadArmoredBug(this.gameObject);

        GetComponent<Collider2D>().enabled = false;

    }


    /// <summary>
    /// Brings a pooled bug back after Death: re-enables the collider, resets the Health on this
    /// same object and starts walking.
    /// </summary>
    public void RestoreBug()
    {
        GetComponentInParent<Collider2D>().enabled = true;
        GetComponent<Health>().Reset();
        dead = false;
        StalkTarget();

    }


    /// <summary>
    /// Each difficulty step adds 10% of the current value, so moveSpeed 2 at difficulty 3 becomes
    /// 2.6. attackCooldown grows by the same factor, so attacks come less often. Repeated calls
    /// compound.
    /// </summary>
    public void Setup(int difficulty)
    {
        moveSpeed = moveSpeed + moveSpeed * difficulty * 0.1f;
        attackCooldown = attackCooldown + attackCooldown * difficulty * 0.1f;
    }

}
