/*
 * Runs the enemy waves of a mission. It sizes pools of plain, armored and spiked bugs and of spawn
 * groups, then runs a self-rescheduling Invoke loop that takes idle groups from the pool and
 * places them near the player, a hive, hive neurons or a map edge. StartEncounter, StartDefend and
 * StartShipDefend pick the mode and pool sizes from a threat level and the game difficulty. Each
 * of them finds the GameManager before Initialise, because every pooled bug is set up with its
 * difficulty. Killed bugs come back through the ReturnDead methods, which swap in a corpse, move
 * the bug from its active list to its ready list and, in survive or defend mode, lower a float
 * counter that drives the remaining-bugs bar. When that counter runs out or the hive falls,
 * AllBugsEliminated stops spawning, writes the tallies to MissionResults and cancels the pending
 * loops.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BugsSpawner : MonoBehaviour
{

    //----------------------ENEMIES PROPERTIES --------------------//
    public int armoredBugSamplesAmount;
    public int bugSamplesAmount;
    public int spikedBugSamplesAmount;

    /// <summary>
    /// Progress bar whose fill is bugsAmount divided by maxBugsAmount; every starter resets it to
    /// full.
    /// </summary>
    public Image remainingBugs;
    /// <summary>
    /// Copied from Settings in InitialiseDeadBugs; it picks the corpse prefab, including for
    /// corpses made when the pool runs dry.
    /// </summary>
    public bool detailedDeadBugs;

    /// <summary>
    /// Live neurons; HiveNeuronDestroyed removes entries, and the neuron spawn loop stops once the
    /// list is empty.
    /// </summary>
    public List<GameObject> hiveNeurons = new List<GameObject>();

    /// <summary>
    /// Each bug type has a ready list of pooled inactive bugs, an active list and a corpse pool;
    /// the ReturnDead methods move a killed bug from active back to ready.
    /// </summary>
    public List<GameObject> readyBugs = new List<GameObject>();
    public List<GameObject> activeBugs = new List<GameObject>();
    public List<GameObject> readyArmoredBugs = new List<GameObject>();
    public List<GameObject> activeArmoredBugs = new List<GameObject>();
    public List<GameObject> deadBugs = new List<GameObject>();
    public List<GameObject> deadArmoredBugs = new List<GameObject>();
    public List<GameObject> activeSpikedBugs = new List<GameObject>();
    public List<GameObject> readySpikedBugs = new List<GameObject>();
    public List<GameObject> deadSpikedBugs = new List<GameObject>();

    /// <summary>
    /// Idle spawn groups; SpawnBugsGroup takes the first one and ReturnGroup puts one back, so the
    /// count is how many more groups can be placed right now.
    /// </summary>
    public List<SpawnedGroupOfBugs> spawnedGroups = new List<SpawnedGroupOfBugs>();

    /// <summary>
    /// Targets handed to bugs by FindTargetForBug; FindPlayerObjects fills it without duplicates.
    /// </summary>
    public List<Transform> playerObjects = new List<Transform>();

    /// <summary>
    /// Cleared by AllBugsEliminated; the kill-count checks require it to be true, so the end of a
    /// wave runs once.
    /// </summary>
    public bool spawnBugs = false;
    /// <summary>
    /// Gates the tallies and the bugsAmount countdown in the ReturnDead methods; DeactivateAllBugs
    /// clears it so bugs killed at mission end don't count.
    /// </summary>
    public bool countBugs = false;

    public int samplesCollected = 0;

    /// <summary>
    /// Radius of the circle around the player where survive and ship-defend groups appear.
    /// </summary>
    public float spawnForbidDst;
    //--------------CACHE--------------//
    private Transform closestObject;

    /// <summary>
    /// Mode flags: survive or defend make kills lower bugsAmount; encounter is set for neuron and
    /// hive fights.
    /// </summary>
    private bool survive;
    private bool encounter;
    private bool defend;

    public Transform player;

    /// <summary>
    /// Pool sizes read by the Initialise methods; the starters compute the bug counts from threat
    /// level and difficulty, and spawnedGroupsPoolCount keeps its assigned value.
    /// </summary>
    public int bugsPoolCount;
    public int deadBugsPoolCount;
    public int armoredBugsPoolCount;
    public int deadArmoredBugsPoolCount;
    public int spikedBugsPoolCount;
    public int deadSpikedBugsPoolCount;
    public int spawnedGroupsPoolCount;

    /// <summary>
    /// Kill tallies that AllBugsEliminated copies into MissionResults.
    /// </summary>
    public int bugsKilled = 0;
    public int armoredBugsKilled = 0;
    public int spikedBugsKilled = 0;

    /// <summary>
    /// Current threat level; it shapes group sizes in the spawn loops and the per-kill countdown
    /// step in ReturnDeadBug.
    /// </summary>
    public int level;
    /// <summary>
    /// Read from the LevelGenerator on the same object; spawn points and placement squares are
    /// derived from it.
    /// </summary>
    public float levelSize;

    /// <summary>
    /// Method names for Invoke, which looks methods up by string, so renaming a spawn method means
    /// changing its string too.
    /// </summary>
    private string spawnBugSurvive = "SpawnBugSurvive";
    private string spawnBugHive = "SpawnBugHive";
    private string spawnBugDefend = "SpawnBugDefend";
    private string spawnBugDefendShip = "SpawnBugDefendShip";
    private string spawnBugHiveNeurons = "SpawnBugHiveNeurons";

    /// <summary>
    /// Set by SpawnHiveObject; SpawnBugHive places groups around it.
    /// </summary>
    public Transform hive;

    public GameManager manager;

    /// <summary>
    /// Created by StartDefend beyond the attacked edge; its up vector gives the line along which
    /// defend groups spread.
    /// </summary>
    public GameObject pointForSpawnOnDefend;
    public Minimap minimap;

    /// <summary>
    /// Seconds between successful spawns in the current loop; each mode sets it, mostly from the
    /// threat level.
    /// </summary>
    public float spawnTimeForBugs;
    /// <summary>
    /// bugsAmount is a float because, above level 1, a plain-bug kill lowers it by a fraction;
    /// maxBugsAmount keeps the start value for the bar.
    /// </summary>
    public float maxBugsAmount;
    public float bugsAmount;
    /// <summary>
    /// Index of the neuron where the next neuron-mode group spawns.
    /// </summary>
    public int neuronsCount;

    //-----------------METHODS---------------//
    void Start()
    {
        samplesCollected = 0;

        minimap = FindObjectOfType<Minimap>();

        MissionResults results = FindObjectOfType<MissionResults>();
        // Player objects are gathered only for fight or defend missions, and FindTargetForBug
        // depends on this list; an object named exactly Player must exist.
        if (results.fight || results.defend)
        {
            FindPlayerObjects();
            player = GameObject.Find("Player").transform;
        }
    }

    /// <summary>
    /// Builds every pool, so the pool counts and manager must be set first; corpses use fixed sizes
    /// of 300 plain and 30 each of the others.
    /// </summary>
    private void Initialise()
    {
        InitialiseBugs();
        InitialiseArmoredBugs();
        InitialiseSpikedBugs();
        InitialiseSpawnedGroups();
        InitialiseDeadBugs(300, 30, 30);
    }
    /// <summary>
    /// Picks a player object by an index from RandomGenerator over 0 to Count-1, after reseeding
    /// UnityEngine.Random from the clock's millisecond; the list must hold at least one entry.
    /// </summary>
    public Transform FindTargetForBug(Vector3 bugPosition)
    {
        Random.InitState(System.DateTime.Now.Millisecond);
        return playerObjects[RandomGenerator.RandomInt(0,playerObjects.Count-1)];
    }

    /// <summary>
    /// Chooses the mode by threat level: 1 to 5 is a survive wave, 6 to 8 adds one to three hive
    /// neurons, and 9 places a hive; any other value sizes no pools and starts no loop.
    /// </summary>
    public void StartEncounter(int threatLevel)
    {
        manager = FindObjectOfType<GameManager>();
        minimap = FindObjectOfType<Minimap>();

        print("started encounter");

        remainingBugs.fillAmount = 1f;

        spawnBugs = true;

        level = threatLevel;
        if(threatLevel >= 1 && threatLevel <= 5)
        {
            // Example at threat level 3: plain bugs start at 22+12=34 plus the random term, and at
            // difficulty 1 the scaling adds RoundToInt(34*0.3)=10.
            bugsPoolCount = 22 + 4 * threatLevel + RandomGenerator.RandomInt(0, 1);
            bugsPoolCount += Mathf.RoundToInt(bugsPoolCount * manager.difficulty * 0.3f);

            // Spiked bugs join from level 2 and armored bugs from level 3; below that, those
            // counts keep whatever value they already held.
            if (threatLevel > 1) 
            {
                spikedBugsPoolCount = 2 * threatLevel + RandomGenerator.RandomInt(0, 1);
                spikedBugsPoolCount += Mathf.RoundToInt(spikedBugsPoolCount * manager.difficulty * 0.3f);
            }
            if (threatLevel > 2) 
            {
                armoredBugsPoolCount = 3 * threatLevel + RandomGenerator.RandomInt(0, 1);
                armoredBugsPoolCount += Mathf.RoundToInt(armoredBugsPoolCount * manager.difficulty * 0.3f);
            }

            // Pools must exist before StartSurvive, because its first call to SpawnBugSurvive
            // checks the ready lists.
            Initialise();
            FindObjectOfType<UIManager>().ShowObjective("Exterminate alien threat");
            StartSurvive(threatLevel);
            // Set after StartSurvive, so the first reschedule uses StartSurvive's 1.6/level and
            // later ones use 1.5/level; at level 3 that is about 0.53 s, then 0.5 s.
            spawnTimeForBugs = 1.5f/threatLevel;
        }
        else if(threatLevel >=6 && threatLevel <=8)
        {
            encounter = true;
            countBugs = true;
            
            // Level 6 gives one neuron, level 7 two and level 8 three.
            for (int i = 0; i < threatLevel-5; i++)
            {
                SpawnHiveNeuron();
            }

            // Marks every entry, including any neuron already in the list.
            for (int i = 0; i < hiveNeurons.Count; i++)
            {
                minimap.MarkStaticEnemyOnMap(hiveNeurons[i]);
            }

            // The interval shortens with the neurons: 1.5 s for one neuron, 0.5 s for three.
            spawnTimeForBugs = 1.5f/hiveNeurons.Count;

            FindObjectOfType<UIManager>().ShowObjective("Destroy all hive neurons");

            // Pools scale with the neuron count; two neurons start the plain pool at 60.
            bugsPoolCount = 30 * hiveNeurons.Count;
            bugsPoolCount += Mathf.RoundToInt(bugsPoolCount * manager.difficulty * 0.3f);

            armoredBugsPoolCount = 5 * hiveNeurons.Count + RandomGenerator.RandomInt(0,1);
            armoredBugsPoolCount += Mathf.RoundToInt(armoredBugsPoolCount * manager.difficulty * 0.3f);

            spikedBugsPoolCount = 4 * hiveNeurons.Count + RandomGenerator.RandomInt(0,1);
            spikedBugsPoolCount += Mathf.RoundToInt(spikedBugsPoolCount * manager.difficulty * 0.3f);

            Initialise();

            // Starts the neuron loop, which ends by itself once no neuron is left.
            SpawnBugHiveNeurons();
        }
        else if(threatLevel == 9)
        {
            encounter = true;
            countBugs = true;

            // SpawnHive sets hive, which the minimap mark and SpawnBugHive read.
            SpawnHive();
            spawnTimeForBugs = 1.2f;

            // Hive mode uses fixed bases of 30 plain, 15 armored and 10 spiked bugs, plus random
            // terms and difficulty scaling.
            bugsPoolCount = 30;
            bugsPoolCount += Mathf.RoundToInt(bugsPoolCount * manager.difficulty * 0.3f);

            armoredBugsPoolCount = 15 + RandomGenerator.RandomInt(0,1);
            armoredBugsPoolCount += Mathf.RoundToInt(armoredBugsPoolCount * manager.difficulty * 0.3f);

            spikedBugsPoolCount = 10 + RandomGenerator.RandomInt(0,1);
            spikedBugsPoolCount += Mathf.RoundToInt(spikedBugsPoolCount * manager.difficulty * 0.3f);

            Initialise();

            minimap.MarkStaticEnemyOnMap(hive.gameObject);
            FindObjectOfType<UIManager>().ShowObjective("Destroy the hive");

            SpawnBugHive();
        }
    }

    public void StartDefend (Vector3 attackDirection, int threatLevel)
    {
        print("started defend");
        manager = FindObjectOfType<GameManager>();
        remainingBugs.fillAmount = 1f;
        spawnBugs = true;
        // levelSize is read here because the spawn point and the defend offsets derive from it.
        levelSize = gameObject.GetComponent<LevelGenerator>().levelSize;

        defend = true;
        countBugs = true;

        // Defend mode counts kills the same way as survive mode but clears the other mode flags.
        encounter = false;
        survive = false;

        level = threatLevel;
        // Kill target: level 1 needs 50 plus a random term, and above that the base drops by 3 per
        // level, so level 4 gives 28 plus the random term, while each plain kill there counts only
        // 1/(level+1).
        if (threatLevel == 1)
        {
            bugsAmount = 50 + RandomGenerator.RandomInt(1, 5);
        }
        else
        {
            bugsAmount = 40 - 3 * level + RandomGenerator.RandomInt(1, 3);
        }
        maxBugsAmount = bugsAmount;
        remainingBugs.fillAmount = 1f;

        bugsPoolCount = 18 + 7 * threatLevel;
        bugsPoolCount += Mathf.RoundToInt(bugsPoolCount * manager.difficulty * 0.3f);
        if (threatLevel > 1)
        {
            spikedBugsPoolCount = 2 * threatLevel + RandomGenerator.RandomInt(0, 1);
        }
        if (threatLevel > 2)
        {
            armoredBugsPoolCount = 1 + 2 * threatLevel + RandomGenerator.RandomInt(0, 1);
        }
        // These lines scale the current field values at every level, so a count of 0 stays 0.
        armoredBugsPoolCount += Mathf.RoundToInt(armoredBugsPoolCount * manager.difficulty * 0.3f);
        spikedBugsPoolCount += Mathf.RoundToInt(spikedBugsPoolCount * manager.difficulty * 0.3f);

        Initialise();

        // Level 4 gives a 0.5 s interval.
        spawnTimeForBugs = 2f / threatLevel;

        // A new marker object is made on each call; its rotation starts at identity, so for left
        // and right attacks its up vector is world up.
        pointForSpawnOnDefend = new GameObject("point");
        
        // The point sits 5 units beyond levelSize on the attack side; for up and down its up
        // vector is turned to world right, so groups spread along a horizontal edge. Any other
        // direction leaves the point at the origin.
        if(attackDirection == Vector3.right)
        {
            pointForSpawnOnDefend.transform.position = new Vector3(levelSize+5, 0f);

        }
        else if(attackDirection == Vector3.left)
        {
            pointForSpawnOnDefend.transform.position = new Vector3(-(levelSize+5), 0f);
        }
        else if(attackDirection == Vector3.up)
        {
            pointForSpawnOnDefend.transform.position = new Vector3(0f, (levelSize + 5));
            pointForSpawnOnDefend.transform.up = Vector3.right;
        }
        else if (attackDirection == Vector3.down)
        {
            pointForSpawnOnDefend.transform.position = new Vector3(0f, -(levelSize + 5));
            pointForSpawnOnDefend.transform.up = Vector3.right;
        }

        FindObjectOfType<UIManager>().ShowObjective("Defend the area");
        SpawnBugDefend();
    }

    /// <summary>
    /// Switches to survive mode without building pools, so it reuses the pools the caller built;
    /// HiveNeuronDestroyed calls it with level 3 after the last neuron falls.
    /// </summary>
    public void StartSurvive(int threatLevel)
    {
        spawnBugs = true;

        level = threatLevel;

        encounter = false;
        countBugs = true;

        defend = false;
        survive = true;

        if(threatLevel == 1)
        {
            bugsAmount = 50 + RandomGenerator.RandomInt(1,5);
        }
        else
        {
            // Example: level 3 gives 31 plus the random term.
            bugsAmount = 40 - threatLevel*3 + RandomGenerator.RandomInt(1,3);
        }
        maxBugsAmount = bugsAmount;
        remainingBugs.fillAmount = 1f;

        // StartEncounter overwrites this right afterwards; the call from HiveNeuronDestroyed keeps
        // 1.6/3, about 0.53 s.
        spawnTimeForBugs = 1.6f / threatLevel;

        SpawnBugSurvive();
    }

    /// <summary>
    /// Plain-bug wave at level 1, so each kill lowers bugsAmount by a full 1 and the wave ends
    /// after 20 kills plus a random term.
    /// </summary>
    public void StartShipDefend()
    {
        manager = FindObjectOfType<GameManager>();

        spawnBugs = true;

        level = 1;
        countBugs = true;

        encounter = false;
        defend = false;
        survive = true;

        bugsAmount = 20 + RandomGenerator.RandomInt(1, 5);

        maxBugsAmount = bugsAmount;
        remainingBugs.fillAmount = 1f;

        spawnTimeForBugs = 2f;

        bugsPoolCount = 10;
        bugsPoolCount += Mathf.RoundToInt(bugsPoolCount * manager.difficulty * 0.3f);
        // Zeroed so Initialise builds no armored or spiked bugs.
        armoredBugsPoolCount = 0;
        spikedBugsPoolCount = 0;

        Initialise();

        SpawnBugDefendShip();
    }

    /// <summary>
    /// Every spawn loop follows this pattern: while any ready list holds a bug it places a group
    /// and reschedules after spawnTimeForBugs, otherwise it retries after 1 s; the CancelInvoke in
    /// AllBugsEliminated ends it.
    /// </summary>
    private void SpawnBugDefendShip()
    {
        if (readyBugs.Count > 0 || readyArmoredBugs.Count > 0 || readySpikedBugs.Count > 0)
        {
            Random.InitState(System.DateTime.Now.Millisecond);
            // Groups are offset from the player by RandomPointOnCircle with radius spawnForbidDst.
            Vector3 position = player.position + RandomGenerator.RandomPointOnCircle(spawnForbidDst);

            int bugsAmount = 1+RandomGenerator.RandomInt(0, 1);
            int armoredBugsAmount = 0;
            int spikedBugsAmount = 0;

            SpawnBugsGroup(position, bugsAmount, armoredBugsAmount, spikedBugsAmount);
            Invoke(spawnBugDefendShip, (spawnTimeForBugs));
        }
        else
        {
            Invoke(spawnBugDefendShip, 1f);
        }
    }

    private void SpawnBugSurvive()
    {
        if (readyBugs.Count > 0 || readyArmoredBugs.Count > 0 || readySpikedBugs.Count > 0)
        {
            Random.InitState(System.DateTime.Now.Millisecond);
            Vector3 position = player.position + RandomGenerator.RandomPointOnCircle(spawnForbidDst);

            // Group size grows with level: at level 1 only plain bugs spawn, spiked bugs join from
            // level 2 and armored bugs from level 3.
            int bugsAmount = 1+RandomGenerator.RandomInt(0,level);
            int armoredBugsAmount = 0;

            int spikedBugsAmount = 0;

            if(level > 2)
            {
                armoredBugsAmount = RandomGenerator.RandomInt(0, level - 1);
            }
            if (level > 1)
            {
                spikedBugsAmount = RandomGenerator.RandomInt(1, 2);
            }

            SpawnBugsGroup(position, bugsAmount, armoredBugsAmount, spikedBugsAmount);
            Invoke(spawnBugSurvive, spawnTimeForBugs);
        }
        else
        {
            Invoke(spawnBugSurvive, 1f);
        }
    }

    /// <summary>
    /// Neuron loop; when the neuron list is empty it neither spawns nor reschedules, which ends the
    /// loop.
    /// </summary>
    private void SpawnBugHiveNeurons()
    {
        if (hiveNeurons.Count > 0)
        {
            if (readyBugs.Count > 0 || readyArmoredBugs.Count > 0 || readySpikedBugs.Count > 0)
            {
                Random.InitState(System.DateTime.Now.Millisecond);
                // neuronsCount cycles through the neurons round-robin. A destroyed neuron shrinks
                // the list, so the index is wrapped into range before it is used.
                Vector3 position = hiveNeurons[neuronsCount % hiveNeurons.Count].transform.position + RandomGenerator.RandomPointOnCircle(5f);

                // The random bounds depend on how many neurons are still alive.
                int bugsAmount = RandomGenerator.RandomInt(3,hiveNeurons.Count);
                int armoredBugsAmount = RandomGenerator.RandomInt(0, hiveNeurons.Count);
                int spikedBugsAmount = RandomGenerator.RandomInt(1, hiveNeurons.Count);

                SpawnBugsGroup(position, bugsAmount, armoredBugsAmount, spikedBugsAmount);

                // Wraps the index after the last neuron; with three neurons it runs 0, 1, 2, 0.
                if (neuronsCount >= hiveNeurons.Count-1)
                {
                    neuronsCount = 0;
                }
                else
                {
                    neuronsCount++;
                }
                Invoke(spawnBugHiveNeurons, (spawnTimeForBugs));
            }
            else
            {
                Invoke(spawnBugHiveNeurons, 1f);
            }
        }
    }

    private void SpawnBugHive()
    {
        if (readyBugs.Count > 0 || readyArmoredBugs.Count > 0 || readySpikedBugs.Count > 0)
        {
            Random.InitState(System.DateTime.Now.Millisecond);
            // Groups are offset from the hive by RandomPointOnCircle with radius 5.
            Vector3 position = hive.position + RandomGenerator.RandomPointOnCircle(5f);

            int bugsAmount = 3+RandomGenerator.RandomInt(2,5);
            int armoredBugsAmount = RandomGenerator.RandomInt(0, 2);
            int spikedBugsAmount = RandomGenerator.RandomInt(1, 2);

            SpawnBugsGroup(position, bugsAmount, armoredBugsAmount, spikedBugsAmount);

            Invoke(spawnBugHive, spawnTimeForBugs);
        }
        else
        {
            Invoke(spawnBugHive, 1f);
        }
    }

    private void SpawnBugDefend()
    {
        if (readyBugs.Count > 0|| readyArmoredBugs.Count > 0 || readySpikedBugs.Count > 0)
        {
            Random.InitState(System.DateTime.Now.Millisecond);
            // Offsets along the marker's up vector by up to half of levelSize in each direction,
            // which spreads groups along the attacked edge.
            float randomOffset = Random.Range(-levelSize/2, levelSize/2);
            Vector3 position = pointForSpawnOnDefend.transform.position + (pointForSpawnOnDefend.transform.up * randomOffset);

            // Example at level 3: 3 plus RandomInt(0,6) plain bugs, RandomInt(1,3) spiked and
            // RandomInt(0,2) armored.
            int bugsAmount = 3 + RandomGenerator.RandomInt(0, 2*level);
            int armoredBugsAmount = 0;
            int spikedBugsAmount = 0;

            if (level > 1) 
            { 
                spikedBugsAmount = RandomGenerator.RandomInt(1, level); 
            }
            if (level > 2) 
            { 
                armoredBugsAmount = RandomGenerator.RandomInt(0, level-1); 
            }
            
            SpawnBugsGroup(position, bugsAmount, armoredBugsAmount, spikedBugsAmount);

            Invoke(spawnBugDefend, spawnTimeForBugs);
        }
        else
        {
            Invoke(spawnBugDefend, 1f);
        }
    }

    /// <summary>
    /// Retries with a fresh random point until no collider lies within radius 1; the point is
    /// rounded and drawn from a square sized levelSize-1.
    /// </summary>
    public void SpawnHiveNeuron()
    {
        levelSize = gameObject.GetComponent<LevelGenerator>().levelSize;
        Vector3 position = RandomGenerator.RoundVector3(RandomGenerator.RandomPointInSquare(levelSize - 1, levelSize - 1));
        if(Physics2D.OverlapCircle(new Vector2(position.x,position.y), 1f) == true)
        {
            SpawnHiveNeuron();
        }
        else
        {
            SpawnNeuron(position);
        }
    }

    private void SpawnNeuron(Vector3 position)
    {
        GameObject hiveNeuron = Instantiate(Resources.Load<GameObject>("Enemies/HiveNeuron"), position, Quaternion.identity);
        hiveNeurons.Add(hiveNeuron);
    }

    /// <summary>
    /// Same retry as SpawnHiveNeuron, with a clearance radius of 3 and a square sized levelSize-3.
    /// </summary>
    private void SpawnHive()
    {
        levelSize = gameObject.GetComponent<LevelGenerator>().levelSize;
        Vector3 position = RandomGenerator.RoundVector3(RandomGenerator.RandomPointInSquare(levelSize - 3, levelSize - 3));
        if (Physics2D.OverlapCircle(new Vector2(position.x, position.y), 3f) == true)
        {
            SpawnHive();
        }
        else
        {
            SpawnHiveObject(position);
        }
    }

    private void SpawnHiveObject(Vector3 position)
    {
        GameObject hiveObject = Instantiate(Resources.Load<GameObject>("Enemies/Hive"), position, Quaternion.identity);
        hive = hiveObject.transform;
    }

    
    /// <summary>
    /// Takes the first idle group, places it and hands it the counts; with no idle group the
    /// request is dropped, and the calling loop still reschedules.
    /// </summary>
    private void SpawnBugsGroup(Vector3 position, int bugsAmount, int armoredBugsAmount, int spikedBugsAmount)
    {
        if (spawnedGroups.Count > 0)
        {
            spawnedGroups[0].gameObject.SetActive(true);

            spawnedGroups[0].transform.position = position;
            spawnedGroups[0].Spawn(bugsAmount, armoredBugsAmount, spikedBugsAmount);

            spawnedGroups.Remove(spawnedGroups[0]);
        }
    }

    private void InitialiseBugs()
    {
        Border[] borders = FindObjectsOfType<Border>();

        // Each pooled bug is parented to this object, given this spawner as parent, set up with
        // the game difficulty and stored inactive in the ready list.
        for (int i = 0; i < bugsPoolCount; i++)
        {
            GameObject bug = Instantiate(Resources.Load<GameObject>("Enemies/Bug"), Vector3.zero, Quaternion.identity, transform);

            bug.GetComponent<Bug>().parent = this;
            bug.GetComponent<Bug>().Setup(manager.difficulty);
            bug.GetComponent<Health>().Setup(manager.difficulty);

            readyBugs.Add(bug);
            bug.SetActive(false);
        }
    }

    private void InitialiseArmoredBugs()
    {
        Border[] borders = FindObjectsOfType<Border>();

        // Same steps as InitialiseBugs, for armored bugs.
        for (int i = 0; i < armoredBugsPoolCount; i++)
        {
            GameObject armoredBug = Instantiate(Resources.Load<GameObject>("Enemies/ArmoredBug"), Vector3.zero, Quaternion.identity, transform);

            armoredBug.GetComponent<ArmoredBug>().parent = this;
            armoredBug.GetComponent<ArmoredBug>().Setup(manager.difficulty);
            armoredBug.GetComponent<Health>().Setup(manager.difficulty);

            readyArmoredBugs.Add(armoredBug);
            armoredBug.SetActive(false);
        }
    }

    private void InitialiseSpikedBugs()
    {
        Border[] borders = FindObjectsOfType<Border>();

        // Same steps as InitialiseBugs, for spiked bugs.
        for (int i = 0; i < spikedBugsPoolCount; i++)
        {
            GameObject spikedBug = Instantiate(Resources.Load<GameObject>("Enemies/SpikedBug"), Vector3.zero, Quaternion.identity, transform);

            spikedBug.GetComponent<SpikedBug>().parent = this;
            spikedBug.GetComponent<SpikedBug>().Setup(manager.difficulty);
            spikedBug.GetComponent<Health>().Setup(manager.difficulty);

            readySpikedBugs.Add(spikedBug);
            spikedBug.SetActive(false);
        }
    }

    private void InitialiseSpawnedGroups()
    {
        // Groups are created at the origin without a parent transform and start inactive in the
        // pool.
        for (int i = 0; i < spawnedGroupsPoolCount; i++)
        {
            SpawnedGroupOfBugs group = Instantiate(Resources.Load<GameObject>("SpawnedGroup"), Vector3.zero, Quaternion.identity).GetComponent<SpawnedGroupOfBugs>();
            spawnedGroups.Add(group);
            group.parent = this;

            group.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Each call builds corpse pools with the plain prefab chosen by the Settings flag; the flag is
    /// cached for the fallback in ReturnDeadBug.
    /// </summary>
    private void InitialiseDeadBugs(int deadBugsAmount, int deadArmoredBugsAmount, int deadSpikedBugsAmount)
    {
        detailedDeadBugs = FindObjectOfType<Settings>().detailedDeadBugs;
        string deadBugPrefabName = string.Empty;
        if (detailedDeadBugs)
        {
            deadBugPrefabName = "DeadBugHQ";
        }
        else
        {
            deadBugPrefabName = "DeadBug";
        }

        for (int i = 0; i < deadBugsAmount; i++)
        {
            GameObject bug = Instantiate(Resources.Load<GameObject>("Enemies/" + deadBugPrefabName));
            bug.SetActive(false);
            deadBugs.Add(bug);
        }
        for (int i = 0; i < deadArmoredBugsAmount; i++)
        {
            GameObject bug = Instantiate(Resources.Load<GameObject>("Enemies/DeadArmoredBug"));
            bug.SetActive(false);
            deadArmoredBugs.Add(bug);
        }
        for (int i = 0; i < deadSpikedBugsAmount; i++)
        {
            GameObject bug = Instantiate(Resources.Load<GameObject>("Enemies/DeadSpikedBug"));
            bug.SetActive(false);
            deadSpikedBugs.Add(bug);
        }
    }

    /// <summary>
    /// Swaps the killed bug for a pooled corpse at the same position and rotation, or for a new
    /// untracked corpse when the pool is empty, then returns the bug to the ready pool.
    /// </summary>
    public void ReturnDeadBug(GameObject bug)
    {
        if (deadBugs.Count > 0)
        {
            deadBugs[0].transform.position = bug.transform.position;
            deadBugs[0].transform.rotation = bug.transform.rotation;

            deadBugs[0].SetActive(true);
            // DontRequireReceiver keeps SendMessage from logging an error when the corpse has no
            // Death method.
            deadBugs[0].SendMessage("Death", SendMessageOptions.DontRequireReceiver);
            deadBugs.Remove(deadBugs[0]);
        }

        else
        {
            if (detailedDeadBugs)
            {
                GameObject deadbug = Instantiate(Resources.Load<GameObject>("Enemies/DeadBugHQ"), bug.transform.position, bug.transform.rotation);
                deadbug.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
            }
            else
            {
                GameObject deadbug = Instantiate(Resources.Load<GameObject>("Enemies/DeadBug"), bug.transform.position, bug.transform.rotation);
                deadbug.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
            }
        }

        bug.SetActive(false);
        // Parked at the origin while inactive, matching where Initialise creates pooled bugs.
        bug.transform.position = Vector3.zero;
        activeBugs.Remove(bug);
        readyBugs.Add(bug);
        minimap.RemoveDynamicEnemieMark(bug);
        


        if (countBugs)
        {
            bugsKilled++;
            samplesCollected += bugSamplesAmount;

            // Above level 1 a plain kill counts 1/(level+1); at level 4 that is 0.2, so five plain
            // kills equal one armored or spiked kill.
            if (survive || defend)
            {
                if (level == 1)
                {
                    bugsAmount -= 1;
                }
                else
                {
                    bugsAmount -= (1f / (level+1));
                }
                // Example: 14 left of 28 fills the bar to 0.5.
                remainingBugs.fillAmount = bugsAmount / maxBugsAmount;

                // spawnBugs is cleared inside AllBugsEliminated, so later kills that push the
                // count below zero don't end the mission again.
                if (bugsAmount <= 0 && spawnBugs)
                {
                    AllBugsEliminated();
                }
            }
        }
    }

    /// <summary>
    /// Works like ReturnDeadBug, but the corpse gets no Death message and each kill counts a full
    /// 1.
    /// </summary>
    public void ReturnDeadArmoredBug(GameObject armoredBug)
    {
        if (deadArmoredBugs.Count > 0)
        {
            deadArmoredBugs[0].transform.position = armoredBug.transform.position;
            deadArmoredBugs[0].transform.rotation = armoredBug.transform.rotation;

            deadArmoredBugs[0].SetActive(true);
            deadArmoredBugs.Remove(deadArmoredBugs[0]);
        }
        else
        {
            Instantiate(Resources.Load<GameObject>("Enemies/DeadArmoredBug"), armoredBug.transform.position, armoredBug.transform.rotation);
        }

        armoredBug.SetActive(false);
        armoredBug.transform.position = Vector3.zero;
        activeArmoredBugs.Remove(armoredBug);
        readyArmoredBugs.Add(armoredBug);
        minimap.RemoveDynamicEnemieMark(armoredBug);

        if (countBugs)
        {
            armoredBugsKilled++;
            samplesCollected += armoredBugSamplesAmount;

            if (survive || defend)
            {
                bugsAmount -= 1;
                remainingBugs.fillAmount = bugsAmount / maxBugsAmount;

                if (bugsAmount <= 0 && spawnBugs)
                {
                    AllBugsEliminated();
                }
            }
        }
    }

    /// <summary>
    /// Same flow as ReturnDeadArmoredBug, for spiked bugs.
    /// </summary>
    public void ReturnDeadSpikedBug(GameObject spikedBug)
    {
        if (deadSpikedBugs.Count > 0)
        {
            deadSpikedBugs[0].transform.position = spikedBug.transform.position;
            deadSpikedBugs[0].transform.rotation = spikedBug.transform.rotation;

            deadSpikedBugs[0].SetActive(true);
            deadSpikedBugs.Remove(deadSpikedBugs[0]);
        }
        else
        {
            Instantiate(Resources.Load<GameObject>("Enemies/DeadSpikedBug"), spikedBug.transform.position, spikedBug.transform.rotation);
        }

        spikedBug.SetActive(false);
        spikedBug.transform.position = Vector3.zero;
        activeSpikedBugs.Remove(spikedBug);
        readySpikedBugs.Add(spikedBug);
        minimap.RemoveDynamicEnemieMark(spikedBug);

        if (countBugs)
        {
            spikedBugsKilled++;
            samplesCollected += spikedBugSamplesAmount;

            if (survive || defend)
            {
                bugsAmount -= 1;
                remainingBugs.fillAmount = bugsAmount / maxBugsAmount;

                if (bugsAmount <= 0 && spawnBugs)
                {
                    AllBugsEliminated();
                }
            }
        }
    }

    /// <summary>
    /// Puts a finished group back at the end of the pool, inactive, for SpawnBugsGroup to reuse.
    /// </summary>
    public void ReturnGroup(SpawnedGroupOfBugs spawnedgroup)
    {
        spawnedGroups.Add(spawnedgroup);
        spawnedgroup.gameObject.SetActive(false);
    }

    /// <summary>
    /// When the last neuron goes, the fight turns into a level 3 survive wave with a fresh kill
    /// target; the neuron loop then finds the list empty and stops.
    /// </summary>
    public void HiveNeuronDestroyed(GameObject hiveNeuron)
    {
        hiveNeurons.Remove(hiveNeuron);
        
        if (hiveNeurons.Count == 0)
        {
            StartSurvive(3);
        }
    }

    /// <summary>
    /// AllBugsEliminated runs first, so hiveDestroyed is set after the other results are written.
    /// </summary>
    public void HiveDestroyed()
    {
        AllBugsEliminated();
        FindObjectOfType<MissionResults>().hiveDestroyed = true;
    }

    /// <summary>
    /// Ends the wave: spawning stops, the remaining bugs are killed after short delays, results are
    /// written and the mission screen is scheduled after 1 s. CancelInvoke comes last and stops
    /// every pending spawn loop on this component, but not the Invoke scheduled on the UIManager.
    /// </summary>
    public void AllBugsEliminated()
    {
        spawnBugs = false;

        FindObjectOfType<PowerManagement>().CalculatePower(false);

        FindObjectOfType<MusicScript>().TurnMusicOff();

        UIManager uiManager = GameObject.Find("UIManager").GetComponent<UIManager>();
        uiManager.HideControls();

        DeactivateAllBugs();

        MissionResults results = FindObjectOfType<MissionResults>();
        // A fight mission takes precedence, and only a defend mission calculates chunk income.
        if (results.fight)
        {
            results.sectorCleared = true;
        }
        else if (results.defend)
        {
            results.sucsesfullyDefended = true;
            results.CalculateIncomeOfChunk();
        }

        results.samplesCollected = samplesCollected;
        results.bugsKilled = bugsKilled;
        results.armoredBugsKilled = armoredBugsKilled;
        results.spikedBugsKilled = spikedBugsKilled;
        results.shotsFired = FindObjectOfType<Weapon>().shotsFired;

        uiManager.Invoke("MissionFinished", 1f);

        CancelInvoke();
    }

    /// <summary>
    /// Each active bug's Health gets killObject after a delay of 0.2 to 1 s, with Random reseeded
    /// per index so the deaths are staggered; countBugs is cleared first so these kills leave the
    /// tallies untouched.
    /// </summary>
    public void DeactivateAllBugs()
    {
        countBugs = false;

        int noise = System.DateTime.Now.Millisecond;

        for (int i = 0; i < activeBugs.Count; i++)
        {
            UnityEngine.Random.InitState(noise + i);

            activeBugs[i].GetComponent<Health>().Invoke(StringsHolder.killObject, UnityEngine.Random.Range(0.2f, 1f));
        }

        for (int i = 0; i < activeArmoredBugs.Count; i++)
        {
            UnityEngine.Random.InitState(noise + i);

            activeArmoredBugs[i].GetComponent<Health>().Invoke(StringsHolder.killObject, UnityEngine.Random.Range(0.2f, 1f));
        }

        for (int i = 0; i < activeSpikedBugs.Count; i++)
        {
            UnityEngine.Random.InitState(noise + i);

            activeSpikedBugs[i].GetComponent<Health>().Invoke(StringsHolder.killObject, UnityEngine.Random.Range(0.2f, 1f));
        }
    }

    /// <summary>
    /// Adds every object with the player-object tag and the object named Player, skipping entries
    /// already present, so repeated calls don't duplicate targets.
    /// </summary>
    public void FindPlayerObjects()
    {
        // The local array shadows the field, so the code below uses this. to reach the field.
        GameObject[] playerObjects = GameObject.FindGameObjectsWithTag(StringsHolder.playerObjectTag);
        for (int i = 0; i < playerObjects.Length; i++)
        {
            if (!this.playerObjects.Contains(playerObjects[i].transform))
            {
                this.playerObjects.Add(playerObjects[i].transform);
            }
        }
        if(!this.playerObjects.Contains(GameObject.Find("Player").transform))
        {
            this.playerObjects.Add(GameObject.Find("Player").transform);
        }
    }

    /// <summary>
    /// Returns the nearest active bug of any kind, or null while none is active.
    /// </summary>
    public Transform FindTargetForTurret(Vector3 turretPosition)
    {
        // type records which list closestIndex belongs to: 1 is plain, 2 armored and 3 spiked,
        // while 0 means no bug was found.
        int closestIndex = 0;
        int type = 0;
        float distance;

        distance = Mathf.Infinity;
        float bugDistance = 0f;
        for (int i = 0; i < activeBugs.Count; i++)
        {
            bugDistance = (turretPosition - activeBugs[i].transform.position).magnitude;
            // The strict comparison keeps the first bug on ties, so plain bugs win ties over
            // armored bugs and armored over spiked.
            if (bugDistance < distance)
            {
                distance = bugDistance;
                closestIndex = i;
                type = 1;
            }
        }
        for (int i = 0; i < activeArmoredBugs.Count; i++)
        {
            bugDistance = (turretPosition - activeArmoredBugs[i].transform.position).magnitude;
            if (bugDistance < distance)
            {
                distance = bugDistance;
                closestIndex = i;
                type = 2;
            }
        }
        for (int i = 0; i < activeSpikedBugs.Count; i++)
        {
            bugDistance = (turretPosition - activeSpikedBugs[i].transform.position).magnitude;
            if (bugDistance < distance)
            {
                distance = bugDistance;
                closestIndex = i;
                type = 3;
            }
        }

        switch (type)
        {
            case 1:
                return activeBugs[closestIndex].transform;
            case 2:
                return activeArmoredBugs[closestIndex].transform;
            case 3:
                return activeSpikedBugs[closestIndex].transform;
        }
        return null;
    }
}
