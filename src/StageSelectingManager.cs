/*
 * Draws the stage menu from the shared save. Buttons up to NextStage are open and the rest are
 * locked, and clear and perfect-clear markers are shown for each stage.
 */
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;


public class StageSelectingManager : MonoBehaviour
{
    public Button[] stageBtn;
    public Text[] stageText;
    public Color[] colorArray;
    public Image[] stageBtnImg;
    public GameObject[] clearTxtObj;
    public GameObject[] perfectClearTxt;
    public GameObject[] threeStars;

    void Start(){
        
        // A fresh save has NextStage 0, so this forces stage 1 to be open.
        if(SaveManger.instance.NextStage <= 0){
            SaveManger.instance.NextStage = 1;
        }

        UpdateStageList();
        UpdateClearText();
    }

    public void UpdateStageList(){
        
        for (int i = 0; i < stageBtn.Length; i++)
        {
            // A missing entry ends the whole method, so later buttons keep their previous state.
            if(stageText[i] == null || stageBtn[i] == null || stageBtnImg[i] == null)
                return;

            stageText[i].text = "Locked";
            stageBtn[i].enabled = false;
            stageBtnImg[i].color = colorArray[0];
        }

        // Example: NextStage 3 unlocks buttons 0, 1 and 2, and the rest stay locked from the loop
        // above.
        for (int i = 0; i < SaveManger.instance.NextStage; i++)
        {
            // NextStage passes the button count once the last stage is cleared; stop at the last button.
            if(i >= stageBtn.Length){
                return;
            }

            if(stageText[i] == null || stageBtn[i] == null || stageBtnImg[i] == null)
                return;
            
            stageText[i].text = "Enter";
            stageBtn[i].enabled = true;
            stageBtnImg[i].color = colorArray[1];
        }
    }

    public void UpdateClearText(){

        for (int i = 0; i < clearTxtObj.Length; i++)
        {
            // Indexed by marker slot, so IfStagedCleared and IfPerfectCleared need at least as
            // many entries as the marker arrays.
            if(SaveManger.instance.IfStagedCleared[i] == true){
                if(clearTxtObj[i] == null)
                    return;
                clearTxtObj[i].SetActive(true);
            }
        }
        for (int i = 0; i < threeStars.Length; i++)
        {
            if(SaveManger.instance.IfPerfectCleared[i] == true){
                if(threeStars[i] == null)
                    return;
                threeStars[i].SetActive(true);
                perfectClearTxt[i].SetActive(true);
            }
        }
    }
}
