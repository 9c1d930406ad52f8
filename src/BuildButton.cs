/*
 * UI button handler that commits the current blueprint through BuildingScript.
 */
using UnityEngine;

public class BuildButton : MonoBehaviour
{
    public void Build()
    {
        FindObjectOfType<BuildingScript>().Build();
    }
}
