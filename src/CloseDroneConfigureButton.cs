/*
 * UI button handler that saves the drone equipment through SaveSystem.
 */
using UnityEngine;

public class CloseDroneConfigureButton : MonoBehaviour
{
    public void SaveEquipment()
    {
        FindObjectOfType<SaveSystem>().SaveEquipment();
    }
}
