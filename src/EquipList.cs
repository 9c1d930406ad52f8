/*
 * Shows every button in equipButtons; it never hides any of them.
 */
using UnityEngine;
using UnityEngine.UI;


public class EquipList : MonoBehaviour {
	public GameObject[] equipButtons;

	public void ActivateButtons() {
		int i;
		for(i = 0; i < equipButtons.Length; i++)
			equipButtons[i].SetActive(true);
	}
}
