/*
 * Moves the tagged main camera each physics step according to a mode: smoothed follow at one of
 * several offsets, a closer follow, a front-facing close-up, an orbit driven by a drag, or holding
 * still. Awake registers the singleton and finds the camera. Start opens on the face close-up, and
 * a timed coroutine then hands over to normal following. Public methods switch the mode or offset
 * for UI and gameplay code, and a cycled offset index is saved to ObscuredPrefs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using DG.Tweening;

public class CameraManager : MonoBehaviour
{
    #region Singleton
    public static CameraManager instance = null;
    #endregion

    public enum Mode { TargetFollow, CloseUp, Shake, FaceCloseUp, DisableFollow, RotateAround };

    [Header("[Camera]")]
    public GameObject cameraGameObj;
    public Camera mainCam;
    public Transform mainCamTrans;
    /// <summary>
    /// Indexes offsets and shows as a 1-based number in viewPointIndexText; it must stay below
    /// offsets.Length because FixedUpdate indexes with it.
    /// </summary>
    public int offsetIndex;
    /// <summary>
    /// Entry 0 is the follow speed and entry 1 the close-up speed, so at least two entries are
    /// needed.
    /// </summary>
    public float[] smoothSpeed;
    public Transform target;
    public Text viewPointIndexText;

    [Header("[Camera Settings]")]
    public Vector3[] offsets = new Vector3[] { new Vector3(0f, 18f, -18f), new Vector3(0f, 10f, -20f), new Vector3(0f, 1f, -10f), new Vector3(0f, 1f, -5f) };
    public Vector3 closeupOffset = new Vector3(0f, 6.6f, -6.8f);
    public Vector3 facingOffSet = new Vector3(0f, 5f, 10f);
    public float rotateSpeed = 100f;

    private Mode mode;
    private Vector3 smoothedPosition;
    private Vector3 desiredPosition;
    private Vector3 rotatedPosition;
    public float swipeDirection;
    public bool rotationActivation;

    [Header("[Player]")]
    public GameObject player;
    public Transform playerTrans;
    public JoystickManager joystickManager;

    void Awake()
    {
        #region Singleton
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        #endregion

        // Throws if no object carries the MainCamera tag, since the result is used straight away.
        cameraGameObj = GameObject.FindGameObjectWithTag("MainCamera");
        mainCam = cameraGameObj.GetComponent<Camera>();
        mainCamTrans = cameraGameObj.GetComponent<Transform>();
        offsetIndex = 0;
    }

    void Start()
    {
        viewPointIndexText.text = string.Empty + (offsetIndex + 1);
        mode = Mode.FaceCloseUp;
        StartCoroutine("Waiting");
        rotationActivation = false;
    }

    void FixedUpdate()
    {
        switch (mode)
        {
            case Mode.TargetFollow:
                desiredPosition = target.position + offsets[offsetIndex];
                // The Lerp factor is speed times step time, so the camera closes a fixed share of
                // the remaining gap each step: at speed 3 and a 0.02 s step it covers 6% of the
                // gap.
                smoothedPosition = Vector3.Lerp(mainCamTrans.position, desiredPosition, smoothSpeed[0] * Time.deltaTime);
                switch (offsetIndex)
                {
                    // The nearest offset sits only 1 unit up and 5 back, so the camera aims 2
                    // units above the target's origin instead of at it.
                    case 3:
                        mainCamTrans.position = smoothedPosition;
                        Vector3 lookAtPoint = target.position + new Vector3(0, 2, 0);
                        mainCamTrans.LookAt(lookAtPoint);
                        break;
                    default:
                        mainCamTrans.position = smoothedPosition;
                        mainCamTrans.LookAt(target);
                        break;
                }

                break;
            case Mode.CloseUp:
                Vector3 closeUpPosition = target.position + closeupOffset;
                Vector3 smoothedCloseUpPosition = Vector3.Lerp(mainCamTrans.position, closeUpPosition, smoothSpeed[1] * Time.deltaTime);
                mainCamTrans.position = smoothedCloseUpPosition;
                mainCamTrans.LookAt(target);
                break;
            // Shake and DisableFollow leave the transform alone, so a tween or other
            // code can move it without being overwritten.
            case Mode.Shake:
                break;
            case Mode.FaceCloseUp:
                Vector3 facingPosition = target.position + facingOffSet;
                Vector3 smoothedFacingPosition = Vector3.Lerp(mainCamTrans.position, facingPosition, smoothSpeed[1] * Time.deltaTime);
                mainCamTrans.position = smoothedFacingPosition;
                mainCamTrans.LookAt(target);
                break;
            case Mode.RotateAround:
                // Turns about the world Y axis through the target by swipeDirection * rotateSpeed
                // * step time degrees, e.g. 1 * 100 * 0.02 = 2 degrees per step.
                if (rotationActivation)
                    mainCamTrans.RotateAround(target.position, Vector3.up, swipeDirection * rotateSpeed * Time.deltaTime);
                break;
            case Mode.DisableFollow:
                break;
            default:
                // Reached only for a mode value outside the declared names; it falls back to
                // following.
                mode = Mode.TargetFollow;
                break;
        }
    }

    /// <summary>
    /// Holds the opening close-up for 2 s, then follows at a slow 0.4 for 3 s, which makes the
    /// swing from the close-up to the follow offset slow, then switches to the normal speed of 3.
    /// </summary>
    public IEnumerator Waiting()
    {
        yield return new WaitForSeconds(2f);
        mode = Mode.TargetFollow;
        smoothSpeed[0] = 0.4f;
        yield return new WaitForSeconds(3f);
        smoothSpeed[0] = 3f;
    }

    public void CloseUp()
    {
        mode = Mode.CloseUp;
    }

    public void DisableFollowing()
    {
        mode = Mode.DisableFollow;
    }

    public void ChangeViewPoint()
    {
        // Cycles from 0 to offsets.Length - 1 and wraps: with four offsets, index 3 goes back to
        // 0.
        if (offsetIndex < offsets.Length - 1)
        {
            offsetIndex++;
            ObscuredPrefs.SetInt("offsetIndex", offsetIndex);
        }
        else
        {
            offsetIndex = 0;
            ObscuredPrefs.SetInt("offsetIndex", offsetIndex);
        }

        viewPointIndexText.text = string.Empty + (offsetIndex + 1);
    }

    /// <summary>
    /// No bounds check here; an index outside offsets makes FixedUpdate throw in TargetFollow mode.
    /// </summary>
    public void ChangeCameraOffsetIndex(int index)
    {
        offsetIndex = index;
    }

    public void CameraShake(float duration = 0.7f, float strength = 2f, int vibrato = 20)
    {
        // The DOTween shake runs on the camera alongside whatever mode is active; the mode is not
        // changed here.
        mainCam.DOShakePosition(duration, strength, vibrato);
    }

    public void RotateCameraAround(bool isRotating, float direction)
    {
        if (isRotating)
        {
            // while Dragging
            rotationActivation = true;
            swipeDirection = direction;
            mode = Mode.RotateAround;
        }
        else
        {
            rotationActivation = false;
            // Release returns the camera to following, which eases it back to the offset position,
            // so the orbit angle is not kept.
            mode = CameraManager.Mode.TargetFollow;
        }
    }
}
