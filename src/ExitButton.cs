/*
 * Quits the application when a pointer click lands on this object.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ExitButton : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData) 
    {
        Application.Quit();
    }
}
