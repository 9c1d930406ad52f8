using UnityEngine;

/// <summary>
/// A one-shot wiring step that connects both on-screen controls to the player's DroneControl and
/// then removes itself.
/// </summary>
public class InitializePlayerScript : MonoBehaviour
{
    public DroneControl droneControl;
    public MovePad movePad;
    public AimJoystick aimJoystick;

    // Start is called before the first frame update
    void Start()
    {
        // GameObject.Find sees only active objects, so this must run before LandShipScript
        // deactivates Player; in a building mission GameManager has hidden the drone already and
        // there is no drone to wire.
        droneControl = GameObject.Find("Player")?.GetComponent<DroneControl>();
        movePad = GameObject.Find("MovePad").GetComponent<MovePad>();
        aimJoystick = GameObject.Find("AimJoystick").GetComponent<AimJoystick>();
        movePad.droneControl = droneControl;
        aimJoystick.droneControl = droneControl;
        Destroy(this);
    }
}
