/*
 * Drives one enemy bug in 2D. Each frame, while alive, it asks the spawner for a target if it has
 * none. It then moves in one of three modes: detouring around an obstacle, sidestepping a mate, or
 * heading straight at the target. Collisions switch the modes: touching a player or player object
 * stops walking and sets closeEnough, an unseen target behind an obstacle starts a detour, and a
 * blocked path near a busy same-tagged bug starts a sidestep. selfContact mirrors closeEnough and
 * goingAroundMate for other bugs to read. Attacks run Attack, then Cooldown and EndedAttack, then
 * CanAttack, all timed by Invoke; Death hands the bug back to the spawner and RestoreBug
 * reactivates it.
 */
using System;
using UnityEngine;

public class Bug : MonoBehaviour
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
    public bool canAttack;
    public bool dead;

    float speed;
    float timeSpentGoingAround;
    int[] direction = new int[2];
    RaycastHit2D hit;
    // Start is called before the first frame update
    void Start()
    {
        // speed is copied once, so a later change to moveSpeed, such as the one Setup makes, does
        // not alter movement after Start.
        speed = moveSpeed;
        // The two entries let GoAroundObstacle pick a side by index: +1 is right, -1 is left.
        direction[0] = 1;
        direction[1] = -1;
        StalkTarget();
        canAttack = true;
    }

    // Update is called once per frame
    void Update()
    {
        if (!dead)
        {
            if(target == null)
            {
                // A destroyed target compares equal to null in Unity, so the bug asks the spawner
                // for a new one.
                target = parent.FindTargetForBug(transform.position);
            }
            if (goingAroundObstacle)
            {
                // Turning the up axis toward the waypoint keeps the bug facing the way it moves.
                transform.up = goAroundTarget - transform.position;
                transform.position = Vector3.MoveTowards(transform.position, goAroundTarget, speed * Time.deltaTime);
                timeSpentGoingAround += Time.deltaTime;
                // The detour keeps going for a full second, even after MoveTowards reaches the
                // waypoint. GoAroundObstacle then resets the timer, and because
                // goingAroundObstacle is still true it takes the forward-push branch.
                if(timeSpentGoingAround > 1f)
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
                transform.up = goAroundTarget - transform.position;
                transform.position = Vector3.MoveTowards(transform.position, goAroundTarget, speed * Time.deltaTime);
                timeSpentGoingAround += Time.deltaTime;
                if(timeSpentGoingAround > 2f)
                {
                    // Both flags are cleared first so GoAroundMate can set them again if the path
                    // is still blocked.
                    selfContact.goingAroundMate = false;
                    goingAroundMate = false;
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
            else if (movingToTarget && canAttack && target)
            {
                transform.up = target.position - transform.position;
                transform.position = Vector3.MoveTowards(transform.position, target.position, speed * Time.deltaTime);
            }
            // This check runs apart from the movement branches, so a bug in contact faces its
            // target every frame.
            if(closeEnough && !dead)
            {
                transform.up = target.position - transform.position;
                // Both flags must be clear: cooldown clears after attackCooldown seconds, and
                // canAttack clears 0.1 seconds after EndedAttack.
                if (!cooldown && canAttack)
                {
                    Attack();
                }
            }
        }
    }

    void GoAroundObstacle()
    {
        anim.SetBool(StringsHolder.walk, true);
        if(!stepSounds.isPlaying)
            stepSounds.Play();
        timeSpentGoingAround = 0.0f;
        movingToTarget = false;
        float x = 0f;
        float y = 0f;
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        // A detour that ends without sight of the target pushes 3 units forward with a small
        // sideways jitter. A first hit steps 1.5 units to a random side and 0.1 back.
        if (goingAroundObstacle)
        {
            x = UnityEngine.Random.Range(-0.4f, 0.4f);
            UnityEngine.Random.InitState(DateTime.Now.Millisecond+1);
            y = 3f;
        }
        else
        {
            // The rounded draw indexes direction. For example, a draw of 0.8 rounds to 1, giving
            // direction[1] = -1 and x = -1.5, which is 1.5 units to the left.
            x = direction[Mathf.RoundToInt(UnityEngine.Random.Range(-0.5f, 1.5f))]*1.5f;
            UnityEngine.Random.InitState(DateTime.Now.Millisecond + 1);
            y = -0.1f;
        }
        // Local axes are turned into a world point: with y = -0.1 and x = 1.5 the waypoint is 1.5
        // units right and 0.1 behind.
        goAroundTarget = transform.position + transform.up * y + transform.right * x;
        goingAroundObstacle = true;
    }

    void GoAroundMate()
    {
        movingToTarget = false;
        goingAroundMate = true;
        selfContact.goingAroundMate = true;
        timeSpentGoingAround = 0.0f;
        Vector3 vectorToTarget = (target.position - transform.position).normalized;
        // The unit vector toward the target is turned about z by 90 times
        // RandomGenerator.RandomPlusMinus() degrees and scaled to length 2.
        Vector3 vectorAway = Quaternion.Euler(0,0, 90 * RandomGenerator.RandomPlusMinus()) * vectorToTarget * 2.0f;
        goAroundTarget = vectorAway + transform.position;
    }

    void StalkTarget()
    {
        // The guard starts the walk animation and step sound only when the bug switches into
        // stalking.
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
    /// Reached by SendMessageUpwards from BugAttackZone when a player or player object leaves its
    /// trigger.
    /// </summary>
    public void TargetNotClose()
    {
        closeEnough = false;
        selfContact.closeEnough = false;
        StalkTarget();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.collider.gameObject.CompareTag(StringsHolder.playerTag))
        {
            // The player branch and the player-object branch do the same thing: retarget to
            // whatever was touched, stop walking and mark contact.
            if(target != collision.collider.gameObject.transform)
            {
                target = collision.collider.gameObject.transform;
            }
            anim.SetBool(StringsHolder.walk, false);
            if (stepSounds.isPlaying)
                stepSounds.Stop();
            closeEnough = true;
            selfContact.closeEnough = true;
            movingToTarget = false;
        }
        else if (collision.collider.gameObject.CompareTag(StringsHolder.playerObjectTag))
        {
            if(target != collision.collider.gameObject.transform)
            {
                target = collision.collider.gameObject.transform;
            }
            anim.SetBool(StringsHolder.walk, false);
            if (stepSounds.isPlaying)
                stepSounds.Stop();
            closeEnough = true;
            selfContact.closeEnough = true;
            movingToTarget = false;
        }
        else if (collision.collider.gameObject.CompareTag(StringsHolder.obstacleTag))
        {
            // A detour starts only if none is running and the linecast to the target meets an
            // obstacle.
            if (!goingAroundObstacle && !SeeTarget())
            {
                GoAroundObstacle();
            }
        }
        else if (collision.collider.gameObject.CompareTag(gameObject.tag))
        {
            contact = collision.collider.gameObject.GetComponent<BugsContactScript>();
            // Only mates that are attacking or sidestepping matter, and only when the short ray
            // ahead also finds an attacking mate. FreeForward overwrites contact and matePosition.
            if(contact.closeEnough || contact.goingAroundMate)
            {
                if (!FreeForward())
                {
                    matePosition = collision.collider.gameObject.transform.position;
                    GoAroundMate();
                }
            }
        }
    }

    private void CheckIfReachedTarget()
    {
        // Within 0.5 units of the waypoint this cancels the repeating invoke. Because
        // goingAroundObstacle is cleared first, any new detour takes the sideways branch.
        if ((transform.position - goAroundTarget).magnitude < 0.5f)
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
        bool value = true;
        // Only the first collider on the line counts: an obstacle blocks sight, and any other
        // collider or none counts as seen.
        hit = Physics2D.Linecast(new Vector2(transform.position.x, transform.position.y), new Vector2(target.position.x, target.position.y));
        if (hit.collider)
        {
            if (hit.collider.gameObject.CompareTag(StringsHolder.obstacleTag))
            {
                value = false;
            }
        }
        return value;
    }

    bool FreeForward()
    {
        bool value = true;
        // The ray is 0.4 units long.
        hit = Physics2D.Raycast(new Vector2(transform.position.x, transform.position.y), target.position - transform.position, 0.4f);
        if (hit.collider)
        {
            if (hit.collider.gameObject.CompareTag(gameObject.tag))
            {
                contact = hit.collider.gameObject.GetComponent<BugsContactScript>();
                // A mate blocks the path only when it is in contact with its target; a mate that
                // is only sidestepping does not.
                if (contact.closeEnough)
                {
                    matePosition = contact.transform.position;
                    value = false;
                }
            }
        }
        return value;
    }

    public void Attack()
    {
        anim.SetBool(StringsHolder.attack, true);
        // Clearing canAttack also stops the straight-line movement in Update until CanAttack runs.
        canAttack = false;
        cooldown = true;
        Invoke(StringsHolder.cooldown, attackCooldown);
    }

    void Cooldown()
    {
        cooldown = false;
    }

    public void EndedAttack()
    {
        anim.SetBool(StringsHolder.attack, false);
        Invoke(StringsHolder.canAttackString, 0.1f);
        // If the target left during the attack, the bug walks after it again.
        if (!closeEnough)
        {
            StalkTarget();
        }
    }

    public void ApplyDamage()
    {
        // Damage lands only while still in contact, and the target's tag chooses which health
        // component receives it.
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

    void CanAttack()
    {
        canAttack = true;
    }

    void Death()
    {
        closeEnough = false;
        // The shared flags are cleared too, so other bugs stop treating this one as a blocking
        // mate.
        selfContact.closeEnough = false;
        canAttack = false;
        movingToTarget = false;
        goingAroundObstacle = false;
        goingAroundMate = false;
        selfContact.goingAroundMate = false;
        dead = true;
        if (stepSounds.isPlaying)
            stepSounds.Stop();
        ReplaceDead();
        GetComponent<Collider2D>().enabled = false;
    }

    void ReplaceDead()
    {
        parent.ReturnDeadBug(this.gameObject);
    }

    public void RestoreBug()
    {
        canAttack = true;
        // GetComponentInParent searches this object before its ancestors.
        GetComponentInParent<Collider2D>().enabled = true;
        GetComponent<Health>().Reset();
        dead = false;
        StalkTarget();
    }

    public void Setup(int difficulty)
    {
        // Each difficulty level adds 10%: moveSpeed 2 at difficulty 3 becomes 2 + 2*3*0.1 = 2.6,
        // and attackCooldown 1 becomes 1.3. Calling Setup again compounds the increase.
        moveSpeed = moveSpeed + moveSpeed * difficulty * 0.1f;
        attackCooldown = attackCooldown + attackCooldown * difficulty * 0.1f;
    }
}
