/*
 * Pops the dead bug's body upward with a random spin of up to 15 either way. After two seconds it
 * removes the body's physics and this script.
 */
using UnityEngine;

public class DeadBugScript : MonoBehaviour
{
    public Rigidbody2D body;
    void Start()
    {
        body.AddForce(Vector2.up, ForceMode2D.Impulse);
        body.AddTorque(Random.Range(-1.0f, 1.0f) * 15, ForceMode2D.Impulse);
        Invoke("Delete", 2);
    }

    private void Delete()
    {
        Destroy(body);
        Destroy(this);
    }
}
