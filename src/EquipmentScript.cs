/*
 * Records the chosen primary or secondary weapon name and shows its icon in the matching UI image.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentScript : MonoBehaviour {
    
    public string equippedWeapon;
    public string equippedSecondaryWeapon;

    public void Equip(bool primary, string name) {
        if(primary) {
            equippedWeapon = name;
            // The sprite is loaded by appending "Icon" to the name, so a weapon X uses the
            // resource XIcon.
            GameObject.Find("EquippedWeaponIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>(name + "Icon");
        }
        else {
            equippedSecondaryWeapon = name;
            GameObject.Find("EquippedSecondaryWeaponIcon").GetComponent<Image>().sprite = Resources.Load<Sprite>(name + "Icon");
        }
    }

}
