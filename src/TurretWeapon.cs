/*
 * Fires pooled projectiles for a turret, gated by ammo and a cooldown flag. Start fills shotsPool
 * with inactive shot objects loaded from Resources and given this weapon's damage, speed and
 * lifetime. ShotWeapon moves the front pooled shot into activeShots and places it at the turret.
 * ReturnProjectile moves a shot back from activeShots to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class TurretWeapon : MonoBehaviour
{
    [Header("TurretWeaponStats")] 
    public string turretName;
    public float projectileVelocity;
    public float projectileLifetime;

    public int maxDamage;
    public int minDamage;

    public float cooldownTime;
    
    public int maxAmmo;
    
    [Header("variables")]
    public ParticleSystem flash;
    public int ammo;
    public bool cooldown;
    
    public AudioSource shotAudio;

    public int shotsPoolCount;
    public List<GameObject> shotsPool;

    public List<GameObject> activeShots;
 
    private void Start()
    {
        InitShots();
    }

    public void ShotWeapon()
    {
        // Both gates must pass; otherwise the call does nothing at all, with no sound, flash or
        // timer.
        if (!cooldown && ammo > 0)
        {
            cooldown = true;
            ammo--;
            
            // Uses the front of the pool, so at least one pooled shot must exist here: ammo and
            // cooldown are checked, pool size is not.
            shotsPool[0].SetActive(true);
            shotsPool[0].SendMessage(StringsHolder.activate, SendMessageOptions.DontRequireReceiver);

            shotsPool[0].transform.position = transform.position;
            // Adds a random spread about Z, bounded by -3 and 3, on top of the turret's own
            // rotation.
            shotsPool[0].transform.rotation = transform.rotation * RandomGenerator.RandomZRotation(-3f, 3f);
            
            activeShots.Add(shotsPool[0]);
            shotsPool.Remove(shotsPool[0]);

            shotAudio.PlayOneShot(shotAudio.clip);
            
            flash.Play();
            
            // The flag stays true until Cooldown runs; this schedules a call by name, after
            // cooldownTime seconds, to the method named in StringsHolder.cooldown.
            Invoke(StringsHolder.cooldown,cooldownTime);
        }
    }

    void Cooldown()
    {
        cooldown = false;
    }

    void InitShots()
    {
        for (int i = 0; i < shotsPoolCount; i++)
        {
            // The prefab is found by name, e.g. a turretName of "Gun" loads the Resources asset
            // "GunShot".
            GameObject shotObject = Instantiate(Resources.Load<GameObject>(turretName + "Shot"), Vector3.zero, Quaternion.identity);
            TurretShot shot = shotObject.GetComponent<TurretShot>();
            shot.minDamage = this.minDamage;
            shot.maxDamage = this.maxDamage;
            shot.projectileLifetime = projectileLifetime;
            shot.projectileVelocity = projectileVelocity;
            shotsPool.Add(shotObject);

            // The back-reference lets the shot reach this weapon, for instance to call
            // ReturnProjectile.
            shot.weapon = this;
            shotObject.SetActive(false);
        }
    }

    public void ReturnProjectile(GameObject returnedShot)
    {
        // List.Remove does nothing if the shot is absent, but Add always appends, so returning one
        // shot twice puts it in the pool twice.
        activeShots.Remove(returnedShot);
        shotsPool.Add(returnedShot);
    }
    
}
