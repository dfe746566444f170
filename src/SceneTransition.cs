/*
 * Shows a fade-in panel when the scene starts, hides it after two seconds, and switches scenes
 * after a delay. Each public scene method records the target in the scene field and starts
 * InvokeTransitions. That coroutine waits waitingTime unscaled seconds, resets the time scale and
 * loads the scene by name.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using System.Collections;
using CodeStage.AntiCheat.ObscuredTypes;


// This script is for transition object. 
// When you want to have fade in and out effect for screen in game, 
// Use this script to have different scnen faded.

public class SceneTransition : MonoBehaviour {
    public GameObject fadeIn;
    public GameObject fadeOut;
    private enum Scene{GameScene, TitleScene, LogoScene}
    private Scene scene;
    public float waitingTime;
    private bool transitionEnabled;
    void Awake(){
        fadeIn.SetActive(true);
      
    }

    void Start () {
        fadeOut.SetActive(false);
        // Invoked by name, so renaming TurnOffFadeIn stops the panel from ever hiding.
        Invoke("TurnOffFadeIn",2.0f);
        transitionEnabled = false;
    }

    void TurnOffFadeIn(){
        fadeIn.SetActive(false);
    }

    public void FadeOut(){
        fadeOut.SetActive(true);
    }

    public void FadeIn(){
        fadeIn.SetActive(true);
    } 
    
    public void GameScene(){
        scene = Scene.GameScene;
        // Started by a name string, so the coroutine must keep the name InvokeTransitions.
        StartCoroutine("InvokeTransitions");
    }

    public void TitleScene(){
        PlayerHealth.hitable = false;
        PlayerMovement.controllerActive = false;
        scene = Scene.TitleScene;
        StartCoroutine("InvokeTransitions");
    }

    public void LogoScene(){
        scene = Scene.LogoScene;
        StartCoroutine("InvokeTransitions");
    }

    public void SelectStage(int index){

        // Only the first stage pick goes through; transitionEnabled is cleared again only in
        // Start.
        if(transitionEnabled)
            return;
        
        scene = Scene.GameScene;
        ObscuredPrefs.SetInt("Stage", index);
        SaveManger.instance.CurrentStage = index;
        // Saved before the delay, so the chosen stage is already on disk when GameScene loads.
        SaveManger.instance.Save();
        StartCoroutine("InvokeTransitions");
        transitionEnabled = true;
        
    }

    public IEnumerator InvokeTransitions(){
        // A realtime wait still counts down when a pause has set timeScale to 0; each case then
        // restores it to 1 so the next scene runs.
        yield return new WaitForSecondsRealtime(waitingTime);                
        switch(scene){
            case Scene.GameScene:
                Time.timeScale = 1f;
                SceneManager.LoadScene("GameScene");
            break;

            case Scene.TitleScene:
                Time.timeScale = 1f;
                SceneManager.LoadScene("TitleScene");
            break;

            case Scene.LogoScene:
                Time.timeScale = 1f;
                SceneManager.LoadScene("LogoScene");
            break;
            
            default:
                Time.timeScale = 1f;
                SceneManager.LoadScene("TitleScene");
            break;
        }

    }
}
