/*
 * Lets a finger drag the landing ship before it lands. While tracking, Update moves
 * currentPosition against the tracked finger's motion and passes it through
 * RandomGenerator.RoundVector3. The ship is moved there if the result lies inside the level
 * bounds, and ShipBlueprint is asked to recheck collisions when the position changes.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class MoveShipPanelScript : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler {

    public int id;

    public bool tracking;
    public bool shipLanded;

    public float levelSize;

    public Transform ship;
    public Vector3 lastPosition;
    public Vector3 currentPosition;
    public Vector3 roundedCurrentPosition;

    public ShipBlueprint shipBlueprint;

    private void Start() {
        lastPosition = Vector3.zero;
        currentPosition = Vector3.zero;
        levelSize = FindObjectOfType<LevelGenerator>().levelSize;
    }

    private void Update() {
        if (tracking && !shipLanded) {
            // Movement runs opposite to the finger and is scaled by 2 and the frame time: a 30 px
            // swipe right in a 0.02 s frame moves x by -1.2.
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == id)
                    currentPosition -= new Vector3(Input.GetTouch(i).deltaPosition.x, Input.GetTouch(i).deltaPosition.y, 0) * 2 * Time.deltaTime;
            roundedCurrentPosition = RandomGenerator.RoundVector3(currentPosition);

            // The bounds run from -levelSize to levelSize, both ends excluded. currentPosition
            // keeps accumulating outside them while the ship stays at its last position inside.
            if (roundedCurrentPosition.x < levelSize && roundedCurrentPosition.x > -levelSize && roundedCurrentPosition.y < levelSize && roundedCurrentPosition.y > -levelSize) {
                ship.position = roundedCurrentPosition;
            }
            if (lastPosition != ship.position) {
                shipBlueprint.CheckCollision();
                lastPosition = roundedCurrentPosition;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
    }
    public void OnPointerDown(PointerEventData eventData) {
        tracking = true;
        id = eventData.pointerId;
    }
    public void OnPointerUp(PointerEventData eventData) {
        tracking = false;
        // 100 stands for no tracked finger.
        id = 100;
    }
}
