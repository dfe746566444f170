/*
 * Drives a panel of four quests whose levels and progress live in the shared SaveManger singleton.
 * UpdateValues recomputes each quest's progress, target and gem reward, and UpdateUIelements then
 * writes those figures to texts and sliders. The two always run as a pair: on Start, on
 * ClickQuestPanel and after a successful collection. CollectReward raises the saved level of a
 * finished quest, credits gems and saves, then shows a result popup that a coroutine hides two
 * seconds later.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;


public class QuestManager : MonoBehaviour
{
    [System.Serializable]
    public class QuestContents
    {
        public string questName;
        public Slider slider;
        public Button collectBtn;
        public int questLv;
        public int currentAmount;
        public int targetAmount;
        public int rewardAmount;
        public Text amountTxt;
        public Text rewardAmountTxt;
    }
    public List<QuestContents> listOfQuest;
    public Text gemTxt;
    public Text coinTxt;
    public GameObject rewardGameObject;
    public Text rewardTxt;

    public AudioManager audioManager;
    private void Start()
    {
        UpdateValues();
        UpdateUIelements();

    }
    /// <summary>
    /// Slots are fixed by index (0 hits, 1 play time, 2 strength, 3 stage clears), so listOfQuest
    /// needs at least four entries in that order.
    /// </summary>
    void UpdateValues()
    {
        listOfQuest[0].questLv = SaveManger.instance.TotalHitQuestLv;
        listOfQuest[1].questLv = SaveManger.instance.TotalPlayTimeQuestLv;
        listOfQuest[2].questLv = SaveManger.instance.TotalStrengthQuestLv;
        listOfQuest[3].questLv = SaveManger.instance.StageClearQuestLv;


        listOfQuest[0].currentAmount = SaveManger.instance.TotalHits - listOfQuest[0].questLv * 50;
        listOfQuest[1].currentAmount = SaveManger.instance.TotalTime;
        int weaponIndex = SaveManger.instance.CurrentWeaponIndex;
        // Strength progress is two points per strength level plus the equipped weapon's strength,
        // e.g. level 5 with weapon strength 8 gives 18.
        listOfQuest[2].currentAmount = SaveManger.instance.StrengthLV * 2 + 
            SaveManger.instance.WeaponStrength[weaponIndex];
        listOfQuest[3].currentAmount = SaveManger.instance.NextStage - 1;

        // Targets grow linearly with the saved level: at level 2, hits need 150, play time 2700,
        // strength 60 and stages 3.
        listOfQuest[0].targetAmount = (listOfQuest[0].questLv + 1) * 50;
        listOfQuest[1].targetAmount = (listOfQuest[1].questLv + 1) * 900;
        listOfQuest[2].targetAmount = (listOfQuest[2].questLv + 1) * 20;
        listOfQuest[3].targetAmount = listOfQuest[3].questLv+1;

        listOfQuest[0].rewardAmount = 5;
        listOfQuest[1].rewardAmount = 5;
        listOfQuest[2].rewardAmount = 10;
        listOfQuest[3].rewardAmount = 15;

        

    }
    /// <summary>
    /// Pays out only when progress has reached the target. The level bump, gem credit and Save come
    /// before the refresh, so the new target reflects the raised level.
    /// </summary>
    public void CollectReward(int index)
    {
        if (listOfQuest[index].currentAmount>= listOfQuest[index].targetAmount)
        {
            switch (index)
            {
                case 0:
                    SaveManger.instance.TotalHitQuestLv++;
                    break;
                case 1:
                    SaveManger.instance.TotalPlayTimeQuestLv++;
                    break;
                case 2:
                    SaveManger.instance.TotalStrengthQuestLv++;
                    break;
                case 3:
                    SaveManger.instance.StageClearQuestLv++;
                    break;
                default:
                    break;
            }
            SaveManger.instance.Gem += listOfQuest[index].rewardAmount;
            SaveManger.instance.Save();

            UpdateValues();
            UpdateUIelements();

            rewardGameObject.SetActive(true);
            rewardTxt.text = "Reward Collected!";
            audioManager.SuccessBtnClickSound();
        }
        else
        {
            rewardGameObject.SetActive(true);
            rewardTxt.text = "Quest Not Finished!";
            audioManager.FailBtnClickSound();
        }
        // Runs on both branches, so either message hides after two seconds.
        StartCoroutine("ResultTxtCoroutine");
    }
    public void UpdateUIelements()
    {
        for (int i = 0; i < listOfQuest.Count; i++)
        {
            listOfQuest[i].amountTxt.text = string.Empty + listOfQuest[i].currentAmount + "/" + 
                listOfQuest[i].targetAmount;
            listOfQuest[i].rewardAmountTxt.text = string.Empty + listOfQuest[i].rewardAmount;

            // maxValue is set before value, because the slider clamps value to its current range
            // and would otherwise cut progress to the old maximum.
            listOfQuest[i].slider.maxValue = listOfQuest[i].targetAmount;
            listOfQuest[i].slider.value = listOfQuest[i].currentAmount;

        }

        gemTxt.text = string.Empty + SaveManger.instance.Gem;
        coinTxt.text = string.Empty + SaveManger.instance.Coin;
    }

    public void ClickQuestPanel()
    {
        UpdateValues();
        UpdateUIelements();
    }
    System.Collections.IEnumerator ResultTxtCoroutine()
    {
        yield return new WaitForSeconds(2f);
        rewardGameObject.SetActive(false);
    }
}
