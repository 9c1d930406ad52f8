using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A script for the Google Play refferal button on the menu
/// </summary>
public class GooglePlayButton : MonoBehaviour {

    /// <summary>
    /// Opens the game's store page on Google Play.
    /// </summary>
    public void OpenLink() {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.Lanlato.TheSurface");
    }
}
