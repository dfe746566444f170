/*
 * Turns horizontal drags on a UI element into camera orbit requests. Each drag event compares the
 * current pointer position with where the press began, and the larger axis decides the direction.
 * Left and right drags call RotateCameraAround with -1 or 1, and ending the drag stops the orbit.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class CameraRotationUIManager : MonoBehaviour, IPointerUpHandler, IDragHandler, IEndDragHandler
{
    enum DraggedDirection { Up, Down, Right, Left }

    public CameraManager cameraManager;
    private DraggedDirection draggedDirection;

    public void OnDrag(PointerEventData data)
    {
        // Measured from the press point, not from the previous event, so the direction holds until
        // the pointer crosses back past where the drag began.
        Vector3 dragVectorDirection = (data.position - data.pressPosition).normalized;
        GetDragDirection(dragVectorDirection);

        // Up and Down make no call, so an orbit already started keeps its last direction.
        switch (draggedDirection)
        {
            case DraggedDirection.Left:
                cameraManager.RotateCameraAround(true, -1f);
                break;
            case DraggedDirection.Right:
                cameraManager.RotateCameraAround(true, 1f);
                break;
            default:

                break;
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        cameraManager.RotateCameraAround(false, 0f);
    }

    public void OnPointerDown(PointerEventData data)
    {
        OnDrag(data);
    }

    public void OnPointerUp(PointerEventData data)
    {
    }

    private DraggedDirection GetDragDirection(Vector3 dragVector)
    {
        float positiveX = Mathf.Abs(dragVector.x); // Right Left
        float positiveY = Mathf.Abs(dragVector.y); // Up Down

        DraggedDirection draggedDir;

        // Ties go to the vertical branch. Example: a drag of (3, 4) normalizes to (0.6, 0.8),
        // which counts as Up.
        if (positiveX > positiveY)
        {
            draggedDir = (dragVector.x > 0) ? DraggedDirection.Right : DraggedDirection.Left;
        }
        else
        {
            draggedDir = (dragVector.y > 0) ? DraggedDirection.Up : DraggedDirection.Down;
        }

        // Also stores the result in the field that OnDrag switches on.
        return draggedDirection = draggedDir;
    }
}
