/*
 * Closes settings, applies them and saves, in that order, so the save holds the updated values.
 */
using UnityEngine;

public class CloseSettingsButton : MonoBehaviour
{
    public void Close()
    {
        FindObjectOfType<MainMenuManager>().CloseSettings();
        FindObjectOfType<Settings>().UpdateSettings();
        FindObjectOfType<SaveSystem>().SaveSettings();
    }
}
