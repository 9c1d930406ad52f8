/*
 * Moves the grenade along its local up axis once SetTimer arms it, then after the given delay
 * Detonate stops its trail, halts movement and calls the launcher's ReturnGranade.
 */
using UnityEngine;

public class Granade : MonoBehaviour
{
    public ParticleSystem trail;
    public ParticleSystem.MainModule mainModule;
    public GranadeLauncher launcher;
    public float speed;
    public bool active;

    void Update()
    {
        if (active)
        {
            transform.position += transform.up * speed * Time.deltaTime;
        }
        
    }

    public void SetTimer(float time, float granadeSpeed)
    {
        mainModule = trail.main;
        active = true;
        mainModule.startRotation = transform.eulerAngles.z;
        trail.Play();
        speed = granadeSpeed;

        // Invoke looks Detonate up by its name string, so renaming that method silently stops
        // detonation.
        Invoke("Detonate", time);
    }

    public void Detonate()
    {
        trail.Stop();
        active = false;
        launcher.ReturnGranade();
    }
}
