/*
 * Returning to the menu calls SaveSystem.SaveGame first, then GameManager.GoToMainMenu, in that
 * order.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Serialization;

public class ReturnToMenuButton : MonoBehaviour {


    public void ReturnToMenu()
    {
        FindObjectOfType<SaveSystem>().SaveGame();
        FindObjectOfType<GameManager>().GoToMainMenu();
    }

}
