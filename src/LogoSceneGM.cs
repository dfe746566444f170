/*
 * Drives the logo scene. After 1.5 s it configures and activates Play Games with saved games and
 * an ID token, then tries to sign in a second later. On either result it shows a status line and
 * loads the title scene about 3.5 s after that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;

public class LogoSceneGM : MonoBehaviour
{
    public Text loginText;

    public static bool firstLogin;

    void Start()
    {
        firstLogin = true;
        // Started by name, so the string must match the coroutine method's name.
        StartCoroutine("StartLogin");
    }

    IEnumerator StartLogin()
    {
        yield return new WaitForSeconds(1.5f);
        GooglePlayLogin();
    }

    public void GooglePlayLogin()
    {
        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .EnableSavedGames().RequestIdToken().Build();

        PlayGamesPlatform.InitializeInstance(config);

        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        // Invoke looks the method up by name and calls it after one second.
        Invoke("Authenticate", 1f);
    }

    void Authenticate()
    {
        // A failed sign-in is not treated as an error: the game continues in guest mode through
        // the same scene change.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                loginText.text = "Google Play  Logged in";
                StartCoroutine("ChangeScene");
            }
            else
            {
                loginText.text = "Guest Mode Logged in";
                StartCoroutine("ChangeScene");
            }
        });
    }

    public IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(1.5f);
        loginText.text = "Loading...";
        yield return new WaitForSeconds(2f);
        SceneManager.LoadScene("TitleScene");
    }
}
