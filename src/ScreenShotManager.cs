/*
 * Each press of Q saves a numbered screenshot: Screenshot0.png, then Screenshot1.png, and so on.
 */
using UnityEngine;

public class ScreenShotManager : MonoBehaviour
{
    public static int counter;
    void Update()
    {
        if(Input.GetKeyDown("q")){
            Application.CaptureScreenshot("Screenshot" + counter + ".png");
            Debug.Log("screenshotcaptured");
            counter++;
        }
    }
}
