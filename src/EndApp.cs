/*
 * Opens the quit panel and freezes game time while Escape is held, and quits the application on
 * request; nothing here restores timeScale.
 */
using UnityEngine;

public class EndApp : MonoBehaviour
{
    public GameObject EndAppPanel;

    private void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            EndAppPanel.SetActive(true);
            Time.timeScale = 0f;
        }
    }

    public void QuitApp()
    {
        Application.Quit();
    }
}
