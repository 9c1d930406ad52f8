/*
 * Pans a camera point with one finger and carries a building blueprint along. Pointer down stores
 * the pointer id and starts tracking. Update then moves the point against that touch's motion,
 * clamps it to the level size, and moves and re-checks the blueprint only when the rounded
 * position changes.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class BlueprintMovePanel : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{

    public int id;
    public bool tracking;

    public float levelSize;

    public Vector3 lastPosition;
    public Vector3 currentPosition;
    public Vector3 roundedCurrentPosition;
    public Transform cameraPoint;
    public BuildingBlueprint blueprint;

    public float sensitivity;
    // Start is called before the first frame update
    void Start()
    {

        lastPosition = Vector3.zero;
        currentPosition = Vector3.zero;
        // Needs a LevelGenerator in the scene. Its levelSize bounds both x and y of the point.
        levelSize = GameObject.FindObjectOfType<LevelGenerator>().levelSize;
    }

    // Update is called once per frame
    void Update()
    {
        if (tracking)
        {


            // Only the touch whose fingerId matches the stored pointer id counts. Its delta moves
            // the point the opposite way, scaled by sensitivity and frame time.
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == id)
                    currentPosition -= new Vector3(Input.GetTouch(i).deltaPosition.x, Input.GetTouch(i).deltaPosition.y, 0) * sensitivity * Time.deltaTime;




            currentPosition.x = Mathf.Clamp(currentPosition.x, -levelSize, levelSize);
            currentPosition.y = Mathf.Clamp(currentPosition.y, -levelSize, levelSize);
            cameraPoint.transform.position = currentPosition;

            roundedCurrentPosition = RandomGenerator.RoundVector3(currentPosition);


            // Because the position is rounded, the blueprint moves and CheckCollision runs only
            // when the point reaches a new rounded position, not every frame.
            if (lastPosition != roundedCurrentPosition && blueprint)
            {
                blueprint.transform.position = roundedCurrentPosition;
                blueprint.CheckCollision();
                lastPosition = roundedCurrentPosition;
            }

        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {

    }

    public void OnPointerDown(PointerEventData eventData)
    {
        tracking = true;
        id = eventData.pointerId;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        tracking = false;
        id = 100;
    }

}
