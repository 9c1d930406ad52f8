/*
 * A clickable icon that sends its index i up the hierarchy as the selected weapon, then asks
 * ancestors to close the menu.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectWeaponIcon : MonoBehaviour, IPointerClickHandler
{
    public int i;

    public void OnPointerClick (PointerEventData eventData)
    {
        SendMessageUpwards("SelectedWeapon", i,SendMessageOptions.DontRequireReceiver);
        SendMessageUpwards("CloseSelectMenu", SendMessageOptions.DontRequireReceiver);
    }
}
