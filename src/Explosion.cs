/*
 * Explosion effect that shakes the camera based on distance, varies its sound pitch and destroys
 * itself after explosionTime seconds.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
    public AudioSource aud;

    public float shakeCameraDistance;
    [Range(0f, 1f)]
    public float shakeCameraStrength;

    public float explosionTime;

    private void Start() {
        ShakeCamera();
        aud.pitch = Random.Range(0.9f, 1.1f);
        Destroy(this.gameObject, explosionTime);
    }

    private void ShakeCamera() {
        CameraShake cameraShake = FindObjectOfType<CameraShake>();
        float distance = (this.transform.position - cameraShake.transform.position).magnitude;
        if(distance < shakeCameraDistance) {
            // Strength falls linearly with distance: at half of shakeCameraDistance the shake is
            // half of shakeCameraStrength, and beyond the range there is none.
            cameraShake.ShakeCamera(shakeCameraStrength * (1 - (distance / shakeCameraDistance)));
        }
    }
}
