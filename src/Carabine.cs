/*
 * Enables its Weapon on start and holds a steady camera shake equal to the weapon's recoil while
 * firing.
 */
using UnityEngine;

public class Carabine : MonoBehaviour
{
    private CameraShake cameraShake;

    void Start()
    {
        cameraShake = FindObjectOfType<CameraShake>();
        GetComponent<Weapon>().canFire = true;
    }

    public void StartedShooting()
    {
        cameraShake.bgTrauma = GetComponent<Weapon>().recoil;
    }

    public void StoppedShooting()
    {
        cameraShake.bgTrauma = 0;
    }
}
