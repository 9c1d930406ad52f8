/*
 * A click asks LandShipScript to land the ship at the blueprint's current position.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class LandShipButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        FindObjectOfType<LandShipScript>().LandShipInPosition();
    }
}
