/*
 * Fades the music volume. While changingVolume is set, Update eases the AudioSource volume toward
 * targetVolume. TurnMusicOn starts a new clip at zero volume and fades it in; TurnMusicOff fades
 * the current clip out.
 */
using UnityEngine;

public class MusicScript : MonoBehaviour {

    public float changingSpeed;
    public float targetVolume;
    public bool changingVolume = false;

    public AudioSource music;

    private void Update() {
        if (changingVolume) {
            // Lerp alone only approaches the target, so within 0.002 of it the volume is snapped
            // to the target and fading stops.
            if (Mathf.Abs(music.volume - targetVolume) > 0.002f) { //if there is a visible difference
                music.volume = Mathf.Lerp(music.volume, targetVolume, changingSpeed * Time.deltaTime);
            }
            else {
                music.volume = targetVolume;
                changingVolume = false;
            }
        }
    }

    public void TurnMusicOn(float target, AudioClip clip) {
        targetVolume = target;
        music.volume = 0;
        music.clip = clip;
        music.Play();
        changingVolume = true;
    }

    public void TurnMusicOff() {
        targetVolume = 0;
        changingVolume = true;
    }

}
