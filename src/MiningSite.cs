/*
 * Holds a mining site's effects and yield: HitGround plays two dust particle systems, PlayAudio
 * plays its clip once, and MissionResults sums metalsIncome.
 */
using UnityEngine;

public class MiningSite : MonoBehaviour {
    public int metalsIncome;
    public ParticleSystem hitClouds;
    public ParticleSystem hitClouds2;
    public AudioSource aud;

    public void HitGround() {
        hitClouds.Play();
        hitClouds2.Play();
    }

    public void PlayAudio() {
        aud.PlayOneShot(aud.clip);
    }

}
