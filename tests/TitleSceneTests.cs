/*
 * Drives the title scene through the test host and checks both what the player sees and what ends
 * up in the save. The checks cover starting stats, treasures and crowns, the weapon store,
 * upgrades, quests, stage select, music, language, leaderboard, quitting and UI tweens. Each test
 * may seed the save with WriteSave, then loads a scene with Host.Load, taps objects by name,
 * advances time with Engine.Run or Engine.Step, and asserts on text, component state and ReadSave.
 * Timed checks bracket each deadline with one run that ends just before it and one that ends just
 * after, so every delay is pinned to a narrow window.
 */
using System.Linq;
using CodeStage.AntiCheat.ObscuredTypes;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>The title scene, through TitleScene as example/ builds it.</summary>
public class TitleSceneTests : SceneTest
{
    // What TitleSceneGM.UpdateTreasureImage and StoreManager.CheckWeaponNo7 write (not Color.white).
    static readonly Color Lit = new Color(255f, 255f, 255f, 255f);

    /// <summary>
    /// These lookups run again on every read, so after a second Host.Load they return the managers
    /// of the newly loaded scene rather than the old one.
    /// </summary>
    static TitleSceneGM Gm => Get<TitleSceneGM>("TitleSceneGM");
    static StoreManager Store => Get<StoreManager>("StoreManager");
    static AudioManager Audio => Get<AudioManager>("AudioManager");
    /// <summary>
    /// Passing true includes inactive children, so the last message can still be read after
    /// resultTxtGameObj has been hidden.
    /// </summary>
    static string StoreMessage => Store.resultTxtGameObj.GetComponentInChildren<Text>(true).text;

    /// <summary>
    /// Reloading first means the store always opens on a scene built from the current save,
    /// including one just written by WriteSave.
    /// </summary>
    static void OpenStore()
    {
        Host.Load("TitleScene");
        Assert.True(Host.Tap("Store"));
    }

    /// <summary>
    /// Buttons are pressed in the given order. The first one that can't be tapped fails the test,
    /// and its name is the assertion message.
    /// </summary>
    static void Tap(params string[] buttons)
    {
        foreach (string b in buttons) Assert.True(Host.Tap(b), b);
    }

    // ---- title ----

    [Fact]
    public void FreshTitleShowsStartingStatsNoTreasureNoCrownAndTheFacesSlideIn()
    {
        Host.Load("TitleScene");
        Assert.Equal("0", TextOf("Coin"));
        Assert.Equal("0", TextOf("Gem"));
        Assert.Equal("Strength  :  10", TextOf("Strength Stat"));
        Assert.Equal("Speed  :  0", TextOf("Speed Stat"));
        Assert.Equal("Intelligence  :  5", TextOf("Intelligence Stat"));
        Assert.Equal("Luck  :  0%", TextOf("Luck Stat"));
        Assert.Equal("Death : 0", TextOf("Total Death"));
        Assert.Equal("Victory : 0", TextOf("Total Victory"));
        // Only the first of the seven weapon images is shown, matching the saved
        // currentWeaponIndex of 0.
        Assert.Equal(new[] { true, false, false, false, false, false, false }, Gm.weaponImageList.Select(w => w.activeSelf));
        // Enemy HP doubles per stage: 1500, 3000, 6000, 12000.
        Assert.Equal(new[] { "HP: 1500", "HP: 3000", "HP: 6000", "HP: 12000" },
                     Enumerable.Range(1, 4).Select(i => TextOf("Stage " + i + " Enemy HP")));
        Assert.All(Gm.treasureImg, t => Assert.NotEqual(Lit, t.color));
        Assert.All(Gm.crownImage, c => Assert.False(c.activeSelf));
        Assert.NotNull(GameObject.Find("Touch To Start"));

        // The faces are still moving at 1.1 s and have arrived by 1.2 s, which places the end of
        // the slide between those two times.
        Engine.Run(1.1f);
        Assert.NotEqual(Gm.LuFacePosition.position, Gm.LuFace.transform.position);
        Engine.Run(0.1f);
        Assert.Equal(Gm.LuFacePosition.position, Gm.LuFace.transform.position);
        Assert.Equal(Gm.GolemFacePosition.position, Gm.GolemFace.transform.position);
    }

