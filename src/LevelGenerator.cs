/*
 * Fills a 2D level with rock and metal-deposit prefabs loaded from Resources, placing each one
 * only where Physics2D.OverlapCircle finds no collider. GenerateSandRocksLevel runs the stages in
 * order: metal deposits with a temporary 3-unit collider, flat rocks whose added colliders are
 * destroyed at once, clustered rock areas, loose random rocks, and last the removal of the deposit
 * colliders. Each check sees only colliders already present, so this order decides what must keep
 * clear of what. Most random draws are preceded by Random.InitState(seed) and seed++, and
 * triesToPlaceRock is one retry counter shared by every placement method.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelGenerator : MonoBehaviour
{
    /// <summary>
    /// Side of the square passed to RandomPointInSquare for area centres and loose rocks; flat
    /// rocks use it plus 4, and metal deposits use half of it, rounded.
    /// </summary>
    public float levelSize;
    /// <summary>
    /// Bounds for the random area radius; minRockArea is also the floor below which CheckAreaPoint
    /// stops shrinking a blocked area.
    /// </summary>
    public float minRockArea;
    public float maxRockArea;
    /// <summary>
    /// Range limits only the inspector slider; GenerateSandRocksLevel assigns areasAmount here
    /// without clamping it.
    /// </summary>
    [Range(0, 30)]
    public int amountOfAreas;

    /// <summary>
    /// Set from the clock's millisecond (0 to 999) at the start of a pass and incremented after
    /// each reseed, so one pass walks through consecutive seeds.
    /// </summary>
    private int seed;
    /// <summary>
    /// Callers reset it to 0 before each placement, and the placement methods stop once it reaches
    /// their limit: 5, or 100 for metal deposits.
    /// </summary>
    private int triesToPlaceRock;

    /// <summary>
    /// Suffixes for the prefab names Rock1 to Rock3, SmallRock1 to SmallRock4 and FlatRock1 to
    /// FlatRock5; each one moves on only when a rock of that kind is actually placed.
    /// </summary>
    private int smallRocksCount;
    private int bigRocksCount;
    private int flatRocksCount;

    /// <summary>
    /// Scratch list for the four random corners of the current area; it is emptied once they have
    /// been moved into areaPoints.
    /// </summary>
    public List<Vector3> randomPoints = new List<Vector3>();
    /// <summary>
    /// Ordered corners of the area being filled; CreatePoint reads indices 0 to 3, so
    /// CreateRockArea must fill this first.
    /// </summary>
    public List<Vector3> areaPoints = new List<Vector3>();

    /// <summary>
    /// Deposits placed so far; the minimap marking and RemoveCollidersOnMetals both walk this list.
    /// </summary>
    public List<GameObject> metalsSources = new List<GameObject>(); 
    /// <summary>
    /// The CircleCollider2D added to each flat rock, kept so RemoveCollidersFromFlatRocks can
    /// destroy them.
    /// </summary>
    public List<CircleCollider2D> flatRocks = new List<CircleCollider2D>(); 
    void Start()
    {
    }

    public void GenerateSandRocksLevel(float minArea, float maxArea, int areasAmount, int metalsAmount, int threatLevel)
    {
        // Resetting the counters makes every pass start from Rock1, SmallRock1 and FlatRock1.
        smallRocksCount = 1;
        bigRocksCount = 1;
        flatRocksCount = 1;

        seed = System.DateTime.Now.Millisecond;

        minRockArea = minArea;
        maxRockArea = maxArea;
        amountOfAreas = areasAmount;

        Minimap minimap;

        // Deposits go first so their 3-unit colliders push every later rock away; a Minimap must
        // exist in the scene whenever metalsAmount is positive, because each deposit is marked on
        // it.
        if (metalsAmount > 0)
        {
            PlaceMetals(metalsAmount);
            minimap = FindObjectOfType<Minimap>();
            for (int i = 0; i<metalsSources.Count; i++)
            {
                minimap.MarkMetalsSourceOnMap(metalsSources[i].transform.position); 
            }
        }
        
        // Seven flat-rock placements per area, so 4 areas make 28 calls, each allowed up to 5
        // tries.
        PlaceFlatRocks(areasAmount*7);

        // The flat-rock colliders go before any area is picked, so areas and loose rocks may cover
        // flat rocks.
        RemoveCollidersFromFlatRocks();

        for (int i = 0; i < amountOfAreas; i++)
        {
            triesToPlaceRock = 0;
            PickPointForArea();
        }

        // Loose rocks are 2.5 per area up to 5 areas and 1.5 per area above that. Mathf.RoundToInt
        // sends .5 to the even integer, so 3 areas give 8, 5 give 12 (not 13) and 10 give 15.
        int randomRocks = 0;
        if (amountOfAreas <= 5)
        {
            randomRocks = Mathf.RoundToInt(2.5f * amountOfAreas);
        } else
        {
            randomRocks = Mathf.RoundToInt(1.5f * amountOfAreas);
        }

        for (int i = 0; i < randomRocks; i++)
        {
            triesToPlaceRock = 0;
            PlaceRandomRock();
        }
        
        // Removed only after every rock is placed, so the deposits stay clear for the whole pass.
        if (metalsAmount > 0)
        {
            RemoveCollidersOnMetals();
        }
        
    }

    /// <summary>
    /// Repeats only the area stage, with a fresh clock seed, the current amountOfAreas, minRockArea
    /// and maxRockArea, and the name counters where they were left.
    /// </summary>
    public void SandRocks()
    {
        seed = System.DateTime.Now.Millisecond;
        for (int i = 0; i < amountOfAreas; i++)
        {
            triesToPlaceRock = 0;
            PickPointForArea();
        }
    }

    /// <summary>
    /// The same stages as GenerateSandRocksLevel without deposits: RandomInt(3, 7) areas, seven
    /// flat-rock placements per area and RandomInt(7, 11) loose rocks, with the current minRockArea
    /// and maxRockArea.
    /// </summary>
    public void LandingZone()
    {
        smallRocksCount = 1;
        bigRocksCount = 1;
        flatRocksCount = 1;

        seed = System.DateTime.Now.Millisecond;

        int flatRocksAmount = RandomGenerator.RandomInt(3, 7);

        PlaceFlatRocks(flatRocksAmount*7);

        RemoveCollidersFromFlatRocks();

        for (int i = 0; i < flatRocksAmount; i++)
        {
            triesToPlaceRock = 0;
            PickPointForArea();
        }

        int randomRocksAmount = RandomGenerator.RandomInt(7,11);

        for (int i = 0; i < randomRocksAmount; i++)
        {
            triesToPlaceRock = 0;
            PlaceRandomRock();
        }
    }

    /// <summary>
    /// Reseeds once before drawing the centre and again before drawing the radius from minRockArea
    /// to maxRockArea; CheckAreaPoint then decides whether the area fits.
    /// </summary>
    public void PickPointForArea()
    {
        Random.InitState(seed);
        seed++;
        Vector3 point = RandomGenerator.RandomPointInSquare(levelSize, levelSize); //Deciding the place of a future round area in the sandy chunk with random generator

        Random.InitState(seed);
        seed++;

        CheckAreaPoint(point, Random.Range(minRockArea, maxRockArea));
        
    }

    

    /// <summary>
    /// An area is created only where the whole circle is free. Otherwise the radius shrinks by 1
    /// while it stays above minRockArea: with minRockArea 3 and radius 6.4 it tries 5.4, 4.4 and
    /// 3.4, then counts a try and draws a new centre and radius. After the sixth blocked centre
    /// (five retries) the area is skipped.
    /// </summary>
    private void CheckAreaPoint(Vector3 pointForArea, float areaRadius)
    {
        if (Physics2D.OverlapCircle(pointForArea, areaRadius) == null)
        {
            triesToPlaceRock = 0;
            CreateRockArea(pointForArea, areaRadius);
        } else if (triesToPlaceRock < 5)
        {
            //This if check if the radius of the new area is large enough and then it is lowering it's radius if it doesn't left place for one for a bit
            if (areaRadius - 1 > minRockArea)
            {
                areaRadius -= 1;
                CheckAreaPoint(pointForArea, areaRadius);
            } else
            {
                triesToPlaceRock += 1;
                PickPointForArea();
            }
            
        }
    }

    public void CreateRockArea(Vector3 centreOfArea, float areaRadius)
    {
        areaPoints.Clear();
        randomPoints.Clear();
        // One holder per area, parented to the generator, so the rocks of an area are grouped
        // under it.
        GameObject rocksPlaceHolder = new GameObject("rockArea");
        rocksPlaceHolder.transform.position = centreOfArea;
        rocksPlaceHolder.transform.parent = transform;

        //Random area bounds generation
        for (int i = 0; i < 4; i++)
        {
            // Four corners are drawn on the area's circle, each with its own seed.
            Random.InitState(seed);
            seed++;
            Vector3 point = RandomGenerator.RandomPointOnCircle(areaRadius) + centreOfArea;
            randomPoints.Add(point);
        }

        // The corners are ordered as highest z first, then the highest x of the three left, then
        // the lowest z of the two left, then the last one; CreatePoint sums the angles between
        // consecutive entries in this order. Strict comparisons keep the earliest index on ties.
        int maxZIndex = 0;
        for (int i = 0; i < 4; i++)
        {
            Vector3 point = randomPoints[i];
            if (point.z > randomPoints[maxZIndex].z)
            {
                maxZIndex = i;
            }
        }

        areaPoints.Add(randomPoints[maxZIndex]);
        randomPoints.Remove(randomPoints[maxZIndex]);

        int maxXIndex = 0;
        for (int i = 0; i < 3; i++)
        {
            Vector3 point = randomPoints[i];
            if (point.x > randomPoints[maxXIndex].x)
            {
                maxXIndex = i;
            }
        }

        areaPoints.Add(randomPoints[maxXIndex]);
        randomPoints.Remove(randomPoints[maxXIndex]);

        int minZIndex = 0;
        for (int i = 0; i < 2; i++)
        {
            Vector3 point = randomPoints[i];
            if (point.z < randomPoints[minZIndex].z)
            {
                minZIndex = i;
            }
        }

        areaPoints.Add(randomPoints[minZIndex]);
        randomPoints.Remove(randomPoints[minZIndex]);

        // The one corner left goes last, and randomPoints is left empty for the next area.
        areaPoints.Add(randomPoints[0]);
        randomPoints.Clear();

        //Spawning rocks inside bounds
        int rocksAmount = Mathf.RoundToInt(5 * areaRadius);
        // Fifteen calls, each making one placement attempt, so an area gets at most 15 rocks.
        for (int i = 0; i < 15; i++)
        {
            triesToPlaceRock = 0;
            PlaceRockInPoint(centreOfArea, areaRadius, rocksPlaceHolder.transform);
        }
    }

    /// <summary>
    /// Draws points in the area's circle until the four corners, seen from the point, span at least
    /// 340 degrees. From inside the quadrilateral the unsigned angles between consecutive corners
    /// add up to 360 (4 × 90 at a square's centre), while from further outside they add up to less.
    /// The 340 margin also passes points just outside an edge. The loop runs until a point
    /// qualifies, and it needs four entries in areaPoints.
    /// </summary>
    public Vector3 CreatePoint(Vector3 centreOfArea, float areaRadius)
    {
        float angleSummary = 0f;
        Vector3 point = Vector3.zero;
        while (angleSummary < 340f)
        {
            angleSummary = 0f;
            Random.InitState(seed);
            seed++;
            point = RandomGenerator.RandomPointInCircle(areaRadius) + centreOfArea;
            angleSummary += Vector3.Angle(areaPoints[0] - point, areaPoints[1] - point);
            angleSummary += Vector3.Angle(areaPoints[1] - point, areaPoints[2] - point);
            angleSummary += Vector3.Angle(areaPoints[2] - point, areaPoints[3] - point);
            angleSummary += Vector3.Angle(areaPoints[3] - point, areaPoints[0] - point);
        }
        return point;
    }

    /// <summary>
    /// One attempt per call: it picks a size and a point from CreatePoint, rounds the point with
    /// RoundVector3, and places the rock only if its test circle is free. A blocked spot is
    /// dropped, not retried.
    /// </summary>
    public void PlaceRockInPoint(Vector3 centreOfArea, float areaRadius, Transform rocksPlaceHolder)
    {
        if (triesToPlaceRock < 5)
        {
            
            triesToPlaceRock += 1;
            Random.InitState(seed);
            seed++;
            int rockSize = RandomGenerator.RandomInt(0, 2);
            Vector3 randomPoint = CreatePoint(centreOfArea, areaRadius);
            Random.InitState(seed);
            seed++;
            randomPoint = RandomGenerator.RoundVector3(randomPoint);

            GameObject rock;

            if (rockSize == 0)
            {
                // A big rock (rockSize 0) tests a radius-1 circle shifted by (-0.5, 0.5) from its
                // spawn point; any other size is small and tests a radius-0.5 circle centred on
                // the point.
                if (Physics2D.OverlapCircle(new Vector2(randomPoint.x, randomPoint.y) + new Vector2(-0.5f, 0.5f), 1f) == null)
                {
                    Random.InitState(seed);
                    seed++;
                    rock = Instantiate(Resources.Load<GameObject>("Rock" + bigRocksCount.ToString()), randomPoint, Quaternion.identity, rocksPlaceHolder);
                    rock.name = rock.name.Replace("(Clone)", StringsHolder.emptyString);
                    if (bigRocksCount == 3)
                    {
                        bigRocksCount = 1;
                    } else
                    {
                        bigRocksCount += 1;
                    }
                }

            }
            else
            {
                if (Physics2D.OverlapCircle(new Vector2(randomPoint.x, randomPoint.y), 0.5f) == null)
                {
                    Random.InitState(seed);
                    seed++;

                    rock = Instantiate(Resources.Load<GameObject>("SmallRock" + smallRocksCount.ToString()), randomPoint, Quaternion.identity, rocksPlaceHolder);
                    rock.name = rock.name.Replace("(Clone)", StringsHolder.emptyString);
                    if (smallRocksCount == 4)
                    {
                        smallRocksCount = 1;
                    } else
                    {
                        smallRocksCount += 1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Works like PlaceRockInPoint, but the point comes from the whole levelSize square and the
    /// rock stays at the scene root instead of under an area holder.
    /// </summary>
    public void PlaceRandomRock()
    {
        if (triesToPlaceRock < 5)
        {
            
            triesToPlaceRock += 1;
            Random.InitState(seed);
            seed++;
            int rockSize = RandomGenerator.RandomInt(0, 2);
            Vector3 randomPoint = RandomGenerator.RandomPointInSquare(levelSize, levelSize);
            Random.InitState(seed);
            seed++;
            randomPoint = RandomGenerator.RoundVector3(randomPoint);

            GameObject rock;

            if (rockSize == 0)
            {
                if (Physics2D.OverlapCircle(new Vector2(randomPoint.x, randomPoint.y) + new Vector2(-0.5f, 0.5f), 1f) == null)
                {
                    Random.InitState(seed);
                    seed++;
                    rock = Instantiate(Resources.Load<GameObject>("Rock" + bigRocksCount.ToString()), randomPoint, Quaternion.identity);
                    rock.name = rock.name.Replace("(Clone)", StringsHolder.emptyString);
                    if (bigRocksCount == 3)
                    {
                        bigRocksCount = 1;
                    }
                    else
                    {
                        bigRocksCount += 1;
                    }
                }

            }
            else
            {
                if (Physics2D.OverlapCircle(new Vector2(randomPoint.x, randomPoint.y), 0.5f) == null)
                {
                    Random.InitState(seed);
                    seed++;

                    rock = Instantiate(Resources.Load<GameObject>("SmallRock" + smallRocksCount.ToString()), randomPoint, Quaternion.identity);
                    rock.name = rock.name.Replace("(Clone)", StringsHolder.emptyString);
                    if (smallRocksCount == 4)
                    {
                        smallRocksCount = 1;
                    }
                    else
                    {
                        smallRocksCount += 1;
                    }
                }
            }
        }
    }

    public void PlaceMetals(int amount)
    {
        

        // Each deposit gets its own budget of 100 tries.
        for (int i = 0; i < amount; i++)
        {
            triesToPlaceRock = 0;
            PickPointForMetalsSource();
        }
    }

    /// <summary>
    /// Searches only half the level size so deposits stay nearer the centre. It recurses until a
    /// free 3-unit spot is found, up to 100 tries, so a deposit that finds no room on a crowded
    /// level is skipped.
    /// </summary>
    public void PickPointForMetalsSource()
    {
        // Unlike the other pickers this does not reseed, so the draws continue from whatever state
        // the last reseed left. With levelSize 21, half is 10.5, which Mathf.RoundToInt rounds to
        // 10.
        int halfLevelSize = Mathf.RoundToInt(levelSize*0.5f);
        Vector3 point = RandomGenerator.RoundVector3(RandomGenerator.RandomPointInSquare(halfLevelSize, halfLevelSize));

        if (Physics2D.OverlapCircle(new Vector2(point.x, point.y), 3f) == null)
        {
            PlaceSingleMetalsSource(point);
        } else if (triesToPlaceRock < 100)
        {
            triesToPlaceRock += 1;
            PickPointForMetalsSource();
        }
    }

    public void PlaceSingleMetalsSource(Vector3 point)
    {
        GameObject metals;
        metals = Instantiate(Resources.Load<GameObject>("MetalsSource"), point, Quaternion.identity);
        metals.name = metals.name.Replace("(Clone)", StringsHolder.emptyString);
        // Later OverlapCircle checks see this 3-unit collider, so flat rocks, areas and loose
        // rocks keep clear of the deposit until RemoveCollidersOnMetals runs.
        CircleCollider2D collider = metals.AddComponent<CircleCollider2D>();
        collider.radius = 3f;
        metalsSources.Add(metals);
        
    }

    public void RemoveCollidersOnMetals()
    {
        for (int i = 0; i < metalsSources.Count; i++)
        {
            // Destroy takes effect at the end of the frame, after the last OverlapCircle check of
            // this pass.
            Destroy(metalsSources[i].GetComponent<CircleCollider2D>());
        }
    }

    public void PlaceFlatRocks(int amount)
    {


        for (int i = 0; i < amount; i++)
        {
            triesToPlaceRock = 0;
            PlaceSingleFlatRock();
        }
    }

    /// <summary>
    /// Draws in a square 4 units wider than the level. A blocked point recurses against the same
    /// 5-try limit, so this flat rock is dropped after five blocked draws. The 1.2 test radius
    /// matches the collider added below, which keeps flat rocks apart from each other while they
    /// are being placed.
    /// </summary>
    private void PlaceSingleFlatRock()
    {
        if (triesToPlaceRock < 5)
        {
            
            triesToPlaceRock += 1;
            Random.InitState(seed);
            seed++;
            Vector3 point = RandomGenerator.RandomPointInSquare(levelSize+4f, levelSize+4f);


            if (Physics2D.OverlapCircle(new Vector2(point.x, point.y), 1.2f) != null)
            {
                PlaceSingleFlatRock();
            } else
            {
                GameObject flatRock = Instantiate(Resources.Load<GameObject>("FlatRock" + flatRocksCount.ToString()), point, Quaternion.identity);
                flatRock.name = flatRock.name.Replace("(Clone)", string.Empty);
                if (flatRocksCount == 5)
                {
                    flatRocksCount = 1;
                } else
                {
                    flatRocksCount += 1;
                }
                Random.InitState(seed);
                seed++;

                // Multiplies the prefab's own scale by 1 to 1.5.
                float scale = Random.Range(1f, 1.5f);
                flatRock.transform.localScale *= scale;

                CircleCollider2D flatRockCollider = flatRock.AddComponent<CircleCollider2D>();
                flatRockCollider.radius = 1.2f;
                flatRocks.Add(flatRockCollider);
            }
        }
    }

    /// <summary>
    /// Destroyed at once, so the Physics2D queries later in the same generation pass no longer hit
    /// these colliders.
    /// </summary>
    private void RemoveCollidersFromFlatRocks()
    {
        for (int i = 0; i < flatRocks.Count; i++)
        {
            DestroyImmediate(flatRocks[i]);
        }
    }
}
