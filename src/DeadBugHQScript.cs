/*
 * Plays a dead bug's break-apart effect. It flings a random number of the four limbs with impulses
 * and spin, and strips the Rigidbody2D from the rest. It pops the body up with a random spin, then
 * removes all rigidbodies and itself after 1.4 seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class DeadBugHQScript : MonoBehaviour
{
    public Rigidbody2D body;
    /// <summary>
    /// Needs at least four entries, since indexes 0 to 3 are used.
    /// </summary>
    public List<Rigidbody2D> limbs = new List<Rigidbody2D>();
    void Start()
    {
        List<int> indexes = new List<int>();
        for(int i = 0; i < 4; i++)
        {
            indexes.Add(i);
        }
        // Reseeds the shared UnityEngine.Random state, which the Random.Range calls below draw
        // from.
        Random.InitState(System.DateTime.Now.Millisecond + RandomGenerator.RandomInt(-9999, 9999));
        int limbsToRemove = RandomGenerator.RandomInt(0, 4);
        for (int i = 0; i < limbsToRemove; i++)
        {
            Random.InitState(System.DateTime.Now.Millisecond + i);
            // Each chosen limb index is removed from the list, so no limb is flung twice.
            int index = indexes[RandomGenerator.RandomInt(0, indexes.Count - 1)];
            indexes.Remove(index);
            Random.InitState(System.DateTime.Now.Millisecond + i + 5);
            limbs[index].AddForce(RandomGenerator.RandomPointOnCircle(1.5f), ForceMode2D.Impulse);
            // Spin is a random value between -20 and 20.
            limbs[index].AddTorque(Random.Range(-1.0f, 1.0f) * 20, ForceMode2D.Impulse);
        }
        if(indexes.Count > 0)
        {
            for(int i = 0; i < indexes.Count; i++)
            {
                // Limbs that were not flung lose their Rigidbody2D, so physics no longer moves
                // them on their own.
                Destroy(limbs[indexes[i]]);
            }
        }
        body.AddForce(Vector2.up, ForceMode2D.Impulse);
        body.AddTorque(Random.Range(-1.0f, 1.0f) * 15, ForceMode2D.Impulse);
        Invoke("Delete", 1.4f);
    }

    /// <summary>
    /// Removes the physics bodies and this script, leaving the pieces where they landed.
    /// </summary>
    private void Delete()
    {
        for(int i = 0; i < limbs.Count; i++)
        {
            Destroy(limbs[i]);
        }
        Destroy(body);
        Destroy(this);
    }
}
