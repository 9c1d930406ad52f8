/*
 * Turns pointer drags on an on-screen pad into a direction vector no longer than 1 and moves the
 * knob image to match. Pressing starts the drone's shooting, and releasing stops it and recenters
 * the knob.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AimJoystick : MonoBehaviour, IPointerClickHandler, IPointerUpHandler, IPointerDownHandler, IDragHandler
{
    public Image bgImage; //Sprite of the pad
    public Image joystickImage; //Sprite of the joystick
    public Vector3 inputVector; //The direction of our input

    public DroneControl droneControl;

   

    public void OnPointerClick(PointerEventData eventData)
    {

    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 pos;
        if (RectTransformUtility.ScreenPointToLocalPointInRectangle(bgImage.rectTransform, eventData.position, eventData.pressEventCamera, out pos))
        {
            // Dividing by the pad size gives the point as a fraction of width and height. The +1
            // and -1 then map x from -1..0 and y from 0..1 onto -1..1, so a local point of
            // (-0.25w, 0.75h) gives (0.5, 0.5).
            pos.x = (pos.x / bgImage.rectTransform.sizeDelta.x);
            pos.y = (pos.y / bgImage.rectTransform.sizeDelta.y);

            inputVector = new Vector3(pos.x * 2 + 1, pos.y * 2 - 1, 0);
            // Clamping to the unit circle keeps the knob inside the pad.
            inputVector = (inputVector.magnitude > 1.0f) ? inputVector.normalized : inputVector;


            // Move joystick

            joystickImage.rectTransform.anchoredPosition =
                new Vector3(inputVector.x * (bgImage.rectTransform.sizeDelta.x / 2),
                    inputVector.y * (bgImage.rectTransform.sizeDelta.y / 2), 0);

        }
    }


    public void OnPointerDown(PointerEventData eventData)
    {

        OnDrag(eventData);
        droneControl.StartShooting();
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Only the knob is recentered here, and inputVector keeps its last value.
        joystickImage.rectTransform.anchoredPosition = Vector3.zero;
        droneControl.StopShooting();
    }



}
