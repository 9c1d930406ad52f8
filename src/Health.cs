using System;
using UnityEngine;

/// <summary>
/// A simple script needed for health calculations
/// </summary>
public class Health : MonoBehaviour {
    public float maxHealth;
    public float currentHealth;
    /// <summary>
    /// Makes sure Death is only sent once, even if damage keeps arriving at zero health.
    /// </summary>
    public bool sended; //a flat required when caluculating death, never visible to the player
    public bool invulnerable;
    public ParticleSystem damageParticles;

    public AudioSource aud;
    public AudioClip[] hurtSounds;

    // Use this for initialization
    void Start() {
        sended = false;
    }

    /// <summary>
    /// check if the object is dead and send the message so
    /// </summary>
    public void CheckHealth() {
        if (currentHealth <= 0 && !sended) { //the object is dead, need to indicated so
            sended = true;
            SendMessageUpwards("Death");
        }
    }

    /// <summary>
    /// activate whenever damage is taken
    /// </summary>
    /// <param name="damage">point of damage that is taken</param>
    public void TakeDamage(float damage) {
        // Reseeds from the clock before choosing random sounds and splats.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        aud.PlayOneShot(hurtSounds[RandomGenerator.RandomInt(0, 3)]);
        // The hurt sound and effects play even when the object is invulnerable.
        damageParticles.Emit(1);

        GameObject splat = Instantiate(Resources.Load<GameObject>("BugBloodSplat" + RandomGenerator.RandomInt(1, 3).ToString()),
            transform.position + RandomGenerator.RandomPointOnCircle(0.3f),
            RandomGenerator.RandomZRotation());
        splat.transform.localScale = splat.transform.localScale * UnityEngine.Random.Range(0.8f, 2f);

        if (!invulnerable) {
            // Health is clamped at zero so that it never goes negative.
            if (currentHealth > damage) { //handle the situation when the helath get below 0
                currentHealth -= damage;
            } else {
                currentHealth = 0;
            }

            CheckHealth();
        }
    }

    public void KillObject() {
        // Deals all the remaining health as damage so that the normal death path runs.
        TakeDamage(currentHealth);
    }

    public void Reset() {
        currentHealth = maxHealth;
        // Clears the death flag so the object can die again after a reset.
        sended = false;
    }

    public void Setup(int difficulty) {
        // Each difficulty step adds 40% of max health, rounded; with 100 health at difficulty 2
        // that is 180. Calling it again compounds the bonus.
        maxHealth += Mathf.RoundToInt(difficulty * 0.4f * maxHealth);
        currentHealth = maxHealth;
    }
}
