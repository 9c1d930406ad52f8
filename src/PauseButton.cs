/*
 * Shows the pause panel, freezes scaled time by setting timeScale to 0, and syncs the settings UI.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

    public UIManager uimanager;

    public void Pause()
    {
        uimanager.ShowPause();
        Time.timeScale = 0;
        FindObjectOfType<Settings>().UpdateSettingsInPause();
    }
}
