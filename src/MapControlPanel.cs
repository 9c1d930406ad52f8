/*
 * Lets a UI panel drag the map camera with one finger and select chunks by tapping. Pointer down
 * starts tracking that pointer's id. Each Update moves cameraPoint against the finger's movement,
 * clamped to ±2.5 on x and y. Pointer up stops tracking and sets id to 100, which Update treats as
 * no finger.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapControlPanel : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    public int id;
    public int mapSize;
    public float sensitivity;

    public Transform cameraPoint;
    public Vector3 camPosition;
    public bool tracking;

    public MapManager mapManager;
    public Camera mapCamera;

    void Start()
    {
        camPosition = cameraPoint.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (tracking&&id!=100)
        {
            for (int i = 0; i < Input.touchCount; i++)
                if (Input.GetTouch(i).fingerId == id)
                    camPosition -= new Vector3(Input.GetTouch(i).deltaPosition.x, Input.GetTouch(i).deltaPosition.y, 0f)*Time.deltaTime*sensitivity;
            camPosition.x = Mathf.Clamp(camPosition.x, -2.5f, 2.5f);
            camPosition.y = Mathf.Clamp(camPosition.y, -2.5f, 2.5f);
            cameraPoint.position = camPosition;
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Rounding gives whole-number positions that match the keys in MapManager.chunks.
        Vector3 point = RandomGenerator.RoundVector3(mapCamera.ScreenToWorldPoint(eventData.position));
        mapManager.SelectChunk(point);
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

    public void SetMapSize(int size)
    {
        // Sizes 1, 2 and 3 become 5, 8 and 11; any other value leaves mapSize unchanged.
        if (size == 1)
        {
            mapSize = 5;
        } else if (size == 2)
        {
            mapSize = 8;
        } else if (size == 3)
        {
            mapSize = 11;
        }
    }
}
