/*
 * Runs a limited-ammo secondary weapon bound to a UI button. Each shot locks the button, spends
 * one round, updates the count text and sends ShotSecondaryWeapon with the aim point to this
 * GameObject. Cooldown then unlocks the button after reloadTime. ammoCount must be set, in the
 * inspector or through AssignButton, before Start writes to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class SecondaryWeapon : MonoBehaviour {
	public bool aimToFire;
	public bool infiniteAmmo;
	public int maxAmmo;
	public int ammo;
	public Button button;
	public Animator buttonAnim;
	public Text ammoCount;
	public float reloadTime;
	void Start () {
		ammo = maxAmmo;
		if (infiniteAmmo)
			ammoCount.text = string.Empty;
		else
			ammoCount.text = ammo.ToString();
	}
	public void ShotSecondary(Vector3 point){
		if (ammo > 0 || infiniteAmmo) {
			button.interactable = false;
			// The button's own object is told a shot happened; the call is skipped silently if
			// nothing there handles Shot.
			button.gameObject.SendMessage("Shot", SendMessageOptions.DontRequireReceiver);
			ammo -=1;
			if (!infiniteAmmo)
				ammoCount.text = ammo.ToString ();
			gameObject.SendMessage ("ShotSecondaryWeapon", point);
			// StringsHolder.cooldown holds the name of the Cooldown method below, so the button
			// unlocks after reloadTime seconds.
			Invoke (StringsHolder.cooldown, reloadTime);
		}
	}
	/// <summary>
	/// Re-enables the button only if ammo remains or is infinite, so an empty clip stays locked until
	/// ResetAmmo.
	/// </summary>
	void Cooldown(){
		if (ammo > 0 || infiniteAmmo)
			button.interactable = true;
	}
	public void AssignButton(Button newButton, GameObject ammoCountObject){
		ammoCount = ammoCountObject.GetComponent<Text>();
		button = newButton;
		buttonAnim = button.gameObject.GetComponent<Animator> ();
	}
	/// <summary>
	/// Refills to maxAmmo and writes the number even for infinite ammo. The button is not
	/// re-enabled here.
	/// </summary>
	public void ResetAmmo(){
		ammo = maxAmmo;
		ammoCount.text = ammo.ToString ();
	}
}
