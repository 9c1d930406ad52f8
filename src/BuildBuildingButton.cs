/*
 * UI button handler that asks the BuildingScript to start placing its building.
 */
using UnityEngine;

public class BuildBuildingButton : MonoBehaviour
{
    public string buildingName;

    public void Build()
    {
        FindObjectOfType<BuildingScript>().BuildBuilding(buildingName);
    }
}
