/*
 * Builds the whole title scene in code: one UI tree rooted at Canvas, the manager components, and
 * the wiring between them. Each manager receives its UI through public fields, assigned right
 * after each element is created. Each manager is created before the UI it is given. Buttons get
 * their behaviour as UnityAction listeners, many of them lambdas that capture locals such as a
 * panel, the tween manager or a per-iteration index. Panels that start hidden are built inactive
 * at the Top anchor's height.
 */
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
    /// <summary>
    /// Dark is shared by the stage buttons' colour pair and the starting colour of the treasure
    /// images. Grey and Highlight form the store's colour pair.
    /// </summary>
    static readonly Color Dark = new Color(0.2f, 0.2f, 0.2f, 1f);
    static readonly Color Grey = new Color(0.6f, 0.6f, 0.6f, 1f);
    static readonly Color Highlight = new Color(1f, 0.85f, 0.2f, 1f);

    public static void Build()
    {
        // Ui adds only a RectTransform, so this root has no Canvas component of its own. Every UI
        // element below hangs from it.
        Transform canvas = Ui("Canvas", null).transform;

        // Managers. StageSelectingManager comes first so that its Start (NextStage 0 -> 1 on a fresh
        // save) runs before SaveManger's first save and QuestManager's Start.
        var stages = new GameObject("StageSelectingManager").AddComponent<StageSelectingManager>();
        var saveObject = new GameObject("SaveManager");
        saveObject.tag = "SaveManager";
        SaveManger save = saveObject.AddComponent<SaveManger>();
        AudioManager audio = Audio();
        var localization = new GameObject("LocalizationManager").AddComponent<LocalizationManager>();
        // An empty array rather than null: the manager gets no fonts, but a valid array.
        localization.font = new Font[0];
        var googlePlay = new GameObject("GooglePlayManager").AddComponent<GooglePlayManager>();

        var tween = new GameObject("UITweenManager").AddComponent<UITweenManager>();
        // These are the anchors for UITweenManager. Top shares y 1500 with the Store and Quest
        // panels, which start there. Top Center and Bottom Center sit 400 above and below the
        // centre.
        tween.top = Ui("Top", canvas, 0, 1500).transform;
        tween.center = Ui("Center", canvas, 0, 0).transform;
        tween.topCenter = Ui("Top Center", canvas, 0, 400).transform;
        tween.bottomCenter = Ui("Bottom Center", canvas, 0, -400).transform;

        var transition = new GameObject("SceneTransition").AddComponent<SceneTransition>();
        transition.waitingTime = 1f;

        // Title screen: faces, logo, coins and gems, stats
        var gm = new GameObject("TitleSceneGM").AddComponent<TitleSceneGM>();
        // Each face starts off-screen at x ±900 and is paired with a target transform at x ±250
        // for TitleSceneGM.
        gm.LuFace = UiImage("Lu Face", canvas, -900, 0).gameObject;
        gm.LuFacePosition = Ui("Lu Face Position", canvas, -250, 0).transform;
        gm.GolemFace = UiImage("Golem Face", canvas, 900, 0).gameObject;
        gm.GolemFacePosition = Ui("Golem Face Position", canvas, 250, 0).transform;
        // The logo is not stored on TitleSceneGM. Only the touch-to-start listener below reaches
        // it, through the captured local.
        var logo = UiImage("Title Logo", canvas, 0, 800).gameObject;
        // Single-element arrays: TitleSceneGM gets one coin text and one gem text, while the store
        // and quest panels keep their own separate ones.
        gm.coinText = new[] { UiText("Coin", canvas) };
        gm.gemText = new[] { UiText("Gem", canvas) };

        Transform stats = Ui("Stats Panel", canvas).transform;
        gm.strengthLVText = UiText("Strength Stat", stats);
        gm.speedLVText = UiText("Speed Stat", stats);
        gm.intelligenceLVText = UiText("Intelligence Stat", stats);
        gm.luckLVText = UiText("Luck Stat", stats);
        gm.totalDeathText = UiText("Total Death", stats);
        gm.totalVictoryText = UiText("Total Victory", stats);
        gm.weaponImageList = new GameObject[7];
        // Index i holds weapon No i+1, the same numbering the store slots use below.
        for (int i = 0; i < 7; i++) gm.weaponImageList[i] = UiImage("Weapon Image No" + (i + 1), stats).gameObject;
        gm.treasureImg = new Image[4];
        for (int i = 0; i < 4; i++) gm.treasureImg[i] = UiImage("Treasure " + (i + 1), stats, color: Dark);
        // The first crown is a child of Lu Face, so it travels with the face. The second sits in
        // the stats panel. Both start hidden.
        gm.crownImage = new[] { UiImage("Crown", gm.LuFace.transform, active: false).gameObject,
                                UiImage("Stats Crown", stats, active: false).gameObject };

        // Bottom buttons wait below the screen until touch-to-start brings them up
        GameObject bottom = Ui("Bottom Buttons", canvas, 0, -1400);
        gm.bottomButtons = bottom;
        // Declared null first so the lambda can capture the variable and read it at click time,
        // after UiButton has assigned it.
        Button touch = null;
        // Four listeners, in order: the manager's handler, hiding the button itself, then the two
        // tweens for the bottom bar and the logo.
        touch = UiButton("Touch To Start", canvas, gm.ClickTouchToStart, () => touch.gameObject.SetActive(false),
                  () => tween.MoveBottomCenterUI(bottom), () => tween.MoveTopCenterUI(logo));
        UiText("Touch To Start Text", touch.transform, "Touch To Start");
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
            // A fresh copy is made on each iteration. The for variable i is one variable shared by
            // every lambda, so capturing it would make every button call SelectStage(5) once the
            // loop leaves i at 4.
            int stage = i + 1;
            string name = "Stage " + stage;
            // Stage numbers are 1-based while the arrays are 0-based. Stage 2 calls SelectStage(2)
            // and fills index 1.
            Button button = UiButton(name, stagePanel, transition.FadeOut, () => transition.SelectStage(stage));
            stages.stageBtn[i] = button;
            // This is the Image that UiButton put on the button object.
            stages.stageBtnImg[i] = button.GetComponent<Image>();
            stages.stageText[i] = UiText(name + " Text", button.transform);
            // The enemy HP text lives under the stage button but is stored on TitleSceneGM, not on
            // StageSelectingManager.
            gm.enemyHealthText[i] = UiText(name + " Enemy HP", button.transform);
            stages.clearTxtObj[i] = UiText(name + " Clear", button.transform, "Clear", active: false).gameObject;
            stages.perfectClearTxt[i] = UiText(name + " Perfect", button.transform, "Perfect Clear", active: false).gameObject;
            // The three star images share one hidden container, so showing threeStars shows all
            // three.
            GameObject stars = Ui(name + " Stars", button.transform, active: false);
            for (int s = 1; s <= 3; s++) UiImage(name + " Star " + s, stars.transform);
            stages.threeStars[i] = stars;
        }

        // Store panel: weapons and stat upgrades
        var store = new GameObject("StoreManager").AddComponent<StoreManager>();
        store.savedData = save;
        store.titleSceneGameManager = gm;
        store.audioManager = audio;
        store.colorArray = new[] { Grey, Highlight };
        // Starts inactive at y 1500, the Top anchor's height.
        GameObject storePanel = Ui("Store Panel", canvas, 0, 1500, false);
        store.coinTxt = UiText("Store Coin", storePanel.transform);
        store.gemTxt = UiText("Store Gem", storePanel.transform);
        store.buyBtn = new GameObject[7];
        store.equipBtn = new GameObject[7];
        store.btnImage = new Image[7];
        store.equipText = new Text[7];
        store.weaponCostTxt = new Text[7];
        store.weaponStrengthTxt = new Text[7];
        for (int i = 0; i < 7; i++)
        {
            // This is the same per-iteration copy as in the stage loop. Buy No3 and Equip No3 both
            // call PurchaseWeapon(2).
            int index = i;
            string no = "No" + (i + 1);
            Image slot = UiImage(no + " Slot", storePanel.transform);
            store.btnImage[i] = slot;
            Image picture = UiImage(no + " Image", slot.transform);
            store.weaponStrengthTxt[i] = UiText(no + " Stats", slot.transform);
            Button buy = UiButton("Buy " + no, slot.transform, () => store.PurchaseWeapon(index));
            store.buyBtn[i] = buy.gameObject;
            store.weaponCostTxt[i] = UiText(no + " Cost", buy.transform);
            Button equip = UiButton("Equip " + no, slot.transform, () => store.PurchaseWeapon(index));
            store.equipBtn[i] = equip.gameObject;
            store.equipText[i] = UiText(no + " Equip Text", equip.transform);
            // i == 6 is slot No7. Its picture is blackened, and it alone gets info text and a
            // question mark image.
            if (i == 6)
            {
                picture.color = Color.black;
                store.no7Image = picture.gameObject;
                store.no7InfoText = UiText("No7 Info", slot.transform, "Perfect-clear all four stages to unlock").gameObject;
                store.no7QuestionMark = UiImage("No7 Question Mark", slot.transform).gameObject;
            }
        }
        store.strengthTxt = UiText("Strength Level", storePanel.transform);
        store.strengthCostTxt = UiText("Strength Cost", storePanel.transform);
        UiButton("Upgrade Strength", storePanel.transform, store.UpgradeStrength);
        store.speedTxt = UiText("Speed Level", storePanel.transform);
        store.speedCostTxt = UiText("Speed Cost", storePanel.transform);
        UiButton("Upgrade Speed", storePanel.transform, store.UpgradeSpeed);
        store.intellgenceTxt = UiText("Intelligence Level", storePanel.transform);
        store.intellgenceCostTxt = UiText("Intelligence Cost", storePanel.transform);
        UiButton("Upgrade Intelligence", storePanel.transform, store.UpgradeIntelligence);
        // Null first for the same reason as the touch button: the punch-scale lambda needs the
        // button it belongs to.
        Button testCoins = null;
        // In listener order, UpdateText runs after TestIncreaseCoin on each click.
        testCoins = UiButton("Test Coins", storePanel.transform, store.TestIncreaseCoin, gm.UpdateText,
                      () => tween.UIPunchScale(testCoins.gameObject));
        UiButton("Close Store", storePanel.transform, () => tween.PushUp(storePanel));
        // The store message sits directly under the canvas, outside the store panel, and starts
        // hidden.
        GameObject storeMessage = Ui("Store Message", canvas, active: false);
        UiText("Store Message Text", storeMessage.transform);
        store.resultTxtGameObj = storeMessage;

        // Quest panel: hits, play time, strength, stages (QuestManager's fixed order)
        var quests = new GameObject("QuestManager").AddComponent<QuestManager>();
        quests.audioManager = audio;
        GameObject questPanel = Ui("Quest Panel", canvas, 0, 1500, false);
        quests.coinTxt = UiText("Quest Coin", questPanel.transform);
        quests.gemTxt = UiText("Quest Gem", questPanel.transform);
        // Rows are added in questNames order, so the list index and the CollectReward index agree:
        // Collect Time Quest calls CollectReward(1) and is listOfQuest[1].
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
                amountTxt = UiText(name + " Amount", row),
                rewardAmountTxt = UiText(name + " Reward", row),
                slider = Ui(name + " Slider", row).AddComponent<Slider>(),
                collectBtn = UiButton("Collect " + name, row, () => quests.CollectReward(index)),
            });
        }
        UiButton("Close Quests", questPanel.transform, () => tween.PushUp(questPanel));
        GameObject questMessage = Ui("Quest Message", canvas, active: false);
        quests.rewardGameObject = questMessage;
        quests.rewardTxt = UiText("Quest Message Text", questMessage.transform);

        // Quit dialog
        var endApp = new GameObject("EndApp").AddComponent<EndApp>();
        GameObject quitPanel = Ui("Quit Panel", canvas, active: false);
        UiText("Quit Question", quitPanel.transform, "Quit the game?");
        UiButton("Quit", quitPanel.transform, endApp.QuitApp);
        UiButton("Cancel Quit", quitPanel.transform, () => { quitPanel.SetActive(false); Time.timeScale = 1f; });
        // EndApp gets the panel once its buttons exist. The panel starts hidden, and nothing in
        // this method shows it.
        endApp.EndAppPanel = quitPanel;

        // Bottom buttons
        UiButton("Store", bottom.transform, () => tween.DropDown(storePanel));
        // Two listeners: the drop-down tween runs before QuestManager.ClickQuestPanel.
        UiButton("Quests", bottom.transform, () => tween.DropDown(questPanel), quests.ClickQuestPanel);
        Button music = UiButton("Music", bottom.transform, audio.MusicOnOff);
        // The off icon is a child of the Music button and is handed to AudioManager.
        audio.musicOffIcon = UiImage("Music Off Icon", music.transform).gameObject;
        UiButton("Language", bottom.transform, localization.ChangeLanguage);
        UiButton("Leaderboard", bottom.transform, googlePlay.OnclickLeaderBoard);
        UiButton("Back To Logo", bottom.transform, transition.LogoScene);

        // Fades cover everything
        transition.fadeIn = UiImage("Fade In", canvas).gameObject;
        transition.fadeOut = UiImage("Fade Out", canvas).gameObject;
    }
}
