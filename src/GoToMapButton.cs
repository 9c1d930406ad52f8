using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A button that sends commands to the GameManager script
/// found in the scene
/// </summary>
public class GoToMapButton : MonoBehaviour {

    /// <summary>
    /// Looks up the manager by name each click because the persistent manager is not a serialised
    /// reference in this scene.
    /// </summary>
    public void GoToMap() {
        GameObject.Find("GameManager").GetComponent<GameManager>().GoToMap();
    }
}
