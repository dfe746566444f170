using UnityEngine;
using static Parts;
using UnityEngine.Events;
using UnityEngine.UI;

// TitleScene: stats, store, upgrades, quests, stage select, settings.
// Managers: TitleSceneGM, SaveManger (tag "SaveManager"), StoreManager, QuestManager,
// StageSelectingManager, AudioManager, LocalizationManager, GooglePlayManager, EndApp,
// UITweenManager, SceneTransition.
//
// Buttons (GameObject name -> handler). Those inside a closed panel can be tapped once it is open.
// On the title screen:
//   "Touch To Start"      TitleSceneGM.ClickTouchToStart, hides itself, bottom buttons to bottom center, logo to top center
//                         (pressed by TitleSceneGM itself when LogoSceneGM.firstLogin is false)
//   "Stage 1".."Stage 4"  SceneTransition.FadeOut + SelectStage(n) (disabled while locked)
//   "Store"               UITweenManager.DropDown(Store Panel)
//   "Quests"              UITweenManager.DropDown(Quest Panel) + QuestManager.ClickQuestPanel
//   "Music"               AudioManager.MusicOnOff
//   "Language"            LocalizationManager.ChangeLanguage
//   "Leaderboard"         GooglePlayManager.OnclickLeaderBoard
//   "Back To Logo"        SceneTransition.LogoScene
// In "Store Panel":
//   "Buy No1".."Buy No7", "Equip No1".."Equip No7"   StoreManager.PurchaseWeapon(n-1)
//   "Upgrade Strength", "Upgrade Speed", "Upgrade Intelligence"   StoreManager.UpgradeStrength/Speed/Intelligence
//   "Test Coins"          StoreManager.TestIncreaseCoin + TitleSceneGM.UpdateText + UIPunchScale(itself)
//   "Close Store"         UITweenManager.PushUp(Store Panel)
// In "Quest Panel":
//   "Collect Hit Quest", "Collect Time Quest", "Collect Strength Quest", "Collect Stage Quest"   QuestManager.CollectReward(0..3)
//   "Close Quests"        UITweenManager.PushUp(Quest Panel)
// In "Quit Panel":
//   "Quit"                EndApp.QuitApp
//   "Cancel Quit"         hides the panel, Time.timeScale = 1
public static class TitleScene
{
    static readonly Color Dark = new Color(0.2f, 0.2f, 0.2f, 1f);
    static readonly Color Grey = new Color(0.6f, 0.6f, 0.6f, 1f);
    static readonly Color Highlight = new Color(1f, 0.85f, 0.2f, 1f);

