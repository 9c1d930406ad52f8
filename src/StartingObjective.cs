/*
 * Types out a fixed briefing one character every timeBetweenLetters seconds, starting after two
 * seconds. After the last character it stops the repeat, fires the animator trigger and destroys
 * itself one second later.
 */
using UnityEngine;
using UnityEngine.UI;

public class StartingObjective : MonoBehaviour {
	public float timeBetweenLetters;
	public Animator anim;
	public Text targetText;
	private int letterIndex = 0;
	/// <summary>
	/// The runs of spaces before each line break are typed like any letter, so they hold the
	/// visible text still for a moment.
	/// </summary>
	private string textToPrint = "location:     \r\n" +
		"approaching target planet     \r\n" +
		"invoke scan:     \r\n" +
		"alien organism signatures detected      \r\n" +
		"invoke decon procedure     \r\n" +
		"objective:      \r\n" +
		"eliminate all alien presence      \r\n" +
		"commencing landing procedure...";
	public string printingText = string.Empty;
	void Start () {
		InvokeRepeating ("PrintLetter", 2f, timeBetweenLetters);
	}
	public void PrintLetter () {
		printingText += textToPrint [letterIndex];
		targetText.text = printingText;
		letterIndex++;
		// letterIndex equals Length right after the final character, so the repeat stops before
		// indexing past the end.
		if (letterIndex == textToPrint.Length) {
			CancelInvoke ();
			anim.SetTrigger ("trigger");
			Destroy (gameObject, 1);
		}
	}
}
