/*
 * Tracks the dead-bug detail setting and shows a check mark that matches it. One overload sets the
 * value; the other toggles it.
 */
using UnityEngine;

public class DeadBugsDetailCheck : MonoBehaviour
{
    public bool details;
    public GameObject check;

    public void ChangeSetting(bool change)
    {
        details = change;
        check.SetActive(change);
    }
    public void ChangeSetting()
    {
        if(details)
        {
            details = false;
            check.SetActive(false);
        }
        else
        {
            details = true;
            check.SetActive(true);
        }
    }
}
