/*
 * Moves a drone across the XY plane from a touch move pad, turning its model toward either the
 * movement or the aim direction and scaling engine pitch and particle rate with speed. UI handlers
 * set the mooving and shooting flags, and Update reads them each frame. While shooting, aim
 * overrides movement for rotation and camera offset, and a shot message is broadcast every frame.
 * InitialiseWeapons loads the weapon prefabs and links their ammo text and secondary button.
 */
using UnityEngine;
using UnityEngine.UI;

public class DroneControl : MonoBehaviour {
    public AimSecondaryWeaponButton aimSecondaryWeaponButton;
    public GameObject secondaryWeaponPointerPanel;

    public float maxSpeedForward;
    public float turnSpeed;
    public float cameraPointParameter;

    public Transform droneShadow;
    public Transform model;
    public Transform moveDirection;
    public Transform lookDirection;
    public Transform weaponPoint;
    public Transform cameraPoint;

    public AudioSource flySound;
    public ParticleSystem flyParticles;
    private ParticleSystem.EmissionModule flyEmission;

    public MovePad movePad;
    private Vector2 move;
    private Vector3 look;
    public AimJoystick aimJoystick;
    private float currentSpeed;
    private float targetSpeed;
    private float normalizedSpeed;
    private float maxSpeed;

    private bool mooving;
    public bool dead;
    public bool aiming;
    public bool shooting;

    string waitCooldown = "WaitCooldown";
    string canAttackString = "CanAttack";
    string movexString = "movex";
    string moveyString = "movey";

    private void Start() {

        maxSpeed = maxSpeedForward;
        aimJoystick.gameObject.SetActive(true);
        flyEmission = flyParticles.emission;

    }

    private void Update() {
        if (!dead) {
            // Snaps to rest once input has stopped and speed has decayed below 0.01, so the lerp
            // below does not crawl toward zero forever; idle pitch is 0.4 and emission is 20.
            if (targetSpeed == 0 && currentSpeed < 0.01f) {
                normalizedSpeed = 0;
                currentSpeed = 0;
                flySound.pitch = 0.4f;
                flyEmission.rateOverTime = 20;
            } else {
                // Uses the previous frame's speed; at half speed the pitch is 0.45 and the
                // emission rate 25, and at full speed 0.5 and 30.
                normalizedSpeed = currentSpeed / maxSpeed;
                flySound.pitch = 0.4f + normalizedSpeed * 0.1f;
                flyEmission.rateOverTime = 20 + Mathf.RoundToInt(normalizedSpeed * 10);
                // Closes 15% of the gap each frame without deltaTime, so how fast the drone
                // accelerates depends on frame rate.
                currentSpeed = Mathf.Lerp(currentSpeed, targetSpeed, 0.15f);
            }
            if (mooving) {
                // Speed scales with pad deflection: a deflection equal to clampMove gives
                // maxSpeed, and half of it gives half.
                targetSpeed = movePad.move.magnitude * maxSpeed / movePad.clampMove;
                move = movePad.move.normalized;
                // Because move is normalized, its magnitude is either about 1 or 0, so this only
                // skips a zero pad vector.
                if (move.magnitude > 0.05f) {
                    // The target is one unit away, so each frame moves currentSpeed times
                    // deltaTime, capped at one unit.
                    transform.position = Vector3.MoveTowards(transform.position, transform.position + new Vector3(move.x, move.y, 0), currentSpeed * Time.deltaTime);
                    // The subtraction leaves just the move vector, pointing moveDirection's up
                    // axis along it.
                    moveDirection.up = (transform.position + new Vector3(move.x, move.y, 0)) - transform.position;
                    // While shooting, aim owns rotation and camera offset, so movement only
                    // translates the drone.
                    if (!shooting) {
                        model.rotation = Quaternion.Lerp(model.rotation, moveDirection.rotation, turnSpeed * Time.deltaTime);
                        // Shifts the camera point ahead of the drone in the travel direction.
                        cameraPoint.localPosition = moveDirection.up * cameraPointParameter;
                    }
                }
            }
            if (shooting) {
                lookDirection.up = (transform.position + aimJoystick.inputVector) - transform.position;
                model.rotation = Quaternion.Lerp(model.rotation, lookDirection.rotation, turnSpeed * Time.deltaTime);
                cameraPoint.localPosition = lookDirection.up * cameraPointParameter;
                // Runs every frame while shooting, with no rate limit in this class.
                Shot();
            }
            // The shadow copies the model's final rotation for this frame.
            droneShadow.rotation = model.rotation;
        }
    }

    public void StartMooving() {
        mooving = true;
    }
    public void StopMooving() {
        mooving = false;
        targetSpeed = 0;
        // Recentres the camera only if shooting is not still holding an aim offset; StopShooting
        // makes the mirror check against mooving.
        if (!shooting) {
            cameraPoint.localPosition = Vector3.zero;
        }
    }

    public void StartShooting() {
        shooting = true;
        // BroadcastMessage reaches this object and its descendants, and DontRequireReceiver avoids
        // an error when nothing handles it.
        BroadcastMessage("StartedShooting", SendMessageOptions.DontRequireReceiver);
    }
    public void StopShooting() {
        shooting = false;
        BroadcastMessage("StoppedShooting", SendMessageOptions.DontRequireReceiver);
        if (!mooving) {
            cameraPoint.localPosition = Vector3.zero;
        }
    }

    public void Shot() {
        BroadcastMessage("ShotWeapon", SendMessageOptions.DontRequireReceiver);
    }
    public void ShotSec(Vector3 point) {
        BroadcastMessage("ShotSecondary", point, SendMessageOptions.DontRequireReceiver);
        // Firing the secondary weapon also hides its pointer panel.
        StopAimingSecondaryWeapon();
    }
    public void AimSecondaryWeapon() {
        secondaryWeaponPointerPanel.SetActive(true);
    }
    public void StopAimingSecondaryWeapon() {
        secondaryWeaponPointerPanel.SetActive(false);
    }

    public void InitialiseWeapons(string weaponName, string secondaryWeaponName) {

        // Loads the prefab from Resources under "Weapons/" and parents it at weaponPoint; if the
        // name has no prefab, Instantiate receives null and throws.
        GameObject weaponObject = Instantiate(Resources.Load<GameObject>("Weapons/" + weaponName), weaponPoint.position, Quaternion.identity, weaponPoint);
        Weapon weapon = weaponObject.GetComponentInChildren<Weapon>();
        // Finds the ammo label by scene object name; the weapon starts full.
        Text ammoCount = GameObject.Find("AmmoCountText").GetComponent<Text>();
        weapon.ammoCount = ammoCount;
        weapon.ammo = weapon.maxAmmo;
        ammoCount.text = weapon.maxAmmo.ToString();

        // Parents the secondary weapon to the model so it turns with it.
        GameObject secondaryWeaponObject = Instantiate(Resources.Load<GameObject>("Weapons/" + secondaryWeaponName), model.position, Quaternion.identity, model);
        SecondaryWeapon secWeapon = secondaryWeaponObject.GetComponent<SecondaryWeapon>();

        aimSecondaryWeaponButton.Setup(secWeapon.aimToFire, secWeapon.reloadTime, secondaryWeaponName);
        secWeapon.AssignButton(aimSecondaryWeaponButton.gameObject.GetComponent<Button>(), aimSecondaryWeaponButton.ammoCount);

    }

    public void Death() {
        // While dead, Update does nothing; the mooving and shooting flags are left as they are.
        dead = true;
    }

    public void Revive() {
        dead = false;
    }

}
