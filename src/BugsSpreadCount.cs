/*
 * Writes a slider's current value into the Text component on this object.
 */
using UnityEngine;
using UnityEngine.UI;

public class BugsSpreadCount : MonoBehaviour
{
    public void UpdateText(Slider slider)
    {
        GetComponent<Text>().text = slider.value.ToString();
    }
}
