/*
 * Runs the landing sequence at mission start. Start hides the player and preloads inactive landing
 * and landed ship objects. StartLandingShip places a movable ShipBlueprint and points the camera
 * at it, and LandShipInPosition plays the landing ship if the blueprint allows it. Timed Invoke
 * calls then run ShipLanded and Delete. These show the landed ship and the player beside it, start
 * music, minimap, controls and the spawner's ship defence, and then remove the script.
 */
using System;
using UnityEngine;

public class LandShipScript : MonoBehaviour
{
    public ShipBlueprint ship;
    public Animator anim;
    public GameObject player;
    public GameObject landingShip;
    public GameObject landedShip;

    public bool landing;

    private AudioClip musicClip;
    private UIManager uimanager;
    private BugsSpawner bugsSpawner;
    private MusicScript music;

    // Start is called before the first frame update
    void Start()
    {
        music = FindObjectOfType<MusicScript>();
        UnityEngine.Random.InitState(System.DateTime.Now.Millisecond);
        // The battle track is loaded here but only starts playing in Delete.
        musicClip = Resources.Load<AudioClip>("BattleMusic/" + RandomGenerator.RandomInt(1, 5).ToString());
        bugsSpawner = FindObjectOfType<BugsSpawner>();
        uimanager = FindObjectOfType<UIManager>();
        landingShip = Instantiate(Resources.Load<GameObject>("LandingShip"), Vector3.zero, Quaternion.identity);
        landingShip.SetActive(false);
        landedShip = Instantiate(Resources.Load<GameObject>("PlayerStructures/Ship"), Vector3.zero, Quaternion.identity);
        // Delete looks this object up by the name Ship.
        landedShip.name = "Ship";
        landedShip.SetActive(false);
        // The reference is kept because GameObject.Find cannot locate Player once it is inactive.
        player = GameObject.Find("Player");
        player.SetActive(false);
    }
    public void StartLandingShip()
    {
        FindObjectOfType<Tutorial>().Invoke("ShowLandShipTutorial", 1);
        ship = Instantiate(Resources.Load<GameObject>("ShipBlueprint"), new Vector3(2.5f, -1, 0), Quaternion.identity).GetComponent<ShipBlueprint>();
        GameObject.Find("MoveShipPanel").GetComponent<MoveShipPanelScript>().ship = ship.gameObject.transform;
        GameObject.Find("MoveShipPanel").GetComponent<MoveShipPanelScript>().shipBlueprint = ship;
        ship.CheckCollision();
        GameObject.Find("CameraHolder").GetComponent<CameraFollow>().target = GameObject.Find("ShipSprite").transform;
        GameObject.Find("Camera").GetComponent<UnityEngine.Camera>().orthographicSize = 7;
        anim.SetBool("menu", true);

    }

    public void LandShipInPosition()
    {
        // A blueprint that cannot be landed fires the space animator trigger, and nothing else
        // happens.
        if (!ship.canBeLanded)
        {
            anim.SetTrigger("space");
            return;
        }
        // The landing flag makes repeated presses during the landing do nothing.
        if (landing == false)
        {
            landing = true;
            landingShip.transform.position = ship.transform.position;
            landingShip.SetActive(true);
            anim.SetBool("menu", false);
            FindObjectOfType<MoveShipPanelScript>().shipLanded = true;
            Destroy(ship.gameObject);
            // ShipLanded runs 6 seconds later, and Delete runs one second after that.
            Invoke("ShipLanded", 6);
        }
    }

    public void ShipLanded()
    {
        landedShip.transform.position = landingShip.transform.position;
        landedShip.SetActive(true);
        Destroy(landingShip);
        Invoke("Delete", 1);
    }

    private void Delete()
    {
        Tutorial tutorial = FindObjectOfType<Tutorial>();
        tutorial.Invoke("ShowOverallInGameTutorial", 1.6f);
        tutorial.Invoke("ShowSecondaryWeaponTutorial", 1.7f);
        tutorial.Invoke("ShowMinimapTutorial", 1.8f);

        // The player reappears one unit above the landed ship.
        Vector3 playerPosition = GameObject.Find("Ship").transform.position + Vector3.up;
        player.SetActive(true);
        player.transform.position = playerPosition;
        music.TurnMusicOn(FindObjectOfType<Settings>().musicVolume, musicClip);
        GameObject.Find("CameraHolder").GetComponent<CameraFollow>().target = GameObject.Find("cameraPoint").transform;
        GameObject.Find("Camera").GetComponent<Camera>().orthographicSize = 5;

        Minimap minimap = FindObjectOfType<Minimap>();
        minimap.CalculateMinimapConstant();
        minimap.Initialize(player.transform);
        minimap.MarkPlayerStructure(GameObject.Find("Ship"));
        uimanager.ShowControls();
        uimanager.ShowObjective("Defend the ship");
        // The spawner collects player objects only after the ship and player are active, then
        // begins the ship defence.
        bugsSpawner.FindPlayerObjects();
        bugsSpawner.StartShipDefend();
        Destroy(GameObject.Find("LandShipScreen"));
        // Destroying the component ends the sequence, so the landing flow cannot run again from
        // this object.
        Destroy(this);
    }

}
