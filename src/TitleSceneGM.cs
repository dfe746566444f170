/*
 * Fills the title screen from the saved data in SaveManger.instance: the current weapon's image,
 * coin and gem counts, derived stat lines, death and victory totals, enemy HP labels, treasure
 * images and crowns for cleared stages. Start then sets the time scale back to 1, tweens the two
 * face objects to their target transforms over 1.2 seconds and, when LogoSceneGM.firstLogin is
 * already false, presses the start button by code. ClickTouchToStart clears that flag.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.SceneManagement;

public class TitleSceneGM : MonoBehaviour
{
    [Header("[Lu Face Background Image]")]
    public GameObject LuFace, GolemFace;
    public Transform LuFacePosition, GolemFacePosition;

    [Header("[Stats Panel]")]
    public Text totalDeathText;
    public Text totalVictoryText;
    public Text strengthLVText, speedLVText, luckLVText, intelligenceLVText;
    public GameObject[] weaponImageList;
    public Image[] treasureImg;
    public GameObject[] crownImage;

    [Header("[Etc]")]
    public Text[] coinText, gemText, enemyHealthText;
    public Button touchToStartButton;
    public GameObject bottomButtons;

    private void Start()
    {
        UpdateText();
        UpdateTreasureImage();
        UpdateCrownImage();
        TextInitialize();

        // DOTween moves by scaled time by default, so a time scale left at zero would freeze the
        // face tweens below.
        Time.timeScale = 1f;

        //Lu’s face background image pos
        Transform luFaceTransform = LuFace.GetComponent<Transform>();
        luFaceTransform.DOMove(LuFacePosition.position, 1.2f);
        Transform golemFaceTransform = GolemFace.GetComponent<Transform>();
        golemFaceTransform.DOMove(GolemFacePosition.position, 1.2f);

        if (LogoSceneGM.firstLogin == false)
        {
            // Invoke runs every onClick listener as if the player had tapped the button.
            touchToStartButton.onClick.Invoke();
        }
    }

    public void UpdateText() //update the amounts of coin and gem
    {
        //weapon image activate
        for (int i = 0; i < weaponImageList.Length; i++)
        {
            weaponImageList[i].SetActive(false);
        }
        // All weapon images are hidden first so only the current weapon's stays visible; the saved
        // index must lie inside the array.
        weaponImageList[SaveManger.instance.CurrentWeaponIndex].SetActive(true);

        //stats text
        for (int i = 0; i < coinText.Length; i++)
        {
            // gemText is indexed with coinText's length, so it needs at least as many entries as
            // coinText.
            coinText[i].text = "" + SaveManger.instance.Coin;
            gemText[i].text = "" + SaveManger.instance.Gem;
        }

        int weaponIndex = SaveManger.instance.CurrentWeaponIndex;

        // For example, StrengthLV 3 with weapon strength 4 shows 3*2+4 = 10; SpeedLV 5 shows 0.4;
        // LuckLV 2 with weapon luck 3 shows 13%.
        strengthLVText.text = "Strength  :  " + (SaveManger.instance.StrengthLV * 2 + SaveManger.instance.WeaponStrength[weaponIndex]);
        speedLVText.text = "Speed  :  " + SaveManger.instance.SpeedLV * 0.08f;
        intelligenceLVText.text = "Intelligence  :  " + (SaveManger.instance.IntelligenceLV +SaveManger.instance.WeaponIntelligence[weaponIndex]);
        luckLVText.text = "Luck  :  " + (SaveManger.instance.LuckLV * 5 + SaveManger.instance.WeaponLuck[weaponIndex]) + "%";

        totalDeathText.text = "Death : " + SaveManger.instance.TotalDeath;
        totalVictoryText.text = "Victory : " + SaveManger.instance.TotalVictories;
    }
    public void TextInitialize()
    {
        for (int i=0; i<enemyHealthText.Length; i++)
        {
            enemyHealthText[i].text = "HP: " + SaveManger.instance.EnemyHealth[i];
        }
    }

    void UpdateTreasureImage()
    {
        for (int i=0; i<treasureImg.Length; i++)
        {
            if(SaveManger.instance.IfStagedCleared[i])
            {
                //null error process
                if (treasureImg[i]==null)
                {
                    // Skips only the missing image; the images after it still light up.
                    continue;
                }
                treasureImg[i].color = new Color(255f, 255f, 255f, 255f);
            }

        }

    }

    void UpdateCrownImage()
    {

        // All crowns hinge on stage index 3 alone; if it isn't cleared they keep their state from
        // the scene.
        if (SaveManger.instance.IfStagedCleared[3])
        {
            for(int i=0; i<crownImage.Length; i++)
            {
                crownImage[i].SetActive(true);
            }
        }

    }

    public void ClickTouchToStart()
    {
        LogoSceneGM.firstLogin = false;
    }



}
