/*
 * Spins the minigun's fire rate up and down. While warmUp is set, Update eases the Weapon's
 * cooldownTime from startCooldownTime toward maxCooldownTime and raises background camera shake
 * toward the weapon's recoil. When shooting stops, both ease back at a third of that speed.
 */
using UnityEngine;

public class Minigun : MonoBehaviour {

    public float warmupSpeed;
    private float dewarmupSpeed;

    public float startCooldownTime; //default time
    public float maxCooldownTime;

    public CameraShake cameraShake;
    public Weapon weapon;

    public bool canFire;
    public bool warmUp;

    private void Start() {
        // The spin-down rate is a third of warmupSpeed, so warmupSpeed 3 gives 1 and the spin-down
        // takes about three times as long.
        dewarmupSpeed = warmupSpeed / 3;
        weapon.cooldownTime = startCooldownTime;
        cameraShake = FindObjectOfType<CameraShake>();
    }

    void Update() {
        if (warmUp && weapon.cooldownTime > maxCooldownTime) {
            weapon.cooldownTime = Mathf.Lerp(weapon.cooldownTime, maxCooldownTime, warmupSpeed * Time.deltaTime);
            cameraShake.bgTrauma = Mathf.Lerp(cameraShake.bgTrauma, weapon.recoil, warmupSpeed * Time.deltaTime);
        }
        else if (!warmUp && weapon.cooldownTime < startCooldownTime) {
            weapon.cooldownTime = Mathf.Lerp(weapon.cooldownTime, startCooldownTime, dewarmupSpeed * Time.deltaTime);
            cameraShake.bgTrauma = Mathf.Lerp(cameraShake.bgTrauma, 0, dewarmupSpeed * Time.deltaTime);
        }
    }

    public void StartedShooting() {
        weapon.canFire = true;
        warmUp = true;
    }
    public void StoppedShooting() {
        weapon.canFire = false;
        warmUp = false;
    }
}
