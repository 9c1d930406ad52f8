/*
 * Moves an enemy swarm across the map grid one chunk per step toward a target chunk, and switches
 * it to attacking when it reaches that target or an outpost chunk. CalculateNextWaypoint picks a
 * neighbouring chunk and reserves it through that chunk's swarmComing flag. MoveToNextWaypoint
 * then performs the step, so the two are meant to be called in that order. Chunks are looked up in
 * mapManager.chunksScripts by their Vector3 position. Each step updates the swarm reference,
 * threat image and attack state of the chunks left and entered.
 */
using UnityEngine;

public class BugsSwarm : MonoBehaviour
{
    public int threatLevel;
    /// <summary>
    /// Once set, MoveToNextWaypoint no longer moves the swarm.
    /// </summary>
    public bool attackChunk;
    public GameObject attackImage;
    public GameObject pointer;
    public Vector3 attackDirection;
    public TextMesh threatLevelText;
    public Vector3 targetPosition;
    public Vector3 nextWaypoint;
    public Vector3 currentPosition;
    public MapManager mapManager;
    /// <summary>
    /// Number of CalculateNextWaypoint calls skipped between retargets: after a reset to 3, the
    /// timer counts 3, 2, 1, 0, so the target refreshes on every fourth call.
    /// </summary>
    public int refreshTargetPeriod;
    public int refreshTargetTimer;

    private bool canGoUp;
    private bool canGoDown;
    private bool canGoRight;
    private bool canGoLeft;

    /// <summary>
    /// Setting nextWaypoint to the start position means a MoveToNextWaypoint before the first
    /// CalculateNextWaypoint leaves the swarm in place.
    /// </summary>
    public void Initialize(Vector3 target, int threat, Vector3 currentPos)
    {
        targetPosition = target;
        currentPosition = currentPos;
        nextWaypoint = currentPos;
        SetThreatLevel(threat);
    }

    public void MoveToNextWaypoint()
    {
        if (nextWaypoint != currentPosition && !attackChunk)
        {
            // The chunk being left loses its swarm and shows its threat image again;
            // TurnOnThreatImage only acts for threat levels 1 to 8.
            mapManager.chunksScripts[currentPosition].bugsSwarm = null;
            mapManager.chunksScripts[currentPosition].TurnOnThreatImage();
            mapManager.chunksScripts[nextWaypoint].bugsSwarm = this;
            // The entered chunk hides its image only below level 6, so chunks at levels 6 to 8
            // keep theirs visible under the swarm.
            if(mapManager.chunksScripts[nextWaypoint].bugsThreatLevel < 6)
                mapManager.chunksScripts[nextWaypoint].TurnOffThreatImage();
            // Reaching the target turns the step into an attack. The chunk takes the swarm's
            // threat level, is flagged underAttack and gets a marker. attackDirection is the unit
            // step, for example (1,0,0) when the swarm arrives from the left.
            if (nextWaypoint == targetPosition)
            {
                attackChunk = true;
                attackDirection = nextWaypoint - currentPosition;
                mapManager.chunksScripts[nextWaypoint].bugsThreatLevel = threatLevel;
                mapManager.chunksScripts[nextWaypoint].underAttack = true;
                attackImage = Instantiate(Resources.Load<GameObject>("AttackOnPlayerChunk"), nextWaypoint, Quaternion.identity);
                attackImage.name = "AttackOnPlayerChunk";
            }
            else if (mapManager.chunksScripts[nextWaypoint].outpost)
            {
                // Stepping onto an outpost also starts an attack, and the outpost becomes the new
                // target.
                targetPosition = nextWaypoint;
                attackChunk = true;
                attackDirection = nextWaypoint - currentPosition;
                mapManager.chunksScripts[nextWaypoint].bugsThreatLevel = threatLevel;
                mapManager.chunksScripts[nextWaypoint].underAttack = true;
                attackImage = Instantiate(Resources.Load<GameObject>("AttackOnPlayerChunk"), nextWaypoint, Quaternion.identity);
                attackImage.name = "AttackOnPlayerChunk";
            }
            // Position is updated only after the attack checks, because attackDirection is
            // computed from the old currentPosition.
            transform.position = nextWaypoint;
            currentPosition = nextWaypoint;
        }
    }

