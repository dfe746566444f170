/*
 * Turns touch drags on a UI image into a direction vector of length at most 1 in inputDirection,
 * and moves the child knob image to match. Releasing resets the direction, the axes and the knob
 * to zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class JoystickManager : MonoBehaviour, IDragHandler, IPointerUpHandler, IPointerDownHandler
{
    private Image container, joystick;
    public Vector3 inputDirection;
    public float x, y;
    public bool joystickActivation;

    void Start()
    {
        container = GetComponent<Image>();
        joystick = transform.GetChild(0).GetComponent<Image>();
        inputDirection = Vector3.zero;
        joystickActivation = false;
    }

    public void OnDrag(PointerEventData data)
    {
        joystickActivation = true;
        Vector2 position = Vector2.zero;
        // Converts the screen touch into a point local to the container rect, using the camera
        // that registered the press.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(container.rectTransform, data.position, data.pressEventCamera, out position);
        // Dividing by the size and doubling gives roughly -1 to 1 across a rect with a centred
        // pivot. On a 200-wide container, a touch 50 right of centre gives x = 0.5. A touch 150
        // right gives 1.5, which is normalized to 1 so the knob stops at the edge.
        position.x = (position.x / container.rectTransform.sizeDelta.x);
        position.y = (position.y / container.rectTransform.sizeDelta.y);

        x = position.x * 2;
        y = position.y * 2;

        inputDirection = new Vector3(x, y, 0);
        inputDirection = (inputDirection.magnitude > 1) ? inputDirection.normalized : inputDirection;
        joystick.rectTransform.anchoredPosition = new Vector3(inputDirection.x * (container.rectTransform.sizeDelta.x / 2), inputDirection.y * container.rectTransform.sizeDelta.y / 2);
    }

    public void OnPointerDown(PointerEventData data)
    {
        // A press is handled like a drag, so the knob jumps straight to the touch.
        OnDrag(data);
    }

    public void OnPointerUp(PointerEventData data)
    {
        inputDirection = Vector3.zero;
        x = 0;
        y = 0;
        joystick.rectTransform.anchoredPosition = Vector3.zero;
        joystickActivation = false;
    }
}
