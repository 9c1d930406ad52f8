/*
 * Forwards two calls by name with SendMessageUpwards so an ancestor Bug runs EndedAttack or
 * ApplyDamage; no receiver is required.
 */
using UnityEngine;

public class BugModel : MonoBehaviour
{
    string endedAttack = "EndedAttack";
    string applyDamage = "ApplyDamage";
    string replaceDead = "ReplaceDead";

    void EndedAttac()
    {
        SendMessageUpwards(endedAttack, SendMessageOptions.DontRequireReceiver);
    }
    
    void ApplyDamag()
    {
        SendMessageUpwards(applyDamage, SendMessageOptions.DontRequireReceiver);
    }
}
