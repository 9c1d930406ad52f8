/*
 * Moves this object smoothly toward the target each frame. Each frame covers a fraction
 * followSpeed times deltaTime of the remaining distance: speed 5 at 0.02 seconds moves 10 percent.
 * Vector3.Lerp clamps that fraction at 1.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    public float followSpeed;
    public Transform target;

    void Update()
    {
        if (target)
        {
            transform.position = Vector3.Lerp(transform.position, target.position, followSpeed * Time.deltaTime);
        }
    }
}
