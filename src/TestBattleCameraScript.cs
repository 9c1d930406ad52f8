/*
 * Touch camera control that is active between pointer down and up on this UI element. One finger
 * pans a target point and the camera eases toward it. Two fingers zoom the orthographic size by
 * the change in finger spacing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class TestBattleCameraScript : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {
	bool tracking;
	public Camera cam;
	public Transform cameraPoint;
	public Vector3 firstTouchPosition;
	public Vector3 secondTouchPosition;
	public float startSize;

	void Update(){
		if (tracking) {
			if (Input.touchCount == 1) {
				//Camera movement
				cameraPoint.position += new Vector3 (Input.GetTouch (0).deltaPosition.x, Input.GetTouch (0).deltaPosition.y, 0);
				// A Lerp factor of deltaTime closes only a small share of the gap each frame, so
				// the camera trails the point.
				cam.transform.position = Vector3.Lerp (cam.transform.position, cameraPoint.position, Time.deltaTime*1);
			}
			if (Input.touchCount == 2) {
				//Camera zoom
				float ratio = startSize / (Input.GetTouch (0).position - Input.GetTouch (1).position).magnitude;
				float endValue = cam.orthographicSize * ratio;
				cam.orthographicSize = Mathf.Lerp (cam.orthographicSize, endValue, Time.deltaTime * 1);
				// Stores this frame's spacing as the base for next frame's ratio.
				startSize = (Input.GetTouch (0).position - Input.GetTouch (1).position).magnitude;
			}
		}
	}
	public void OnPointerDown(PointerEventData eventData){
		tracking = true;
		// Sets startSize if two touches are already down at press time, so the first zoom frame
		// has a base distance.
		if (Input.touchCount == 2) {
			firstTouchPosition = Input.GetTouch (0).position;
			secondTouchPosition = Input.GetTouch (1).position;
			startSize = (firstTouchPosition - secondTouchPosition).magnitude;
		}
	}
	public void OnPointerUp(PointerEventData eventData){
		
		tracking = false;
	}
}
