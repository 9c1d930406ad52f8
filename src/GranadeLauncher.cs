using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A secondary weapon that throws a granade which explodes where it lands
/// </summary>
public class GranadeLauncher : MonoBehaviour {

    public int amoutOfGranades; //how mant granades were left until they had to be reloaded by some sort of mecanism
    public float granadeSpeed; //a speed granades are thrown with
    public AudioSource aud;

    public float explosionDamage;
    public float explosionRadius;
    public Granade granade; //a reference to a alive granade that explodes and acts like a missle
    public Transform player;
    public LayerMask enemyLayer;

    // Use this for initialization
    void Start () {
        // A single grenade is pooled: made once, hidden, and reused for every shot.
        granade = Instantiate(Resources.Load<GameObject>("Weapons/Granade"), transform.position, Quaternion.identity).GetComponent<Granade>();
        granade.launcher = this;
        granade.transform.SetParent(transform);
        granade.transform.localPosition = Vector3.zero;
        granade.gameObject.SetActive(false);
    }

    public void ShotSecondaryWeapon(Vector3 point) {
        granade.gameObject.SetActive(true);
        // Unparented while in flight so that it does not move with the launcher.
        granade.transform.SetParent(null);
        granade.transform.up = point - transform.position;
        // The flight time is distance divided by speed, so the grenade bursts at the target; 10
        // units at a speed of 5 gives 2 seconds.
        granade.SetTimer((transform.position - point).magnitude / granadeSpeed, granadeSpeed);

        aud.PlayOneShot(aud.clip);
    }

    /// <summary>
    /// Explodes first, while the grenade is still at its landing point, and only then goes back to
    /// the launcher.
    /// </summary>
    public void ReturnGranade() {
        Explosion();
        granade.gameObject.SetActive(false);
        granade.transform.SetParent(transform);
        granade.transform.localPosition = Vector3.zero;
    }

    //collect all of the nearest gameobjects on the enemy layer
    //and send damage to all of them. Damage is decreasing with distance
    private void Explosion() {
        Vector3 point = granade.transform.position;
        Collider2D[] objects = Physics2D.OverlapCircleAll(new Vector2(point.x, point.y),
            explosionRadius, enemyLayer);

        for (int i = 0; i < objects.Length; i++) {
            // Damage falls off in a straight line from full at the centre to zero at the radius;
            // at half the radius half of explosionDamage is dealt.
            objects[i].gameObject.SendMessage(StringsHolder.takeDamage,
                Mathf.Clamp01(1 - ((point - objects[i].transform.position).magnitude / explosionRadius)) * explosionDamage);
        }

        Instantiate(Resources.Load<GameObject>("Explosions/SmallExplosion"), granade.transform.position, Quaternion.identity);
    }
}
