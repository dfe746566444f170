/*
 * Once GameSceneGM.spawned is true, casts a 100-unit ray from the camera along its forward axis
 * every LateUpdate and sets the static transparentActivation: true when the nearest hit is tagged
 * Enemy, false when tagged PlayerRayCollider, and unchanged on any other hit or a miss.
 */
using UnityEngine;

public class TransparentManager : MonoBehaviour
{
    public static bool transparentActivation;
    private float rayRange;

    [Header("[Camera]")]
    public Camera mainCam;

    [Header("[Player]")]
    public Transform playerTrans;

    private void Start()
    {
        transparentActivation = false;
        rayRange = 100f;
    }
    private void LateUpdate()
    {
        if (GameSceneGM.spawned)
        {
           DetectingTransparency();

        }
    }

    private void DetectingTransparency()
    {
        RaycastHit hit;

        // The vector's length only matters for DrawRay; Raycast limits the distance with rayRange.
        Vector3 rayDirection = mainCam.transform.TransformDirection(Vector3.forward) * rayRange;
        Ray ray = new Ray(mainCam.transform.position, rayDirection);

        Debug.DrawRay(mainCam.transform.position, rayDirection, Color.red);


        //Conditional to get where the RayCast Hit
        if (Physics.Raycast(ray, out hit, rayRange))
        {
            if (hit.collider.gameObject.tag == "Enemy")
                transparentActivation = true;

            if (hit.collider.gameObject.tag == "PlayerRayCollider")
                transparentActivation = false;
        }

    }
}
