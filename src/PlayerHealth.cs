/*
 * Tracks the player's health. TakeDamage lowers it, and Heal restores it one point per second.
 * CheckHealth keeps the fill image in step and, on reaching zero, sends Death once; Dead then
 * damages nearby enemies and reports to GameManager. The sended flag makes death fire only once,
 * and Reset clears it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour {

    public Animator hurtAnim;
    public CameraShake cameraShake;

    public GameObject[] droppedParticles;
    public LayerMask enemyLayer;

    public Image healthImage;
    public Text healthText;

    public float maxHealth;
    public float currentHealth;

    public bool sended;

    public bool invulnerable;

    public ParticleSystem particlesSystem;
    public AudioSource aud;

    public float healAmount;
    string healing = "Healing";

    void Start() {
        sended = false;
        healthImage.fillAmount = 1;
    }

    public void CheckHealth() {

        healthImage.fillAmount = currentHealth / maxHealth;

        if (currentHealth <= 0 && !sended) {
            sended = true;
            gameObject.SendMessage("Death", SendMessageOptions.DontRequireReceiver);
            Dead();
        }
    }

    public void TakeDamage(float damage) {
        // Invulnerability skips only the health change; the hurt animation, sound, particles,
        // camera shake and TakenDamage message still run.
        if (!invulnerable) {
            if (currentHealth > damage) {
                currentHealth -= damage;
            }
            else {
                currentHealth = 0;
            }

            CheckHealth();
        }

        hurtAnim.SetTrigger("hurt");

        // Reseeds Unity's shared random generator from the current millisecond before picking a
        // pitch between 0.95 and 1.05; the sound is not restarted while it is already playing.
        UnityEngine.Random.InitState(DateTime.Now.Millisecond);
        if (!aud.isPlaying) {
            aud.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
            aud.Play();
        }

        particlesSystem.Play();

        cameraShake.ShakeCamera(0.15f);

        SendMessageUpwards("TakenDamage", damage, SendMessageOptions.DontRequireReceiver);
    }

    public void Heal(float amount) {
        healAmount += amount;
        // Cancelling before invoking keeps a single healing chain running; further calls only add
        // to healAmount.
        CancelInvoke(healing);
        Invoke(healing, 0);
    }

    /// <summary>
    /// Each tick spends one point of healAmount, even at full health, and repeats every second
    /// while some is left. Heal(2.5) therefore ticks three times: 2.5 to 1.5 to 0.5 to -0.5.
    /// </summary>
    void Healing() {
        healAmount--;
        if (currentHealth < maxHealth) {
            currentHealth++;
            CheckHealth();
        }
        if (healAmount > 0) {
            Invoke(healing, 1);
        }
    }

    /// <summary>
    /// Revives with full health, at the outpost's position if there is one.
    /// </summary>
    public void Reset() {
        sended = false;

        currentHealth = maxHealth;
        healthImage.fillAmount = 1;

        Outpost outpost = FindObjectOfType<Outpost>();
        if (outpost) transform.position = outpost.transform.position;

        gameObject.SendMessage("Revive", SendMessageOptions.DontRequireReceiver);

        BroadcastMessage("ResetAmmo", SendMessageOptions.DontRequireReceiver);
    }

    private void Dead() {
        Instantiate(Resources.Load<GameObject>("Explosions/SmallExplosion"), transform.position, Quaternion.identity);
        Vector3 playerPosition = transform.position;

        // Enemies within radius 3 take 45 damage, scaled down linearly with distance. At distance
        // 1, (1 - 1/3) times 45 gives 30; at distance 3 or more, 0.
        Collider2D[] hitColliders = Physics2D.OverlapCircleAll(new Vector2(playerPosition.x, playerPosition.y), 3, enemyLayer);
        for (int i = 0; i < hitColliders.Length; i++) {
            hitColliders[i].gameObject.SendMessage(StringsHolder.takeDamage, Mathf.Clamp01(1 - (playerPosition - hitColliders[i].transform.position).magnitude / 3) * 45);
        }

        FindObjectOfType<GameManager>().PlayerDied();
    }

    /// <summary>
    /// Each difficulty step takes 2 from maxHealth, so 100 at difficulty 3 becomes 94, and health
    /// is refilled to the new maximum.
    /// </summary>
    public void Setup(int difficulty) {
        maxHealth = maxHealth - Mathf.RoundToInt(difficulty * 2);
        currentHealth = maxHealth;
    }
}
