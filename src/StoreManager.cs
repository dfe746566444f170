/*
 * Runs the store screen: weapons are bought or equipped with gems, and strength, speed and
 * intelligence are raised with coins. Each action reloads the shared save to start from the file's
 * values, changes it, then saves and reloads. It then redraws the store and title texts and shows
 * a result message for two seconds. It reads through both the savedData field and
 * SaveManger.instance, which must point at the same object for reads and writes to agree.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class StoreManager : MonoBehaviour
{
    //Managers
    [Header("[Managers]")]
    public SaveManger savedData;
    public TitleSceneGM titleSceneGameManager;
    public AudioManager audioManager;


    //Button & Color
    [Header("[Buy Equip Buttons]")]
    public GameObject[] buyBtn;
    public GameObject[] equipBtn;
    public Image[] btnImage;
    public Color[] colorArray;
    public Text[] equipText;

    //Text
    [Header("[Text]")]
    public Text[] weaponCostTxt;
    public Text[] weaponStrengthTxt;
    public Text strengthTxt;
    public Text speedTxt;
    public Text intellgenceTxt;
    public Text strengthCostTxt;
    public Text speedCostTxt;
    public Text intellgenceCostTxt;
    public GameObject resultTxtGameObj;

    public Text coinTxt;
    public Text gemTxt;

    //etc
    [Header("[Etc]")]
    public GameObject no7InfoText;
    public GameObject no7Image;
    public GameObject no7QuestionMark;


    void Start(){
        UploadPurchaseList();
        UpdateText();
    }

    public void PurchaseWeapon(int index){
        
       //If I already have the weapon
        savedData.Load();
        // Load first throws away unsaved property changes; a weapon that is already owned is
        // simply equipped and saved.
        if(savedData.ReturnWeaponPurchase(index) == true){
            resultTxtGameObj.SetActive(true);
            ResultTxt("Weapon Equiped");
            savedData.ChangeWeaponIndex(index);
            savedData.WeaponPurchase(index);
            audioManager.SuccessBtnClickSound();
            savedData.Save();
            savedData.Load();
        }
        else{   //Locked Weapon
            // The seventh weapon, index 6, cannot be bought with gems; while it is not owned, the
            // store only reports it as locked.
            if(savedData.ReturnWeaponPurchase(index) == false && index == 6){
                resultTxtGameObj.SetActive(true);
                ResultTxt("Locked");
                audioManager.FailBtnClickSound();
                return;
            }
            else if(savedData.Gem >= savedData.WeaponCost[index]){
                resultTxtGameObj.SetActive(true);
                ResultTxt("Successfully Purchased");
                savedData.ChangeWeaponIndex(index);
                savedData.WeaponPurchase(index);
                int coinToCutOff = savedData.WeaponCost[index];
                savedData.Gem -= coinToCutOff;
                savedData.Save();
                // Reloads after saving so the properties match what was just written.
                savedData.Load();
                this.titleSceneGameManager.UpdateText();
                audioManager.SuccessBtnClickSound();
            }
            else{
                resultTxtGameObj.SetActive(true);
                ResultTxt("Not Enough Money");
                audioManager.FailBtnClickSound();
            }       
        }

        UploadPurchaseList();
        UpdateText();
        titleSceneGameManager.UpdateText();
    }

    //Turn off all buttions first to set default
    //Check purchased weapon -> buttons to equip
    //Check the index and to change the color
    public void UploadPurchaseList(){
        // The slot count comes from the weapon list size, so every UI array used here needs at
        // least that many entries.
        int cnt = SaveManger.instance.NumberOfWeapon;
        for (int i = 0; i < cnt; i++)
        {
            equipBtn[i].SetActive(false);
            buyBtn[i].SetActive(false);
            equipText[i].text = "EQUIP";
        }
        // Owned weapons show the equip button and the others show the buy button; every background
        // is reset to the plain colour before the equipped one is highlighted.
        for (int i = 0; i < cnt; i++)
        {
            if(savedData.ReturnWeaponPurchase(i) == true){    //PURCHASED
                equipBtn[i].SetActive(true);
                buyBtn[i].SetActive(false);
            }
            else{  //if not purchased
                equipBtn[i].SetActive(false);
                buyBtn[i].SetActive(true);
            }
            btnImage[i].color = colorArray[0];
        }

        btnImage[savedData.CurrentWeaponIndex].color = colorArray[1];
        equipText[savedData.CurrentWeaponIndex].text = "EQUIPED";
        CheckWeaponNo7();
    }


    #region Strength Upgrade
    public void UpgradeStrength(){

        // The cap is checked against the in-memory level, before the reload below.
        if(SaveManger.instance.StrengthLV >= 50){
            resultTxtGameObj.SetActive(true);
            ResultTxt("MAX Strength");
            return;
        }

        SaveManger.instance.Load();
		// The cost grows by 100 per level: at level 4, the next level costs 500 coins, and
		// UpdateText shows the same formula.
		int coinToCutOff = (SaveManger.instance.StrengthLV+1)*100;
	
		if(SaveManger.instance.Coin >= coinToCutOff){
			SaveManger.instance.Coin -= coinToCutOff;
			SaveManger.instance.StrengthLV++;
            SaveManger.instance.Save();
            SaveManger.instance.Load();
            this.UpdateText();
            resultTxtGameObj.SetActive(true);
            ResultTxt("Successfully Purchased");
            this.audioManager.SuccessBtnClickSound();
		}
		else{
			resultTxtGameObj.SetActive(true);
            ResultTxt("Not enough money");
            this.audioManager.FailBtnClickSound();
        }
        titleSceneGameManager.UpdateText();
    }
    #endregion
    #region Speed Upgrade
    public void UpgradeSpeed(){

        if(SaveManger.instance.SpeedLV >= 25){
            resultTxtGameObj.SetActive(true);
            ResultTxt("MAX Speed");
            return;
        }

        SaveManger.instance.Load();
		// At level 0, the first speed level costs 200 coins; the cap is 25.
		int coinToCutOff = (SaveManger.instance.SpeedLV+1)*200;
	
		if(SaveManger.instance.Coin >= coinToCutOff){
			SaveManger.instance.Coin -= coinToCutOff;
			SaveManger.instance.SpeedLV++;
            SaveManger.instance.Save();
            SaveManger.instance.Load();
            resultTxtGameObj.SetActive(true);
            ResultTxt("Successfully Purchased");
            this.audioManager.SuccessBtnClickSound();
            this.UpdateText();
		}
		else{
			resultTxtGameObj.SetActive(true);
            ResultTxt("Not enough money");
            this.audioManager.FailBtnClickSound();
        }
        titleSceneGameManager.UpdateText();
    }
    #endregion
    #region Intelligence Upgrade
    public void UpgradeIntelligence(){

        if(SaveManger.instance.IntelligenceLV >= 30){
            resultTxtGameObj.SetActive(true);
            ResultTxt("MAX Intelligence");
            return;
        }

        SaveManger.instance.Load();
		// Going from level 10 to 11 costs 1650 coins; the cap is 30.
		int coinToCutOff = (SaveManger.instance.IntelligenceLV+1)*150;
	
		if(SaveManger.instance.Coin >= coinToCutOff){
			SaveManger.instance.Coin -= coinToCutOff;
			SaveManger.instance.IntelligenceLV++;
            SaveManger.instance.Save();
            SaveManger.instance.Load();
            this.UpdateText();
            resultTxtGameObj.SetActive(true);
            ResultTxt("Successfully Purchased");
            this.audioManager.SuccessBtnClickSound();
		}
		else{
			resultTxtGameObj.SetActive(true);
            ResultTxt("Not enough money");
            this.audioManager.FailBtnClickSound();
        }
        titleSceneGameManager.UpdateText();
    }
    #endregion
    public void UpdateText(){
        for (int i = 0; i < weaponCostTxt.Length; i++)
        {
            if(weaponCostTxt[i].text != null){
                weaponCostTxt[i].text = "" + savedData.WeaponCost[i];
            }
        }

        for (int i = 0; i < weaponStrengthTxt.Length; i++)
        {
            if(weaponStrengthTxt[i].text!=null){
                weaponStrengthTxt[i].text = "Strength: " + SaveManger.instance.WeaponStrength[i] +
                                             "\nIntelligence: " + SaveManger.instance.WeaponIntelligence[i] +
                                             "\nLuck: " + SaveManger.instance.WeaponLuck[i] + "%" +
                                             "\nWeight: " + SaveManger.instance.WeaponWeight[i] + "KG"  ;
            }
        }
        

        // The shown stats scale with level: strength shows twice the level, and speed shows 0.08
        // per level, so level 10 shows 0.8.
        strengthTxt.text = "LV: " + SaveManger.instance.StrengthLV + "\nStrengh: " + SaveManger.instance.StrengthLV*2;
        speedTxt.text =  "LV: " + SaveManger.instance.SpeedLV + "\nSpeed: " + SaveManger.instance.SpeedLV*0.08f;
        intellgenceTxt.text = "LV: " + SaveManger.instance.IntelligenceLV + "\nIntelligence: " + SaveManger.instance.IntelligenceLV;

        // These caps of 50, 25 and 30 must match the ones in the upgrade methods, or the label and
        // the button disagree.
        if(SaveManger.instance.StrengthLV < 50)
            strengthCostTxt.text = "" + (SaveManger.instance.StrengthLV+1)*100;
        else{
            strengthCostTxt.text = "MAX";
        }
        if(SaveManger.instance.SpeedLV < 25)
            speedCostTxt.text =  "" + (SaveManger.instance.SpeedLV+1)*200;
        else{
            speedCostTxt.text = "MAX";
        }
        if(SaveManger.instance.IntelligenceLV < 30)
            intellgenceCostTxt.text = "" + (SaveManger.instance.IntelligenceLV+1)*150;
        else{
            intellgenceCostTxt.text = "MAX";
        }

        coinTxt.text = ""+ SaveManger.instance.Coin;
        gemTxt.text = "" + SaveManger.instance.Gem;
    }

    public void ResultTxt(string result){
        // Cancels the pending hide from an earlier message so the new one gets its full two
        // seconds.
        StopAllCoroutines();
        // Callers activate resultTxtGameObj first, since GetComponentInChildren skips inactive
        // objects by default.
        Text resultText = resultTxtGameObj.GetComponentInChildren<Text>();
        resultText.text = result;
        StartCoroutine(ResultTxtCoroutine());
    }

    IEnumerator ResultTxtCoroutine(){
        yield return new WaitForSeconds(2f);
        resultTxtGameObj.SetActive(false);
    }

    void CheckWeaponNo7(){
        // Once the first four stages are all perfect-cleared, the seventh weapon's picture is
        // revealed; the purchase rule in PurchaseWeapon is unchanged.
        if(SaveManger.instance.IfPerfectCleared[0] == true && SaveManger.instance.IfPerfectCleared[1] == true &&
            SaveManger.instance.IfPerfectCleared[2] == true && SaveManger.instance.IfPerfectCleared[3] == true){
            no7InfoText.SetActive(false);
            no7Image.GetComponent<Image>().color = new Color(255f,255f,255f);
            no7QuestionMark.SetActive(false);
        }
    }

    public void TestIncreaseCoin(){
        // Adds 1000 coins and 100 gems and saves at once; the title screen text is not redrawn
        // here.
        savedData.Coin += 1000;
        savedData.Gem += 100;
        savedData.Save();
        this.UpdateText();
    }

}
