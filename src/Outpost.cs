/*
 * On Death the camera follows the outpost. Three seconds later the mission ends as outpost
 * destroyed: controls are hidden, bugs are deactivated, and UIManager's MissionFinished is invoked
 * two seconds after that, five seconds in all.
 */
using UnityEngine;

public class Outpost : MonoBehaviour {

    public void Death() {
        FindObjectOfType<CameraFollow>().target = transform; //to focus on current position before replacing
        Invoke("FinishMission", 3);
    }

    void FinishMission() {
        FindObjectOfType<MissionResults>().outpostDestroyed = true;
        UIManager uimanager = FindObjectOfType<UIManager>();
        uimanager.HideControls();
        uimanager.Invoke("MissionFinished", 2);
        FindObjectOfType<BugsSpawner>().DeactivateAllBugs();
    }
}
