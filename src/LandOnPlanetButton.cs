/*
 * A click starts the ship placement phase through LandShipScript.StartLandingShip.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LandOnPlanetButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        FindObjectOfType<LandShipScript>().StartLandingShip();
    }
}
