/*
 * Health for a player structure. TakeDamage lowers it and, as it falls past thresholds, spawns
 * smoke and a small explosion at random points on the body; at zero it sends Death upward once.
 * Death leads after one second to a burst of delayed explosions. Half a second after that, the
 * structure is replaced by a fresh copy of its prefab.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerObjectHealth : MonoBehaviour {

    public int explosionsAmount;
    public int smokesDelay;
    public float bodySize;
    public int maxAmountOfSmokes;
    public int amountOfSmokes = 0;

    public GameObject[] droppedParticles;

    public float maxHealth;
    public float currentHealth;

    public bool sended;

    public bool invulnerable;

    public ParticleSystem damageParticles;
    public AudioSource aud;

    void Start() {
        sended = false;
    }

    public void CheckHealth() {

        if (currentHealth <= 0 && !sended) {
            sended = true;
            SendMessageUpwards("Death");
        }
    }

    public void TakeDamage(float damage) {
        if (!invulnerable) {
            if (currentHealth > damage) {
                currentHealth -= damage;
            }
            else {
                currentHealth = 0;
            }

            // Thresholds step down by maxHealth divided by maxAmountOfSmokes, offset by
            // smokesDelay. With maxHealth 100, maxAmountOfSmokes 4, amountOfSmokes 4 and
            // smokesDelay 5, the first smoke comes below 95 and the next below 70. A hit spawns at
            // most one smoke, and at amountOfSmokes 0 the threshold is -smokesDelay.
            if (currentHealth < (maxHealth / maxAmountOfSmokes * amountOfSmokes - smokesDelay)) {
                SpawnSmoke();
                amountOfSmokes--;
            }

            CheckHealth();
        }


        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        aud.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
        aud.PlayOneShot(aud.clip);

        SendMessageUpwards("TakenDamage", damage, SendMessageOptions.DontRequireReceiver);
    }

    public void Reset() {
        sended = false;

        currentHealth = maxHealth;
    }

    public void SpawnSmoke() {
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        Vector3 randomOffset = RandomGenerator.RandomPointInCircle(bodySize);
        Instantiate(Resources.Load<GameObject>("Smoke"), transform.position + randomOffset, Quaternion.identity);
        Instantiate(Resources.Load<GameObject>("Explosions/SmallExplosion"), transform.position + randomOffset, Quaternion.identity);
    }

    /// <summary>
    /// Reached by the upward Death call of CheckHealth, as the structure's own script is.
    /// </summary>
    void Death() {
        Invoke("Explode", 1);
    }

    void Explode() {
        for (int i = 0; i < explosionsAmount; i++) {
            // Small explosions land 0.5 to 1 s after Explode and big ones 1 to 1.5 s after. All of
            // them fire before this object is destroyed 2 s after Explode.
            if (RandomGenerator.RandomInt(0, 1) == 0) {
                Invoke("SpawnSmallExplosion", UnityEngine.Random.Range(0.5f, 1.0f));
            }
            else {
                Invoke("SpawnBigExplosion", UnityEngine.Random.Range(1.0f, 1.5f));
            }
        }

        Invoke("ReplaceDestroyed", 0.5f);
    }

    void ReplaceDestroyed() {
        // The copy is renamed to this object's name, dropping the (Clone) suffix Unity adds, so
        // its own later replacement loads the same PlayerStructures path.
        Instantiate(Resources.Load<GameObject>("PlayerStructures/" + gameObject.name),
            transform.position,
            Quaternion.identity).name = gameObject.name;
        Destroy(gameObject, 1.5f);
    }

    void SpawnBigExplosion() {
        Instantiate(Resources.Load<GameObject>("Explosions/BigExplosion"), transform.position + RandomGenerator.RandomPointOnCircle(1), Quaternion.identity);
    }

    void SpawnSmallExplosion() {
        Instantiate(Resources.Load<GameObject>("Explosions/SmallExplosion"), transform.position + RandomGenerator.RandomPointOnCircle(1), Quaternion.identity);
    }
}
