/*
 * Shows the GameManager's current day on a label, calls PassDay on each SkipDay, and refreshes the
 * label afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkipDayButton : MonoBehaviour {
	public GameManager manager;
	public Text text;
	public void Initialize(GameManager gameManager){
		manager = gameManager;
		text.text = "Day " + manager.day;
	}
	public void SkipDay(){
		manager.PassDay ();
		text.text = "Day " + manager.day;
	}
}
