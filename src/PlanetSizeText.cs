/*
 * Shows the given slider's value as this object's text.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlanetSizeText : MonoBehaviour {

    public void UpdateText(Slider slider) {
        GetComponent<Text>().text = slider.value.ToString();
    }

}
