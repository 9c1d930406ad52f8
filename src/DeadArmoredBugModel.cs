/*
 * Removes the Animator after two seconds, freezing the pose, then removes itself.
 */
using UnityEngine;

public class DeadArmoredBugModel : MonoBehaviour
{
    void Start()
    {
        Destroy(GetComponent<Animator>(), 2);
        Destroy(this, 2.1f);
    }
}
