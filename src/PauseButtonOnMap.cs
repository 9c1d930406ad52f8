/*
 * Shows the map's pause panel and syncs its settings UI, leaving timeScale unchanged.
 */
using UnityEngine;

public class PauseButtonOnMap : MonoBehaviour {

    public MapUIManager mapUImanager;

    public void Pause()
    {
        mapUImanager.ShowPause();
        FindObjectOfType<Settings>().UpdateSettingsInPause();
    }
}
