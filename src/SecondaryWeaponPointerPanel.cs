/*
 * Turns a click on this UI panel into a world point through the camera and sends it to the
 * player's ShotSec handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SecondaryWeaponPointerPanel : MonoBehaviour, IPointerClickHandler {
	public GameObject player;
	public Camera cam;
	public void OnPointerClick (PointerEventData eventData){
		Vector3 touchPosition = cam.ScreenToWorldPoint (eventData.position);
		player.SendMessage ("ShotSec", touchPosition);
	}
}
