/*
 * Opens the main-menu settings, then refreshes their UI from Settings.
 */
using UnityEngine;

public class OpenSettingsButton : MonoBehaviour {
    public void OpenSettings() {
        FindObjectOfType<MainMenuManager>().OpenSettings();
        FindObjectOfType<Settings>().UpdateSettingsUI();
    }
}
