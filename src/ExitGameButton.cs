/*
 * Button handler that quits the application; Application.Quit does nothing in the editor.
 */
using UnityEngine;

public class ExitGameButton : MonoBehaviour {
	public void Exit() {
		Application.Quit();
	}
}
