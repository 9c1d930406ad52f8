/*
 * Button handler that starts a new game at its set difficulty through MainMenuManager.
 */
using UnityEngine;

public class NewGameButton : MonoBehaviour
{
    public int difficulty;

    public void StartGame()
    {
        GameObject.Find("MainMenuManager").GetComponent<MainMenuManager>().StartNewGame(difficulty);
    }
}
