/*
 * When a player- or player-object-tagged collider leaves this trigger, it sends TargetNotClose
 * upwards so the enclosing Bug resumes stalking.
 */
using UnityEngine;

public class BugAttackZone : MonoBehaviour
{
    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag(StringsHolder.playerTag))
        {
            SendMessageUpwards("TargetNotClose", SendMessageOptions.DontRequireReceiver);
        }
        else if(collider.gameObject.CompareTag(StringsHolder.playerObjectTag))
        {
            SendMessageUpwards("TargetNotClose", SendMessageOptions.DontRequireReceiver);
        }
    }
}
