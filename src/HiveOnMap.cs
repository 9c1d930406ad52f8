/*
 * Tracks a hive's age in days and a countdown to its next swarm. DayPassed ages the hive, and on
 * the countdown's last day SpawnSwarm creates a BugsSwarm aimed at the nearest player-tagged
 * object. The swarm's threat level comes from the hive's age, and spawning restarts the countdown;
 * Initialise sets the first one.
 */
using System;
using UnityEngine;

public class HiveOnMap : MonoBehaviour
{
    public int age;
    public int daysToSwarm;

    private void Start()
    {
    }

    public void DayPassed()
    {
        age += 1;
        // A daysToSwarm of 1 or less spawns on this call; 2 is lowered to 1, so the swarm comes
        // the next day.
        if (daysToSwarm > 1)
        {
            daysToSwarm -= 1;
        }
        else
        {
            SpawnSwarm();
        }
    }
    public void SpawnSwarm()
    {
        BugsSwarm swarmComponent = Instantiate(Resources.Load<GameObject>("Enemies/BugsSwarm"), transform.position, Quaternion.identity).GetComponent<BugsSwarm>();
        int threatLevel = 1;
        // Age 14 or under gives threat 1, 15-23 gives 2, 24-29 gives 3, 30-41 gives 4 and over 41
        // gives 5; age 20 gives 2.
        if (age > 14 && age <= 23)
        {
            threatLevel = 2;
        }
        else if (age > 23 && age <= 29)
        {
            threatLevel = 3;
        }
        else if (age > 29 && age <= 41)
        {
            threatLevel = 4;
        }
        else if (age > 41)
        {
            threatLevel = 5;
        }
        swarmComponent.Initialize(FindClosestPlayerChunk(transform.position), threatLevel, transform.position);
        swarmComponent.mapManager = FindObjectOfType<MapManager>();
        // Requires a Chunk on this object or a parent, which keeps a reference to the new swarm.
        GetComponentInParent<Chunk>().bugsSwarm = swarmComponent;
        UnityEngine.Random.InitState(DateTime.Now.Millisecond + RandomGenerator.RandomInt(-9999, 9999));
        daysToSwarm = RandomGenerator.RandomInt(4, 7);
    }

    public Vector3 FindClosestPlayerChunk(Vector3 position)
    {
        // Needs at least one object with the player tag, since players[0] is the starting
        // candidate.
        GameObject[] players = GameObject.FindGameObjectsWithTag(StringsHolder.playerObjectTag);
        Vector3 closestPoint = players[0].transform.position;
        float distance = (position - closestPoint).magnitude;
        float newDistance = distance;
        for (int i = 0; i < players.Length; i++)
        {
            newDistance = (players[i].transform.position - position).magnitude;
            if (newDistance < distance)
            {
                closestPoint = players[i].transform.position;
                distance = newDistance;
            }
        }
        return closestPoint;

    }
    public void Initialise()
    {
        UnityEngine.Random.InitState(DateTime.Now.Millisecond + RandomGenerator.RandomInt(-9999, 9999));
        daysToSwarm = RandomGenerator.RandomInt(4, 7);
    }
}
