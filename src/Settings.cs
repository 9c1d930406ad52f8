/*
 * Keeps the dead-bug detail flag and music volume. It copies them from and back to the scene's
 * DeadBugsDetailCheck and the object named MusicVolumeSlider. UpdateMusicVolume also applies the
 * slider value to the AudioSource on the object named Music.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings : MonoBehaviour {
	public bool detailedDeadBugs;
	public float musicVolume;
	public void UpdateSettings(){
		detailedDeadBugs = FindObjectOfType<DeadBugsDetailCheck> ().details;
	}
	public void UpdateSettingsUI(){
		FindObjectOfType<DeadBugsDetailCheck> ().ChangeSetting (detailedDeadBugs);
		GameObject.Find ("MusicVolumeSlider").GetComponent<Slider> ().value = musicVolume;
	}
	public void UpdateSettingsInPause(){
		GameObject.Find ("MusicVolumeSlider").GetComponent<Slider> ().value = musicVolume;
	}
	public void UpdateMusicVolume(Slider slider){
		musicVolume = slider.value;
		GameObject.Find ("Music").GetComponent<AudioSource>().volume = musicVolume;
	}
}