    public static void Build()
    {
        Transform canvas = Ui("Canvas", null).transform;

        // Managers. StageSelectingManager comes first so that its Start (NextStage 0 -> 1 on a fresh
        // save) runs before SaveManger's first save and QuestManager's Start.
        var stages = new GameObject("StageSelectingManager").AddComponent<StageSelectingManager>();
        var saveObject = new GameObject("SaveManager");
        saveObject.tag = "SaveManager";
        SaveManger save = saveObject.AddComponent<SaveManger>();
        AudioManager audio = Audio();
        var localization = new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        localization.font = new Font[0];
        var googlePlay = new GameObject("GooglePlayManager").AddComponent<GooglePlayManager>();

        var tween = new GameObject("UITweenManager").AddComponent<UITweenManager>();
        tween.top = Ui("Top", canvas, 0, 1500).transform;
        tween.center = Ui("Center", canvas, 0, 0).transform;
        tween.topCenter = Ui("Top Center", canvas, 0, 400).transform;
        tween.bottomCenter = Ui("Bottom Center", canvas, 0, -400).transform;

        var transition = new GameObject("SceneTransition").AddComponent<SceneTransition>();
        transition.waitingTime = 1f;

        // Title screen: faces, logo, coins and gems, stats
        var gm = new GameObject("TitleSceneGM").AddComponent<TitleSceneGM>();
        gm.LuFace = I("Lu Face", canvas, -900, 0).gameObject;
        gm.LuFacePosition = Ui("Lu Face Position", canvas, -250, 0).transform;
        gm.GolemFace = I("Golem Face", canvas, 900, 0).gameObject;
        gm.GolemFacePosition = Ui("Golem Face Position", canvas, 250, 0).transform;
        var logo = I("Title Logo", canvas, 0, 800).gameObject;
        gm.coinText = new[] { T("Coin", canvas) };
        gm.gemText = new[] { T("Gem", canvas) };

        Transform stats = Ui("Stats Panel", canvas).transform;
        gm.strengthLVText = T("Strength Stat", stats);
        gm.speedLVText = T("Speed Stat", stats);
        gm.intelligenceLVText = T("Intelligence Stat", stats);
        gm.luckLVText = T("Luck Stat", stats);
        gm.totalDeathText = T("Total Death", stats);
        gm.totalVictoryText = T("Total Victory", stats);
        gm.weaponImageList = new GameObject[7];
        for (int i = 0; i < 7; i++) gm.weaponImageList[i] = I("Weapon Image No" + (i + 1), stats).gameObject;
        gm.treasureImg = new Image[4];
        for (int i = 0; i < 4; i++) gm.treasureImg[i] = I("Treasure " + (i + 1), stats, color: Dark);
        gm.crownImage = new[] { I("Crown", gm.LuFace.transform, active: false).gameObject,
                                I("Stats Crown", stats, active: false).gameObject };

        // Bottom buttons wait below the screen until touch-to-start brings them up
        GameObject bottom = Ui("Bottom Buttons", canvas, 0, -1400);
        gm.bottomButtons = bottom;
        Button touch = null;
        touch = B("Touch To Start", canvas, gm.ClickTouchToStart, () => touch.gameObject.SetActive(false),
                  () => tween.MoveBottomCenterUI(bottom), () => tween.MoveTopCenterUI(logo));
        T("Touch To Start Text", touch.transform, "Touch To Start");
        gm.touchToStartButton = touch;

        // Stage select, on the title screen
        stages.colorArray = new[] { Dark, Color.white };
        stages.stageBtn = new Button[4];
        stages.stageText = new Text[4];
        stages.stageBtnImg = new Image[4];
        stages.clearTxtObj = new GameObject[4];
        stages.perfectClearTxt = new GameObject[4];
        stages.threeStars = new GameObject[4];
        gm.enemyHealthText = new Text[4];
        Transform stagePanel = Ui("Stage Panel", canvas).transform;
        for (int i = 0; i < 4; i++)
        {
            int stage = i + 1;
            string name = "Stage " + stage;
            Button button = B(name, stagePanel, transition.FadeOut, () => transition.SelectStage(stage));
            stages.stageBtn[i] = button;
            stages.stageBtnImg[i] = button.GetComponent<Image>();
            stages.stageText[i] = T(name + " Text", button.transform);
            gm.enemyHealthText[i] = T(name + " Enemy HP", button.transform);
            stages.clearTxtObj[i] = T(name + " Clear", button.transform, "Clear", active: false).gameObject;
            stages.perfectClearTxt[i] = T(name + " Perfect", button.transform, "Perfect Clear", active: false).gameObject;
            GameObject stars = Ui(name + " Stars", button.transform, active: false);
            for (int s = 1; s <= 3; s++) I(name + " Star " + s, stars.transform);
            stages.threeStars[i] = stars;
        }

        // Store panel: weapons and stat upgrades
        var store = new GameObject("StoreManager").AddComponent<StoreManager>();
        store.savedData = save;
        store.titleSceneGameManager = gm;
        store.audioManager = audio;
        store.colorArray = new[] { Grey, Highlight };
        GameObject storePanel = Ui("Store Panel", canvas, 0, 1500, false);
        store.coinTxt = T("Store Coin", storePanel.transform);
        store.gemTxt = T("Store Gem", storePanel.transform);
        store.buyBtn = new GameObject[7];
        store.equipBtn = new GameObject[7];
        store.btnImage = new Image[7];
        store.equipText = new Text[7];
        store.weaponCostTxt = new Text[7];
        store.weaponStrengthTxt = new Text[7];
        for (int i = 0; i < 7; i++)
        {
            int index = i;
            string no = "No" + (i + 1);
            Image slot = I(no + " Slot", storePanel.transform);
            store.btnImage[i] = slot;
            Image picture = I(no + " Image", slot.transform);
            store.weaponStrengthTxt[i] = T(no + " Stats", slot.transform);
            Button buy = B("Buy " + no, slot.transform, () => store.PurchaseWeapon(index));
            store.buyBtn[i] = buy.gameObject;
            store.weaponCostTxt[i] = T(no + " Cost", buy.transform);
            Button equip = B("Equip " + no, slot.transform, () => store.PurchaseWeapon(index));
            store.equipBtn[i] = equip.gameObject;
            store.equipText[i] = T(no + " Equip Text", equip.transform);
            if (i == 6)
            {
                picture.color = Color.black;
                store.no7Image = picture.gameObject;
                store.no7InfoText = T("No7 Info", slot.transform, "Perfect-clear all four stages to unlock").gameObject;
                store.no7QuestionMark = I("No7 Question Mark", slot.transform).gameObject;
            }
        }
        store.strengthTxt = T("Strength Level", storePanel.transform);
        store.strengthCostTxt = T("Strength Cost", storePanel.transform);
        B("Upgrade Strength", storePanel.transform, store.UpgradeStrength);
        store.speedTxt = T("Speed Level", storePanel.transform);
        store.speedCostTxt = T("Speed Cost", storePanel.transform);
        B("Upgrade Speed", storePanel.transform, store.UpgradeSpeed);
        store.intellgenceTxt = T("Intelligence Level", storePanel.transform);
        store.intellgenceCostTxt = T("Intelligence Cost", storePanel.transform);
        B("Upgrade Intelligence", storePanel.transform, store.UpgradeIntelligence);
        Button testCoins = null;
        testCoins = B("Test Coins", storePanel.transform, store.TestIncreaseCoin, gm.UpdateText,
                      () => tween.UIPunchScale(testCoins.gameObject));
        B("Close Store", storePanel.transform, () => tween.PushUp(storePanel));
        GameObject storeMessage = Ui("Store Message", canvas, active: false);
        T("Store Message Text", storeMessage.transform);
        store.resultTxtGameObj = storeMessage;

        // Quest panel: hits, play time, strength, stages (QuestManager's fixed order)
        var quests = new GameObject("QuestManager").AddComponent<QuestManager>();
        quests.audioManager = audio;
        GameObject questPanel = Ui("Quest Panel", canvas, 0, 1500, false);
        quests.coinTxt = T("Quest Coin", questPanel.transform);
        quests.gemTxt = T("Quest Gem", questPanel.transform);
        quests.listOfQuest = new System.Collections.Generic.List<QuestManager.QuestContents>();
        string[] questNames = { "Hit", "Time", "Strength", "Stage" };
        for (int i = 0; i < 4; i++)
        {
            int index = i;
            string name = questNames[i] + " Quest";
            Transform row = Ui(name, questPanel.transform).transform;
            quests.listOfQuest.Add(new QuestManager.QuestContents
            {
                questName = name,
                amountTxt = T(name + " Amount", row),
                rewardAmountTxt = T(name + " Reward", row),
                slider = Ui(name + " Slider", row).AddComponent<Slider>(),
                collectBtn = B("Collect " + name, row, () => quests.CollectReward(index)),
            });
        }
        B("Close Quests", questPanel.transform, () => tween.PushUp(questPanel));
        GameObject questMessage = Ui("Quest Message", canvas, active: false);
        quests.rewardGameObject = questMessage;
        quests.rewardTxt = T("Quest Message Text", questMessage.transform);

        // Quit dialog
        var endApp = new GameObject("EndApp").AddComponent<EndApp>();
        GameObject quitPanel = Ui("Quit Panel", canvas, active: false);
        T("Quit Question", quitPanel.transform, "Quit the game?");
        B("Quit", quitPanel.transform, endApp.QuitApp);
        B("Cancel Quit", quitPanel.transform, () => { quitPanel.SetActive(false); Time.timeScale = 1f; });
        endApp.EndAppPanel = quitPanel;

        // Bottom buttons
        B("Store", bottom.transform, () => tween.DropDown(storePanel));
        B("Quests", bottom.transform, () => tween.DropDown(questPanel), quests.ClickQuestPanel);
        Button music = B("Music", bottom.transform, audio.MusicOnOff);
        audio.musicOffIcon = I("Music Off Icon", music.transform).gameObject;
        B("Language", bottom.transform, localization.ChangeLanguage);
        B("Leaderboard", bottom.transform, googlePlay.OnclickLeaderBoard);
        B("Back To Logo", bottom.transform, transition.LogoScene);

        // Fades cover everything
        transition.fadeIn = I("Fade In", canvas).gameObject;
        transition.fadeOut = I("Fade Out", canvas).gameObject;
    }
}