    public void CalculateNextWaypoint()
    {
        // Staying put is the baseline, so a neighbour is chosen only if it is strictly closer to
        // the target.
        nextWaypoint = currentPosition;
        int chosenOption = 0;
        canGoUp = true;
        canGoDown = true;
        canGoLeft = true;
        canGoRight = true;
        // A neighbour already reserved by a swarm via swarmComing is excluded from the choice.
        if (mapManager.chunksScripts.ContainsKey(currentPosition + Vector3.up) &&
            mapManager.chunksScripts[currentPosition + Vector3.up].swarmComing)
        {
            canGoUp = false;
        }
        if (mapManager.chunksScripts.ContainsKey(currentPosition + Vector3.down) &&
            mapManager.chunksScripts[currentPosition + Vector3.down].swarmComing)
        {
            canGoDown = false;
        }
        if (mapManager.chunksScripts.ContainsKey(currentPosition + Vector3.right) &&
            mapManager.chunksScripts[currentPosition + Vector3.right].swarmComing)
        {
            canGoRight = false;
        }
        if (mapManager.chunksScripts.ContainsKey(currentPosition + Vector3.left) &&
            mapManager.chunksScripts[currentPosition + Vector3.left].swarmComing)
        {
            canGoLeft = false;
        }

        // Neighbours are tried up, down, left, right, so ties keep the earlier one. Example: at
        // (0,0) with target (2,1), up gives 2.0, beating 2.24, then right gives 1.41 and wins with
        // chosenOption 1.
        if (canGoUp && (currentPosition + Vector3.up - targetPosition).magnitude < (nextWaypoint - targetPosition).magnitude)
        {
            nextWaypoint = currentPosition + Vector3.up;
            chosenOption = 2;
        }
        if (canGoDown && (currentPosition + Vector3.down - targetPosition).magnitude < (nextWaypoint - targetPosition).magnitude && canGoDown)
        {
            nextWaypoint = currentPosition + Vector3.down;
            chosenOption = 0;
        }
        if (canGoLeft && (currentPosition + Vector3.left - targetPosition).magnitude < (nextWaypoint - targetPosition).magnitude && canGoLeft)
        {
            nextWaypoint = currentPosition + Vector3.left;
            chosenOption = 3;
        }
        if (canGoRight && (currentPosition + Vector3.right - targetPosition).magnitude < (nextWaypoint - targetPosition).magnitude && canGoRight)
        {
            nextWaypoint = currentPosition + Vector3.right;
            chosenOption = 1;
        }
        // Reserving the next chunk and releasing the current one keeps swarms processed later from
        // choosing the same chunk.
        if (nextWaypoint != currentPosition)
        {
            pointer.SetActive(true);
            mapManager.chunksScripts[nextWaypoint].swarmComing = true;
            mapManager.chunksScripts[currentPosition].swarmComing = false;
        }
        else
        {
            pointer.SetActive(false);
        }
        // chosenOption maps to quarter turns about z: 0 down, 1 right (90 degrees), 2 up, 3 left.
        transform.rotation = new Quaternion().normalized * Quaternion.Euler(new Vector3(0, 0, 90 * chosenOption));
        // Keeps the threat number upright whichever way the swarm faces.
        threatLevelText.transform.up = Vector3.up;        
        // A retarget only affects the next call, since this call's waypoint is already chosen.
        if (refreshTargetTimer > 0)
        {
            refreshTargetTimer--;
        }
        else
        {
            refreshTargetTimer = refreshTargetPeriod;
            // A new map has no hive on it; the swarm then keeps its target.
            HiveOnMap hive = FindObjectOfType<HiveOnMap>();
            if (hive) targetPosition = hive.FindClosestPlayerChunk(transform.position);
        }
    }

    public void SetThreatLevel(int level)
    {
        threatLevel = level;
        threatLevelText.text = level.ToString();
        // Puts the number on the Texts sorting layer.
        threatLevelText.GetComponent<MeshRenderer>().sortingLayerName = "Texts";
    }
}