    [Fact]
    public void ClearingTheFourStagesLightsTheTreasuresAndShowsTheCrowns()
    {
        // Only the first four enemies are marked cleared, and the tuple assignment sets deaths to
        // 3 and victories to 4 in one statement.
        WriteSave(d =>
        {
            d.enemyList.Take(4).ToList().ForEach(e => e.ifStagedCleared = true);
            (d.totalDeath, d.totalVictory) = (3, 4);
        });
        Host.Load("TitleScene");
        Assert.Equal(("Death : 3", "Victory : 4"), (TextOf("Total Death"), TextOf("Total Victory")));
        // The comparison uses Lit because the game writes colour components on a 0–255 scale,
        // which is not equal to Color.white.
        Assert.All(Gm.treasureImg, t => Assert.Equal(Lit, t.color));
        Assert.All(Gm.crownImage, c => Assert.True(c.activeSelf));
    }

    [Fact]
    public void AfterTouchToStartTheNextTitlePressesItItselfAndBringsUpButtonsAndLogo()
    {
        Host.Load("TitleScene");
        // Tapping the prompt clears the static LogoSceneGM.firstLogin. That flag outlives the
        // reload below, so the second title opens without the prompt.
        Tap("Touch To Start");
        Assert.False(LogoSceneGM.firstLogin);
        Host.Load("TitleScene");
        Assert.Null(GameObject.Find("Touch To Start"));
        Transform logo = GameObject.Find("Title Logo").transform, buttons = Gm.bottomButtons.transform;
        // The logo lands on (0,400,0) between 0.5 and 0.6 s. The bottom buttons land on (0,-400,0)
        // between 0.74 s (0.6 + 0.14) and 0.8 s (0.74 + 0.06).
        Engine.Run(0.5f);
        Assert.NotEqual(new Vector3(0, 400, 0), logo.position);
        Engine.Run(0.1f);
        Assert.Equal(new Vector3(0, 400, 0), logo.position);
        Engine.Run(0.14f);
        Assert.NotEqual(new Vector3(0, -400, 0), buttons.position);
        Engine.Run(0.06f);
        Assert.Equal(new Vector3(0, -400, 0), buttons.position);
    }

    // ---- weapon store ----

    [Fact]
    public void BuyingNo2AfterTestCoinsEquipsItAndSavesIt()
    {
        OpenStore();
        // Test Coins grants 100 gems, and Gem reads 0 after buying No2, so the purchase used all
        // 100.
        Tap("Test Coins", "Buy No2");
        Assert.Equal("Successfully Purchased", StoreMessage);
        Assert.Equal("0", TextOf("Gem"));
        Assert.Equal("EQUIPED", TextOf("No2 Equip Text"));
        Assert.Equal("EQUIP", TextOf("No1 Equip Text"));
        // The equipped slot takes colorArray[1], and its Buy button is replaced by an Equip
        // button.
        Assert.Equal(Store.colorArray[1], Get<Image>("No2 Slot").color);
        Assert.NotNull(GameObject.Find("Equip No2"));
        Assert.Null(GameObject.Find("Buy No2"));
        // Stats follow the equipped weapon: 25 strength with No2, back to 10 after re-equipping
        // No1.
        Assert.Equal("Strength  :  25", TextOf("Strength Stat"));
        // ReadSave reads the stored save, so these checks prove the purchase and the index were
        // persisted and not just displayed.
        Assert.True(ReadSave().weaponList[1].weaponPurchase);
        Assert.Equal(1, ReadSave().currentWeaponIndex);

        Tap("Equip No1");
        Assert.Equal("Weapon Equiped", StoreMessage);
        Assert.Equal("EQUIPED", TextOf("No1 Equip Text"));
        Assert.Equal(0, ReadSave().currentWeaponIndex);
        Assert.Equal("Strength  :  10", TextOf("Strength Stat"));
        Assert.Equal("0", TextOf("Store Gem")); // fails: PurchaseWeapon never refreshes the store's own texts
    }

