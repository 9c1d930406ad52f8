/*
 * Button handler that computes the chunk's income, then returns to the map.
 */
using UnityEngine;

public class BuildingFinishedButton : MonoBehaviour
{
    public void FinishedBuilding()
    {
        FindObjectOfType<MissionResults>().CalculateIncomeOfChunk();
        GameObject.Find("GameManager").GetComponent<GameManager>().GoToMap();
    }
}
