/*
 * Button handler that passes its slot flag and name to the scene's equipment script.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipWeaponButton : MonoBehaviour {
	public bool weapon;
	public string name;
	public void Equip() {
		FindObjectOfType<EquipmentScript>().Equip(weapon, name);
	}
}
