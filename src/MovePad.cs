/*
 * A touch joystick. Pressing records the pointer id and start point and tells DroneControl that
 * movement began. Update turns that finger's offset from the start point into the move vector.
 * Releasing zeroes move and tells DroneControl that movement stopped.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MovePad : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler {

    private Vector2 startPos;
    private Vector2 curPos;
    public Vector2 move;
    public float moveDelay = 0.05f;
    public float clampMove;

    public bool tracking;

    private int touchId;

    public DroneControl droneControl;

    void Update() {
        if (tracking && Input.touchCount > 0 && touchId != 100) {
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == touchId)
                    curPos = Input.GetTouch(i).position;
            // The offset is divided by 20, clamped to clampMove and zeroed below moveDelay. A 60
            // px drag to the right gives (3, 0), cut to length clampMove if that is smaller; with
            // moveDelay 0.05, drags under 1 px give zero.
            move = (curPos - startPos) / 20;
            if (move.magnitude >= clampMove) {
                move = Vector2.ClampMagnitude(move, clampMove);
            }
            else if (move.magnitude < moveDelay) {
                move = Vector2.zero;
            }
        }
    }

    public void OnPointerClick(PointerEventData eventData) {
    }

    public void OnPointerDown(PointerEventData eventData) {
        tracking = true;
        touchId = eventData.pointerId;
        startPos = eventData.position;
        droneControl.StartMooving();
    }

    public void OnPointerUp(PointerEventData eventData) {
        tracking = false;
        move = Vector2.zero;
        // 100 marks that no finger is being tracked, which Update checks before reading touches.
        touchId = 100;
        droneControl.StopMooving();
    }
}
