using UnityEngine;
using UnityEngine.EventSystems;

public class SecondaryWeaponPointerPanel : MonoBehaviour, IPointerClickHandler {
	public GameObject player;
	public Camera cam;
	/// <summary>
	/// Uses the touch matching the pointer id, so this works only with touch input, not mouse
	/// clicks.
	/// </summary>
	public void OnPointerClick (PointerEventData eventData){
		Vector3 touchPosition = cam.ScreenToWorldPoint (Input.GetTouch (eventData.pointerId).position);
		player.SendMessage ("ShotSec", touchPosition);
	}
}
