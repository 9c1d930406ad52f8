/*
 * UI button handler that cancels the pending blueprint through BuildingScript.
 */
using UnityEngine;

public class CancelBuildButton : MonoBehaviour
{

    public void CancelBuild()
    {
        FindObjectOfType<BuildingScript>().CancelBuild();
    }
}
