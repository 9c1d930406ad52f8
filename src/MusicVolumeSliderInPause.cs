/*
 * Applies the pause slider's value to the AudioSource on the object named Music and stores it in
 * Settings as musicVolume.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicVolumeSliderInPause : MonoBehaviour {

    public Slider slider;
    public AudioSource music;

    private void Start() {
        music = GameObject.Find("Music").GetComponent<AudioSource>();
    }

    public void UpdateMusic() {
        music.volume = slider.value;
        FindObjectOfType<Settings>().musicVolume = music.volume;
    }
}
