/*
 * UI button handler that continues the saved game through GameManager.
 */
using UnityEngine;
public class ContinueGameButton : MonoBehaviour
{
    public void Continue()
    {
        FindObjectOfType<GameManager>().ContinueGame();
    }
}
