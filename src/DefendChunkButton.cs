/*
 * UI button handler that tells GameManager to enter the defence area.
 */
using UnityEngine;

public class DefendChunkButton : MonoBehaviour
{
    public void StartDefend()
    {
        GameObject.Find("GameManager").GetComponent<GameManager>().EnterDefendArea();
    }
}
