/*
 * Button handler that calls EnterArea on the GameManager found by object name.
 */
using UnityEngine;

public class EnterAreaButton : MonoBehaviour {
	public void EnterArea() {
		GameObject.Find("GameManager").GetComponent<GameManager>().EnterArea();
	}
}