    [Fact]
    public void BuyingWithoutGemsOrTheLockedNo7ChangesNothingAndTheMessageHidesTwoSecondsAfterTheLast()
    {
        OpenStore();
        // With no gems the purchase is refused and neither the purchase flag nor the equipped
        // index changes.
        Tap("Buy No2");
        Assert.Equal("Not Enough Money", StoreMessage);
        Assert.False(ReadSave().weaponList[1].weaponPurchase);
        Assert.Equal(0, ReadSave().currentWeaponIndex);
        // The second message appears at 1.5 s. It is still visible at 3.4 s (1.5 + 1.9) and gone
        // by 3.6 s, so the two-second hide timer restarts with each message rather than running
        // out at 2.0 s.
        Engine.Run(1.5f);
        Tap("Buy No7");
        Assert.Equal("Locked", StoreMessage);
        Assert.False(ReadSave().weaponList[6].weaponPurchase);
        Engine.Run(1.9f);
        Assert.True(Store.resultTxtGameObj.activeSelf);
        Engine.Run(0.2f);
        Assert.False(Store.resultTxtGameObj.activeSelf);
    }

    [Fact]
    public void PerfectClearingAllFourStagesRevealsNo7()
    {
        // Perfect clears of the first four stages are enough to reveal No7 when the scene loads,
        // with no purchase involved.
        WriteSave(d => d.enemyList.Take(4).ToList().ForEach(e => e.ifPerfectCleared = true));
        Host.Load("TitleScene");
        Assert.False(Store.no7InfoText.activeSelf);
        Assert.False(Store.no7QuestionMark.activeSelf);
        // The three-argument Color leaves alpha at 1; the other components use the same 0–255
        // scale as Lit.
        Assert.Equal(new Color(255f, 255f, 255f), Store.no7Image.GetComponent<Image>().color);
    }

    // ---- upgrades, test coins ----

    [Fact]
    public void UpgradesAfterTestCoinsRaiseEachStatAndSaveTheCoinsLeft()
    {
        OpenStore();
        // Starting from 1000 coins, one strength level raises the stat by 2 (10 to 12) and the
        // next level shows a cost of 200.
        Tap("Test Coins", "Upgrade Strength");
        Assert.Equal("LV: 1\nStrengh: 2", TextOf("Strength Level"));
        Assert.Equal("200", TextOf("Strength Cost"));
        Assert.Equal("Strength  :  12", TextOf("Strength Stat"));
        Tap("Upgrade Speed");
        Assert.Equal("LV: 1\nSpeed: 0.08", TextOf("Speed Level"));
        Tap("Upgrade Intelligence");
        Assert.Equal("LV: 1\nIntelligence: 1", TextOf("Intelligence Level"));
        Assert.Equal("300", TextOf("Intelligence Cost"));
        // After the three upgrades 550 coins remain, so they cost 450 in total. Both the store
        // label and the title label are refreshed.
        Assert.Equal("550", TextOf("Store Coin"));
        Assert.Equal("550", TextOf("Coin"));
        PlayerData saved = ReadSave();
        Assert.Equal((550, 1, 1, 1), (saved.coin, saved.strengthLV, saved.speedLV, saved.intelligenceLV));
    }

    [Fact]
    public void UpgradesWithoutCoinsOrAtTheirCapsChangeNothing()
    {
        OpenStore();
        // With zero coins every upgrade is refused. This message is "Not enough money", while the
        // weapon store says "Not Enough Money".
        foreach (string stat in new[] { "Strength", "Speed", "Intelligence" })
        {
            Tap("Upgrade " + stat);
            Assert.Equal("Not enough money", StoreMessage);
        }
        Assert.Equal((0, 0, 0), (ReadSave().strengthLV, ReadSave().speedLV, ReadSave().intelligenceLV));

        // The caps are strength 50, speed 25 and intelligence 30. OpenStore reloads the scene so
        // it reads this save.
        WriteSave(d => { d.coin = 100000; d.strengthLV = 50; d.speedLV = 25; d.intelligenceLV = 30; });
        OpenStore();
        foreach (string stat in new[] { "Strength", "Speed", "Intelligence" })
        {
            // At the cap the cost label reads MAX, and tapping reports MAX plus the stat name
            // while leaving the coins at 100000.
            Assert.Equal("MAX", TextOf(stat + " Cost"));
            Tap("Upgrade " + stat);
            Assert.Equal("MAX " + stat, StoreMessage);
        }
        Assert.Equal("100000", TextOf("Store Coin"));
        Assert.Equal(100000, ReadSave().coin);
        Assert.Equal((50, 25, 30), (ReadSave().strengthLV, ReadSave().speedLV, ReadSave().intelligenceLV));
    }

