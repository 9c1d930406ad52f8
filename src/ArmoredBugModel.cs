/*
 * Forwards ApplyDamag as an ApplyDamage message to this object and its parents.
 */
using UnityEngine;

public class ArmoredBugModel : MonoBehaviour
{

    string applyDamage = "ApplyDamage";
    void ApplyDamag()
    {
        SendMessageUpwards(applyDamage, SendMessageOptions.DontRequireReceiver);

    }
}
