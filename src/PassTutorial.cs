/*
 * A button handler that closes the scene's Tutorial.
 */
using UnityEngine;

public class PassTutorial : MonoBehaviour {

    public void Pass() {
        FindObjectOfType<Tutorial>().CloseTutorial();
    }
}
