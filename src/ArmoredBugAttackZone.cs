/*
 * When the player or a player object leaves this trigger, sends TargetNotClose upward to tell the
 * bug its target is out of reach.
 */
using UnityEngine;

public class ArmoredBugAttackZone : MonoBehaviour
{
    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.CompareTag(StringsHolder.playerTag) || collider.gameObject.CompareTag(StringsHolder.playerObjectTag))
            SendMessageUpwards("TargetNotClose", SendMessageOptions.DontRequireReceiver);


    }
}
