/*
 * Shakes the camera from a trauma value that decays over time plus a steady background trauma.
 * Shake strength is trauma squared plus bgTrauma squared. It drives rotation and local position
 * through Perlin noise. When the shake drops to zero the camera is reset once.
 */
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    [Range(0f, 1f)]
    public float stabilisingParameter;
    [Range(10f, 200f)]
    public float shakingStrength;
    public int seed;
    public float maxShakeAngle;
    public float maxShakeTranslation;

    public float shake;
    public float trauma;
    public float bgTrauma;

    private Quaternion cameraShakeRotation;

    void Start()
    {
        seed = Mathf.RoundToInt(Random.Range(-99999, 99999));
    }

    void Update()
    {
        // Trauma falls by deltaTime times stabilisingParameter each frame and snaps to zero once
        // it is no larger than deltaTime. At a parameter of 1, full trauma fades in about one
        // second.
        if (trauma > Time.deltaTime)
        {
            trauma -= Time.deltaTime * stabilisingParameter;
        }
        else
        {
            trauma = 0;
        }
        float lastShake = shake;
        // Squaring softens small values: trauma 0.5 with no background gives shake 0.25.
        shake = trauma * trauma + bgTrauma*bgTrauma;
        if (shake > 0)
            ApplyShakeToCamera();
        else if (lastShake > 0)
            ResetCamera();
    }

    void ApplyShakeToCamera()
    {
        // Perlin noise, roughly 0 to 1, is mapped to about -1 to 1. Seeds seed, seed+1 and seed+2
        // give independent curves for the angle, x and y.
        cameraShakeRotation.eulerAngles = new Vector3(0, 0,
            maxShakeAngle * shake * (Mathf.PerlinNoise(Time.time * shakingStrength, seed) * 2 - 1));
        transform.rotation = cameraShakeRotation;
        transform.localPosition = new Vector3(maxShakeTranslation * shake * (Mathf.PerlinNoise(Time.time * shakingStrength, seed + 1) * 2 - 1),
            maxShakeTranslation * shake * (Mathf.PerlinNoise(Time.time * shakingStrength, seed + 2) * 2 - 1), 0);
    }

    void ResetCamera()
    {
        transform.rotation = Quaternion.identity;
        transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// Trauma is capped at 1: 0.8 plus 0.5 gives 1. bgTrauma is set directly and not capped here.
    /// </summary>
    public void ShakeCamera(float addedTrauma)
    {
        if(trauma + addedTrauma > 1)
        {
            trauma = 1;
        }
        else
        {
            trauma += addedTrauma;
        }
    }
}