    [Fact]
    public void TestCoinsAddsAThousandCoinsAndAHundredGemsAndSavesThem()
    {
        OpenStore();
        Tap("Test Coins");
        Assert.Equal(("1000", "100"), (TextOf("Store Coin"), TextOf("Store Gem")));
        Assert.Equal(("1000", "100"), (TextOf("Coin"), TextOf("Gem")));
        Assert.Equal((1000, 100), (ReadSave().coin, ReadSave().gem));
    }

    // ---- quests ----

    [Fact]
    public void CollectingTheFinishedHitQuestPaysFiveGemsAndRaisesItsTarget()
    {
        // Sixty hits already meets the first target of 50.
        WriteSave(d => d.totalHits = 60);
        Host.Load("TitleScene");
        Tap("Quests");
        Assert.Equal("60/50", TextOf("Hit Quest Amount"));
        // Collecting pays 5 gems, raises totalHitQuestLv to 1 and saves both. The display then
        // shows progress against the new target of 100.
        Tap("Collect Hit Quest");
        Assert.Equal("Reward Collected!", TextOf("Quest Message Text"));
        Assert.Equal("5", TextOf("Quest Gem"));
        Assert.Equal((5, 1), (ReadSave().gem, ReadSave().totalHitQuestLv));
        Assert.Equal("10/100", TextOf("Hit Quest Amount"));
        // GameObject.Find only finds active objects, so the quest message is visible at 1.9 s and
        // deactivated by 2.1 s.
        Engine.Run(1.9f);
        Assert.NotNull(GameObject.Find("Quest Message"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Quest Message"));
    }

    [Fact]
    public void FreshQuestsShowProgressAndRewardsAndRefuseAnUnfinishedOne()
    {
        Host.Load("TitleScene");
        Tap("Quests");
        string[] quests = { "Hit", "Time", "Strength", "Stage" };
        // Fresh targets are 50 hits, 900 play time, 20 strength and 1 stage. Strength already
        // starts at 10 from the base stat, which the slider mirrors.
        Assert.Equal(new[] { "0/50", "0/900", "10/20", "0/1" }, quests.Select(q => TextOf(q + " Quest Amount")));
        Assert.Equal(new[] { "5", "5", "10", "15" }, quests.Select(q => TextOf(q + " Quest Reward")));
        Slider strength = Get<Slider>("Strength Quest Slider");
        Assert.Equal((20f, 10f), (strength.maxValue, strength.value));
        // Collecting an unfinished quest only shows a message: no gems are paid and its level
        // stays at 0.
        Tap("Collect Time Quest");
        Assert.Equal("Quest Not Finished!", TextOf("Quest Message Text"));
        Assert.Equal("0", TextOf("Quest Gem"));
        Assert.Equal((0, 0), (ReadSave().gem, ReadSave().totalPlayTimeQuestLv));
    }

    // ---- stage select ----

    [Fact]
    public void NextStage3UnlocksStages1To3AndTappingStage3OpensIt()
    {
        // nextStage 3 opens stages 1 to 3. Host.Tap returns false for the locked stage 4 button.
        WriteSave(d => d.nextStage = 3);
        Host.Load("TitleScene");
        Assert.Equal(new[] { "Enter", "Enter", "Enter", "Locked" }, Enumerable.Range(1, 4).Select(i => TextOf("Stage " + i + " Text")));
        Assert.False(Host.Tap("Stage 4"));
        Tap("Stage 3");
        // After 1.1 s the scene change has finished, and GameSceneGM has received the chosen stage
        // number.
        Engine.Run(1.1f);
        Assert.Equal("GameScene", SceneManager.GetActiveScene().name);
        Assert.Equal(3, Get<GameSceneGM>("GameSceneGM").currentStage);
    }

    [Fact]
    public void AFreshSaveLocksStages2To4AndClearedStagesShowTheirMarks()
    {
        // Stage 2 is marked cleared here, yet it stays locked because nextStage is left unchanged.
        // Locking follows nextStage, not the clear flags.
        WriteSave(d =>
        {
            d.enemyList[0].ifStagedCleared = d.enemyList[0].ifPerfectCleared = true;
            d.enemyList[1].ifStagedCleared = true;
        });
        Host.Load("TitleScene");
        var stages = Get<StageSelectingManager>("StageSelectingManager");
        Assert.Equal(new[] { "Enter", "Locked", "Locked", "Locked" }, stages.stageText.Select(t => t.text));
        Assert.Equal(new[] { true, false, false, false }, stages.stageBtn.Select(b => b.enabled));
        // A locked stage button uses colorArray[0].
        Assert.Equal(stages.colorArray[0], stages.stageBtnImg[1].color);
        // Clear marks follow ifStagedCleared, while stars and the perfect-clear text follow
        // ifPerfectCleared.
        Assert.Equal(new[] { true, true, false, false }, stages.clearTxtObj.Select(o => o.activeSelf));
        Assert.Equal(new[] { true, false, false, false }, stages.threeStars.Select(o => o.activeSelf));
        Assert.Equal(new[] { true, false, false, false }, stages.perfectClearTxt.Select(o => o.activeSelf));
    }

    [Fact]
    public void AfterTheLastStageIsClearedEveryStageStaysOpen()
    {
        // A nextStage beyond the fourth stage leaves all four stages open.
        WriteSave(d => d.nextStage = 5);
        Host.Load("TitleScene");
        Assert.All(Get<StageSelectingManager>("StageSelectingManager").stageText, t => Assert.Equal("Enter", t.text));
    }

    // ---- music ----

    [Fact]
    public void MusicButtonMutesAndTheNextSceneStartsMutedUntilItIsTurnedOnAgain()
    {
        Host.Load("TitleScene");
        // With music on, exactly one background source is enabled.
        Assert.True(Audio.musicOn);
        Assert.Single(Audio.backgroundMusic, s => s.enabled);
        Tap("Music");
        Assert.False(Audio.musicOn);
        Assert.True(Audio.musicOffIcon.activeSelf);
        // Muting pauses the global AudioListener and also disables the background sources.
        Assert.True(AudioListener.pause);
        Assert.DoesNotContain(Audio.backgroundMusic, s => s.enabled);
        // The default of true passed here means that reading false proves the off state was
        // actually written to ObscuredPrefs.
        Assert.False(ObscuredPrefs.GetBool("Music", true));

        // The reloaded scene reads the stored setting and starts muted, so the off icon and paused
        // listener come from the save, not from the tap.
        Host.Load("TitleScene");
        Assert.False(Audio.musicOn);
        Assert.True(Audio.musicOffIcon.activeSelf);
        Assert.True(AudioListener.pause);
        Assert.DoesNotContain(Audio.backgroundMusic, s => s.enabled);
        Tap("Music");
        Assert.True(Audio.musicOn);
        Assert.False(Audio.musicOffIcon.activeSelf);
        Assert.False(AudioListener.pause);
        Assert.Single(Audio.backgroundMusic, s => s.enabled);
        Assert.True(ObscuredPrefs.GetBool("Music"));
    }

    [Fact]
    public void SoundsPlayAfterTheirDelaysOnlyWhileMusicIsOn()
    {
        ObscuredPrefs.SetBool("Music", false);   // left off by an earlier run
        Host.Load("TitleScene");
        AudioManager audio = Audio;
        Assert.True(AudioListener.pause);
        Assert.True(audio.musicOffIcon.activeSelf);
        // While muted, neither call makes any source play, even after 0.5 s.
        audio.BasicAtkMusicOn();
        audio.SoundActivate("dashsound");
        Engine.Run(0.5f);
        Assert.DoesNotContain(audio.GetComponentsInChildren<AudioSource>(), s => s.isPlaying);

        // Once unmuted, the dash sound starts between 0.1 and 0.3 s and the basic attack between
        // 0.3 and 0.5 s. The unknown name starts nothing, so exactly two sources end up playing.
        Tap("Music");
        audio.BasicAtkMusicOn();
        audio.SoundActivate("dashsound");
        audio.SoundActivate("no such sound");
        Engine.Run(0.1f);
        Assert.False(audio.dashSound.isPlaying);
        Engine.Run(0.2f);
        Assert.True(audio.dashSound.isPlaying);
        Assert.False(audio.basicAtkMusic.isPlaying);
        Engine.Run(0.2f);
        Assert.True(audio.basicAtkMusic.isPlaying);
        Assert.Equal(2, audio.GetComponentsInChildren<AudioSource>().Count(s => s.isPlaying));
    }

    // ---- language, leaderboard, quit ----

    [Fact]
    public void LanguageButtonSwitchesToKoreanTheNextSceneKeepsItAndItSwitchesBack()
    {
        Host.Load("TitleScene");
        var language = Get<LocalizationManager>("LocalizationManager");
        // English is languageNum 0 and Korean is 1, and the number is stored under the PlayerPrefs
        // key LanguageType.
        Assert.Equal((LocalizationManager.TypeOfLanguage.Eng, 0), (language.currentLanguage, language.languageNum));
        Tap("Language");
        Assert.Equal((LocalizationManager.TypeOfLanguage.Kor, 1), (language.currentLanguage, language.languageNum));
        Assert.Equal(1, PlayerPrefs.GetInt("LanguageType"));

        Host.Load("TitleScene");
        // The local variable still holds the previous scene's manager, so it is looked up again
        // after the reload.
        language = Get<LocalizationManager>("LocalizationManager");
        Assert.Equal((LocalizationManager.TypeOfLanguage.Kor, 1), (language.currentLanguage, language.languageNum));
        Tap("Language");
        Assert.Equal((LocalizationManager.TypeOfLanguage.Eng, 0), (language.currentLanguage, language.languageNum));
        // The default of -1 makes this check fail if the key is missing rather than matching a
        // default of 0.
        Assert.Equal(0, PlayerPrefs.GetInt("LanguageType", -1));
    }

    [Fact]
    public void SignedInLeaderboardReportsDeathsAndVictoriesAndShowsIt()
    {
        WriteSave(d => { d.totalDeath = 3; d.totalVictory = 2; });
        // Sign-in is set to succeed before LogoScene starts. The 6.2 s run lets the logo scene
        // sign in and reach the title, where Leaderboard can be tapped.
        PlayGamesPlatform.SignInSucceeds = true;
        Host.Load("LogoScene");
        Engine.Run(6.2f);
        Tap("Leaderboard");
        // Saved deaths and victories are reported under their own leaderboard ids, and the board
        // is shown once.
        Assert.Equal(3, PlayGamesPlatform.ReportedScores["LEADERBOARD_MOST_DEATHS_ID"]);
        Assert.Equal(2, PlayGamesPlatform.ReportedScores["LEADERBOARD_MOST_VICTORIES_ID"]);
        Assert.Equal(1, PlayGamesPlatform.LeaderboardShownCount);
    }

    [Fact]
    public void AsAGuestTheLeaderboardReportsAndShowsNothing()
    {
        WriteSave(d => d.totalDeath = 3);
        // Without a successful sign-in the same tap reports no scores and opens no board.
        Host.Load("LogoScene");
        Engine.Run(6.2f);
        Tap("Leaderboard");
        Assert.Empty(PlayGamesPlatform.ReportedScores);
        Assert.Equal(0, PlayGamesPlatform.LeaderboardShownCount);
    }

    [Fact]
    public void HoldingEscapeOpensTheQuitPanelAndQuitStopsTheGame()
    {
        Host.Load("TitleScene");
        // Holding Escape for a single frame opens the quit panel and freezes time with a timeScale
        // of 0.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Step();
        Assert.NotNull(GameObject.Find("Quit Panel"));
        Assert.Equal(0f, Time.timeScale);
        Tap("Quit");
        Assert.True(Engine.QuitRequested);
        // After Quit, a further second of Engine.Run advances no frames, showing that the loop has
        // stopped.
        int frame = Time.frameCount;
        Engine.Run(1f);
        Assert.Equal(frame, Time.frameCount);
    }

    // ---- UI tweens ----

    [Fact]
    public void StorePanelDropsToCentreInWholeUnitsStaysAndCloseLiftsItToTopThenHidesIt()
    {
        OpenStore();
        Transform panel = GameObject.Find("Store Panel").transform;
        // At 0.22 s the panel is mid-drop, strictly between 0 and 1500, and its y is snapped to a
        // whole unit.
        Engine.Run(0.22f);
        float y = panel.position.y;   // 470.4 unsnapped
        Assert.InRange(y, 1f, 1499f);
        Assert.Equal(Mathf.Round(y), y);
        // The panel reaches the centre between 0.44 and 0.52 s and stays active once there.
        Engine.Run(0.22f);
        Assert.NotEqual(Vector3.zero, panel.position);
        Engine.Run(0.08f);
        Assert.Equal(Vector3.zero, panel.position);
        Engine.Run(1f);
        Assert.True(panel.gameObject.activeSelf);

        // Closing leaves the panel active at 0.26 s. By 0.32 s it sits at (0,1500,0) and has been
        // deactivated.
        Tap("Close Store");
        Engine.Run(0.26f);
        Assert.True(panel.gameObject.activeSelf);
        Engine.Run(0.06f);
        Assert.Equal(new Vector3(0, 1500, 0), panel.position);
        Assert.False(panel.gameObject.activeSelf);
    }

    [Fact]
    public void TweensOfNothingDoNothingFadeOutDestroysPunchEndsWhereItBeganAndFadeInShows()
    {
        Host.Load("TitleScene");
        var tween = Get<UITweenManager>("UITweenManager");
        // Null targets are passed to check that both calls return without throwing.
        tween.DropDown(null);
        tween.PushUp(null);

        GameObject treasure = GameObject.Find("Treasure 1");
        // The image fades over one second: its alpha is partial at 0.5 s, and by 1.02 s the object
        // is destroyed. Unity's overloaded == reports a destroyed object as null, which is why ==
        // is used.
        tween.UIImageFadeOutOverTime(treasure, 1f);
        Engine.Run(0.5f);
        Assert.InRange(treasure.GetComponent<Image>().color.a, 0.01f, 0.99f);
        Engine.Run(0.52f);
        Assert.True(treasure == null);

        GameObject store = GameObject.Find("Store");
        Vector3 start = store.transform.position;
        // The punch moves the object's position and brings it back to exactly its start by 0.42 s.
        // The extra 0.1 s run shows that the second call made during the punch started nothing.
        tween.UIPunchScale(store);
        Engine.Run(0.1f);
        Assert.NotEqual(start, store.transform.position);
        tween.UIPunchScale(store);   // during the punch: ignored
        Engine.Run(0.32f);
        Assert.Equal(start, store.transform.position);
        Engine.Run(0.1f);
        Assert.Equal(start, store.transform.position);

        Text coin = Get<Text>("Coin");
        coin.color = new Color(1f, 1f, 1f, 0f);
        coin.gameObject.SetActive(false);
        // The fade-in reactivates the object at once, then raises alpha over about two seconds:
        // partial at 1 s and fully 1 by 2.02 s.
        tween.UIFadeIn(coin.gameObject);
        Assert.True(coin.gameObject.activeSelf);
        Engine.Run(1f);
        Assert.InRange(coin.color.a, 0.01f, 0.99f);
        Engine.Run(1.02f);
        Assert.Equal(1f, coin.color.a);
    }
}
