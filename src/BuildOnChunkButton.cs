/*
 * UI button handler that tells GameManager to enter building mode.
 */
using UnityEngine;

public class BuildOnChunkButton : MonoBehaviour
{
    public void Build()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().EnterBuildingInArea();
    }
}
