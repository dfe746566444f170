/*
 * Plays a boss fight through to its outcomes by calling the game's handlers directly: animation
 * events and OnTriggerEnter go through SendMessage, and time moves with Engine.Run and
 * Engine.Step. Results are read back from scene objects, the static flags on GameSceneGM and
 * TransparentManager, and the save file. A test enters a stage with EnterStage, sometimes editing
 * the save data first, then waits out the boss spawn with BossOut, because Boss and BossBody look
 * the boss up by tag and name. Swing and KillBoss build on Contact, which refuses a disabled
 * trigger.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The fight's outcome: damage to the boss, victory, coins and gems, see-through boss, equipment,
/// treasure, screenshot key, FPS.
/// </summary>
public class RewardTests : SceneTest
{
    // ---- the way in, as the game goes: a save, the title, a stage button, GameScene ----

    static string Scene => SceneManager.GetActiveScene().name;
    /// <summary>
    /// Each of these properties searches the scene on every read, so it returns the current scene's
    /// object. The boss lookups throw until the boss has spawned.
    /// </summary>
    static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    static GameSceneGM GM => Get<GameSceneGM>("GameSceneGM");
    static EnemyHealth Boss => GameObject.FindGameObjectWithTag("Enemy").GetComponent<EnemyHealth>();
    static Collider BossBody => GameObject.Find("EnemyBody").GetComponent<Collider>();
    static SphereCollider Weapon => Get<SphereCollider>("Weapon Hit Collider");

    /// <summary>Runs until the boss is out (it appears 5 s after the stage starts).</summary>
    static EnemyHealth BossOut()
    {
        // Stops 0.1 s past the 5 s mark, so the frame that spawns the boss has surely run before
        // Boss looks it up by tag.
        Engine.Run(5.1f);
        Assert.True(GameSceneGM.spawned);
        return Boss;
    }

    /// <summary>The physics' part: an enabled trigger on an active object meets another collider.</summary>
    static void Contact(Collider trigger, Collider other)
    {
        // The message names the trigger, so a contact tried before its enable event fails here
        // with a readable cause.
        Assert.True(trigger.enabled && trigger.gameObject.activeInHierarchy, trigger.name + " is off");
        // SendMessage calls OnTriggerEnter on every component of the trigger's object, passing the
        // other collider, in place of a physics contact.
        trigger.gameObject.SendMessage("OnTriggerEnter", other);
    }

    /// <summary>A basic swing's collider event, then the weapon meets the boss's body; the health taken off.</summary>
    static float Swing()
    {
        float before = Boss.currentHealth;
        // This event switches the weapon collider on. Contact asserts that it is on, so this call
        // must come first.
        Player.SendMessage("AnimationEvent", "BasicAttackEnableCollider");
        Contact(Weapon, BossBody);
        // Returns zero when the hit is ignored, as after game over or victory.
        return before - Boss.currentHealth;
    }

    /// <summary>The boss is brought to 0 by a hit, and the next frame runs its death.</summary>
    static void KillBoss(Action beforeTheDeathFrame = null)
    {
        Boss.currentHealth = 5f; // any basic hit (10 - 5 at least) finishes it
        Swing();
        // Runs after the killing hit but before the frame that handles the death, so a caller can
        // reset a value that only the death frame should set.
        beforeTheDeathFrame?.Invoke();
        Engine.Step();
        Assert.True(GameSceneGM.victory);
    }

    /// <summary>
    /// FindGameObjectsWithTag returns only active objects, so pooled coins that were hidden again
    /// are not counted.
    /// </summary>
    static List<GameObject> ActiveCoins() => GameObject.FindGameObjectsWithTag("Coin").ToList();

    /// <summary>
    /// Drops the height, so ground positions can be compared while something rises, like the
    /// treasure.
    /// </summary>
    static Vector3 Flat(Vector3 v) => new Vector3(v.x, 0f, v.z);

    // ---- damage to the boss ----

    [Fact]
    public void BasicHitOnTheBossBodyTakesWeaponPlusStrengthDamageShowsItAndDropsCoins()
    {
        // Strength level 3 gives the base of 16 that the damage ranges below are built on.
        EnterStage(1, d => d.strengthLV = 3);
        BossOut();
        Engine.Run(1f); // controls on at 6 s
        Assert.True(Host.Tap("Attack"));
        UnityEngine.Random.InitState(2); // a drop with coins in it
        // A roll cannot give -1, so a value from 1 to 5 after the swing shows that this very hit
        // rolled a drop.
        CoinGemManager.instance.numOfCoinToDrop = -1;
        float damage = Swing();

        // A hit lands from 5 below to 9 above the base: 11 to 25 here.
        Assert.InRange(damage, 16 - 5, 16 + 9);
        Assert.Equal(1, SaveManger.instance.TotalHits);
        // The cast truncates, so a damage of 17.6 would show as "17".
        Assert.Equal(((int)damage).ToString(), TextOf("Damage Text"));
        // The hit turns the weapon collider off, so a second Contact in the same swing would fail
        // its check.
        Assert.False(Weapon.enabled);
        int coins = CoinGemManager.instance.numOfCoinToDrop;
        Assert.InRange(coins, 1, 5);
        Engine.Step();
        // The health text updates one frame later. With a damage of 20 it reads "1480 / 1500".
        Assert.Equal((1500 - damage) + " / 1500", TextOf("Enemy Health Text"));
        // The damage canvas disappears between 1.4 and 1.6 s after the hit, counting the step
        // above.
        Engine.Run(1.4f);
        Assert.NotNull(GameObject.Find("Damage Text Canvas"));
        Engine.Run(0.2f);
        Assert.Null(GameObject.Find("Damage Text Canvas"));
        // The coins come out over time, so all the rolled coins are out only after another second.
        Engine.Run(1f);
        Assert.Equal(coins, ActiveCoins().Count);
    }

    [Fact]
    public void SkillTwoTriplesAndTheSkillOneBulletDoublesWithIntelligenceAndHitsVaryFromMinusFiveToPlusNine()
    {
        // Intelligence level 10 adds 10 to the base, giving 26. Skill 2 triples it to 78 (73 to
        // 87), and the bullet doubles it to 52 (47 to 61).
        EnterStage(1, d => { d.strengthLV = 3; d.intelligenceLV = 10; });
        BossOut();
        Engine.Run(1f);
        Boss.currentHealth = Boss.maxHealth = 1e6f; // room for many hits

        Assert.True(Host.Tap("Skill 2"));
        // Skill 2 has its own hit collider, enabled by its own event before the contact.
        Player.SendMessage("AnimationEvent", "SkillAttackTwoEnableCollider");
        float before = Boss.currentHealth;
        Contact(Get<SphereCollider>("Skill 2 Hit Collider"), BossBody);
        Assert.InRange(before - Boss.currentHealth, (16 + 10) * 3 - 5, (16 + 10) * 3 + 9);
        // Ending skill 2 clears acting, so the next skill tap is taken instead of ignored.
        Player.SendMessage("AnimationEvent", "EndOfSkillAttackTwo");

        Assert.True(Host.Tap("Skill 1"));
        // The bullet is created by this animation event, not by the tap.
        Player.SendMessage("AnimationEvent", "SpawnSkillAttackOneBullet");
        GameObject bullet = GameObject.Find("Skill 1 Bullet(Clone)");
        Engine.Step();
        before = Boss.currentHealth;
        Contact(bullet.GetComponent<Collider>(), BossBody);
        Assert.InRange(before - Boss.currentHealth, (16 + 10) * 2 - 5, (16 + 10) * 2 + 9);
        Engine.Step();
        // The bullet destroys itself after hitting, one frame later. == null uses Unity's
        // destroyed-object check.
        Assert.True(bullet == null);

        // 300 swings are enough for both ends of the -5 to +9 spread to come up, so the exact
        // minimum 11 and maximum 25 are asserted.
        var damages = Enumerable.Range(0, 300).Select(_ => Swing()).ToList();
        Assert.Equal(16 - 5, damages.Min());
        Assert.Equal(16 + 9, damages.Max());
        // One hit from skill 2, one from the bullet and 300 swings.
        Assert.Equal(302, SaveManger.instance.TotalHits);
    }

    [Fact]
    public void OnceTheGameIsOverHitsDoNothing()
    {
        EnterStage(1);
        BossOut();
        // Entering the death zone ends the game without any damage steps.
        Player.SendMessage("OnTriggerEnter", GameObject.Find("DeathZone").GetComponent<Collider>());
        Assert.True(GameSceneGM.gameover);

        // After game over a hit takes no health, counts no hit and shows no damage text.
        Assert.Equal(0f, Swing());
        Assert.Equal(0, SaveManger.instance.TotalHits);
        Assert.Null(GameObject.Find("Damage Text Canvas"));
    }

    // ---- victory ----

    [Fact]
    public void KillingTheBossWithThreeHeartsWinsThreeStarsSavedAtOnceThenTreasureAndPanel()
    {
        // Seeded before the stage is entered, so every roll in the fight is fixed.
        UnityEngine.Random.InitState(1); // drops with coins in them
        EnterStage(1);
        BossOut();
        Vector3 bossAt = Boss.transform.position;
        // Reset just before the death frame, so a value of 0 to 5 afterwards comes from the
        // victory's own roll and not from the hit's.
        KillBoss(() => CoinGemManager.instance.numOfCoinToDrop = -1);
        Assert.InRange(CoinGemManager.instance.numOfCoinToDrop, 0, 5); // the victory's drop rolled

        PlayerData saved = ReadSave(); // before any 30 s save
        Assert.Equal(1, saved.totalVictory);
        // Three hearts left give three stars and a perfect clear. nextStage becomes 2, the stage
        // after the one cleared.
        Assert.Equal(3, saved.totalStars);
        Assert.Equal(2, saved.nextStage);
        Assert.True(saved.enemyList[0].ifStagedCleared);
        Assert.True(saved.enemyList[0].ifPerfectCleared);
        Assert.All(GM.stars, s => Assert.True(s.activeSelf));
        Assert.True(Boss.GetComponent<Animator>().GetBool("death"));
        // The slider drops to 0 at once, while the text needs one more frame.
        Assert.Equal(0f, GameObject.FindGameObjectWithTag("EnemyHealthSlider").GetComponent<Slider>().value);
        Engine.Step();
        Assert.Equal("0 / 1500", TextOf("Enemy Health Text"));
        Assert.Equal(0f, Swing()); // no damage after victory
        // Only the killing hit counted.
        Assert.Equal(1, SaveManger.instance.TotalHits);

        // Controls stay on until between 1.8 and 2 s after the death frame. By 2 s the player
        // idles and the camera has moved to offset 1.
        Engine.Run(1.8f);
        Assert.True(PlayerMovement.controllerActive);
        Engine.Run(0.2f); // 2 s
        Assert.False(PlayerMovement.controllerActive);
        Assert.NotEmpty(ActiveCoins());
        Assert.True(Player.GetComponent<Animator>().GetBool("Idle"));
        Assert.Equal(1, CameraManager.instance.offsetIndex);
        Assert.False(Get<AudioSource>("Victory Sound").isPlaying);
        // The victory sound starts between 2 and 3.1 s. The treasure appears between 3.1 and 3.6 s
        // over the boss's ground position, and the controller canvas is gone by then.
        Engine.Run(1.1f); // 3.1 s
        Assert.True(Get<AudioSource>("Victory Sound").isPlaying);
        Assert.Null(GameObject.Find("Treasure(Clone)"));
        Engine.Run(0.5f); // 3.6 s
        Transform treasure = GameObject.Find("Treasure(Clone)").transform;
        Assert.Equal(Flat(bossAt), Flat(treasure.position));
        Assert.Null(GameObject.Find("Controller Canvas"));
        // At 5.7 s the treasure has risen to 6. Its icon in treasure[0] shows between 5.7 and 7.1
        // s, and the victory panel reaches the origin by 7.7 s while the final panel stays off.
        Engine.Run(2.1f);
        Assert.Equal(6f, treasure.position.y, 2);
        Assert.False(GM.treasure[0].activeSelf);
        Engine.Run(1.4f); // 7.1 s
        Assert.True(GM.treasure[0].activeSelf);
        Engine.Run(0.6f);
        Assert.Equal(Vector3.zero, GM.victoryPanel.transform.position);
        Assert.False(GM.finalVictoryPanel.activeSelf);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(1)]
    public void FewerHeartsHideTheUpperStarsAndAddFewerAndAReplayUnlocksNothingNew(int hearts)
    {
        // nextStage is already 3, so a replay of stage 1 must leave it at 3 and not set it to 2.
        EnterStage(1, d => d.nextStage = 3);
        BossOut();
        // Setting health directly decides the result: 2 hearts give two stars, 1 heart gives one.
        Player.GetComponent<PlayerHealth>().health = hearts;
        KillBoss();

        // The first star always shows, the second needs at least 2 hearts, and the third needs 3,
        // so it is off in both cases.
        Assert.Equal(new[] { true, hearts >= 2, false }, GM.stars.Select(s => s.activeSelf));
        PlayerData saved = ReadSave();
        Assert.Equal(hearts, saved.totalStars);
        Assert.False(saved.enemyList[0].ifPerfectCleared);
        Assert.True(saved.enemyList[0].ifStagedCleared);
        Assert.Equal(3, saved.nextStage);
    }

    [Fact]
    public void ClearingStageFourWithTheOthersPerfectGivesNo7AndDropsTheFinalPanel()
    {
        // Stages 1 to 3 are marked cleared and perfect, so a perfect clear of stage 4 completes
        // the set.
        EnterStage(4, d => d.enemyList.Take(3).ToList().ForEach(e => e.ifStagedCleared = e.ifPerfectCleared = true));
        BossOut();
        Assert.Equal("Red Dragon(Clone)", Boss.name);
        KillBoss();
        // After stage 4, nextStage is 5, yet weapon index 6 is still not owned right after the
        // kill.
        Assert.Equal(5, ReadSave().nextStage);
        Assert.True(ReadSave().enemyList[3].ifPerfectCleared);
        Assert.False(SaveManger.instance.ReturnWeaponPurchase(6));

        // At 5.6 s the treasure has reached 6. Weapon index 6 is granted and saved between 5.6 and
        // 7.1 s.
        Engine.Run(5.6f);
        Assert.Equal(6f, GameObject.Find("Treasure(Clone)").transform.position.y, 2);
        Engine.Run(1.5f); // 7.1 s
        Assert.True(SaveManger.instance.ReturnWeaponPurchase(6));
        Assert.True(ReadSave().weaponList[6].weaponPurchase);
        Engine.Run(0.6f);
        // Both panels are moved to the origin.
        Assert.Equal(Vector3.zero, GM.finalVictoryPanel.transform.position);
        Assert.Equal(Vector3.zero, GM.victoryPanel.transform.position);
    }

    [Fact]
    public void LeavingForTheTitleRightAfterTheWinShowsItThere()
    {
        EnterStage(1);
        BossOut();
        KillBoss();
        // The title button is tapped right after the win, while the victory sequence is still
        // running.
        Assert.True(Host.Tap("Title"));
        // Allows up to 200 frames for the load, then one more so the title's texts are filled.
        for (int i = 0; i < 200 && Scene != "TitleScene"; i++) Engine.Step();
        Engine.Step();
        // The title reads the saved victory count, and stage 2 shows "Enter" because it is now
        // open.
        Assert.Equal("Victory : 1", TextOf("Total Victory"));
        Assert.Equal("Enter", TextOf("Stage 2 Text"));
    }

    // ---- coins and gems ----

    [Fact]
    public void ADroppedCoinHomesOnThePlayerAfterFourToSixSecondsAtFiftyAndHidesAtFifteenOrInTheDeathZone()
    {
        EnterStage(1);
        Vector3 player = Player.transform.position;
        Vector3 start = player + new Vector3(0f, 0f, 150f); // not reached within 6.3 s at 50 a second
        // Five coins are spawned because each one waits its own random 4 to 6 s before homing, and
        // the checks must hold for all of them.
        var coins = Enumerable.Range(0, 5).Select(_ => ObjectPoolingManager.instance.SpawnFromPool("Coin", start, Quaternion.identity)).ToList();
        // No coin has moved at 3.95 s, and all have moved by 6.05 s.
        Engine.Run(3.95f);
        Assert.All(coins, c => Assert.Equal(start, c.transform.position));
        Engine.Run(2.1f);
        Assert.All(coins, c => Assert.True(Vector3.Distance(start, c.transform.position) > 0f));
        float before = Vector3.Distance(player, coins[0].transform.position);
        Engine.Run(0.2f);
        // 10 units in 0.2 s is 50 a second, checked to one decimal.
        Assert.Equal(10f, before - Vector3.Distance(player, coins[0].transform.position), 1);
        // Each coin is still shown at 14.8 s and hidden by 15.1 s after its spawn.
        Engine.Run(8.55f); // 14.8 s
        Assert.All(coins, c => Assert.True(c.activeSelf));
        Engine.Run(0.3f);
        Assert.All(coins, c => Assert.False(c.activeSelf));

        GameObject falling = ObjectPoolingManager.instance.SpawnFromPool("Coin", start, Quaternion.identity);
        Engine.Step();
        // A coin that reaches the death zone is hidden at once.
        Contact(falling.GetComponent<Collider>(), GameObject.Find("DeathZone").GetComponent<Collider>());
        Assert.False(falling.activeSelf);
    }

    [Fact]
    public void PickingUpACoinAndAGemSavesThemAtOnceAndUpdatesTheTexts()
    {
        // Starting at 100 coins makes the +8 of a stage-1 coin visible.
        EnterStage(1, d => d.coin = 100);
        Vector3 at = Player.transform.position;
        GameObject coin = ObjectPoolingManager.instance.SpawnFromPool("Coin", at, Quaternion.identity);
        GameObject gem = ObjectPoolingManager.instance.SpawnFromPool("Gem", at, Quaternion.identity);
        Engine.Step();

        // A stage-1 coin is worth 8, the same as enemyList[0].coinToDrop in the default save. The
        // file is written at the pickup, not at the 30 s save.
        Player.SendMessage("OnTriggerEnter", coin.GetComponent<Collider>());
        Assert.Equal(108, ReadSave().coin);
        Assert.Equal("108", TextOf("Coin Text"));
        Assert.False(coin.activeSelf);
        Player.SendMessage("OnTriggerEnter", gem.GetComponent<Collider>());
        Assert.Equal(1, ReadSave().gem);
        Assert.Equal("1", TextOf("Gem Text"));
        Assert.False(gem.activeSelf);
        // The per-game count adds the coin's value, not the number of coins.
        Assert.Equal(8, Player.GetComponent<PlayerPickUp>().coinPickedUpThisGame);
    }

    [Fact]
    public void OnStageFourDropsAreZeroToEightCoinsHalfASecondApartAtTheSpotsGemsFortyPercentAndACoinIsWorth17()
    {
        EnterStage(4);
        UnityEngine.Random.InitState(4);
        CoinGemManager drops = CoinGemManager.instance;
        Vector3[] spots = drops.randomSpotsToSpawn.Select(s => s.position).ToArray();
        // All the drop spots of stage 4 sit near x = 300.
        Assert.All(spots, s => Assert.InRange(s.x, 290f, 310f)); // on island 4

        List<GameObject> before;
        // Rolls again until at least two coins drop, so their spacing can be measured. Each round
        // first waits long enough for the last round's coins to be out.
        do
        {
            Engine.Run(4.6f); // earlier drops done
            before = ActiveCoins();
            drops.StartSpawningCoins();
        } while (drops.numOfCoinToDrop < 2);
        // The first coin appears inside StartSpawningCoins itself. The second follows between 0.45
        // and 0.55 s later.
        List<GameObject> first = ActiveCoins().Except(before).ToList();
        Assert.Single(first);
        Vector3 p = first[0].transform.position;
        // A coin appears within 1 unit of a spot in x and y, at the spot's exact z.
        Assert.Contains(spots, s => Mathf.Abs(s.x - p.x) <= 1f && Mathf.Abs(s.y - p.y) <= 1f && s.z == p.z);
        Engine.Run(0.45f);
        Assert.Single(ActiveCoins().Except(before));
        Engine.Run(0.1f);
        Assert.Equal(2, ActiveCoins().Except(before).Count());

        Player.SendMessage("OnTriggerEnter", first[0].GetComponent<Collider>());
        Assert.Equal(17, ReadSave().coin);
        // An unknown pool tag gives null, not an object.
        Assert.Null(ObjectPoolingManager.instance.SpawnFromPool("Diamond", p, Quaternion.identity));

        var coinCounts = new List<int>();
        var gemCounts = new List<int>();
        // 400 rolls show the ranges: 0 to 8 coins, a gem drop about 40% of the time (0.33 to
        // 0.47), and 0 to 3 gems when one is rolled.
        for (int i = 0; i < 400; i++)
        {
            drops.StartSpawningCoins();
            coinCounts.Add(drops.numOfCoinToDrop);
            // The count stays at -1 when the gem roll fails, so only real drops are counted.
            drops.numOfGemToDrop = -1;
            drops.StartSpawningGems();
            if (drops.numOfGemToDrop >= 0) gemCounts.Add(drops.numOfGemToDrop);
        }
        Assert.Equal(0, coinCounts.Min());
        Assert.Equal(4 + 4, coinCounts.Max());
        Assert.InRange(gemCounts.Count / 400f, 0.33f, 0.47f);
        Assert.Equal(0, gemCounts.Min());
        Assert.Equal(3, gemCounts.Max());
    }

    // ---- see-through boss ----

    static EnemyTransparentManager BossMesh => GameObject.Find("Mesh").GetComponent<EnemyTransparentManager>();
    static Material BossMaterial => GameObject.Find("Mesh").GetComponent<SkinnedMeshRenderer>().material;

    /// <summary>Stands the player just behind the boss (seen from the follow camera), so the camera's ray meets the boss first.</summary>
    static void HideBehindTheBoss() => Player.transform.position = Boss.transform.position + new Vector3(0f, 0f, 2f);

    /// <summary>
    /// The change lags the camera ray both ways: transparentActivation flips within 1.5 s, and the
    /// material follows 0.5 s later.
    /// </summary>
    [Fact]
    public void TheBossTurnsSeeThroughWhileTheCameraRayMeetsItAndBackWhenItMeetsThePlayer()
    {
        EnterStage(1);
        BossOut();
        Vector3 spawn = Player.transform.position;
        Assert.Same(BossMesh.originalMaterial, BossMaterial);
        HideBehindTheBoss();
        Engine.Run(1.5f);
        Assert.True(TransparentManager.transparentActivation);
        Engine.Run(0.5f);
        Assert.Same(BossMesh.transparentMaterial, BossMaterial);

        Player.transform.position = spawn;
        Engine.Run(1.5f);
        Assert.False(TransparentManager.transparentActivation);
        Engine.Run(0.5f);
        Assert.Same(BossMesh.originalMaterial, BossMaterial);
    }

    /// <summary>
    /// Once the game has ended either way, the original material returns within 0.6 s and stays,
    /// even while the ray still meets the boss.
    /// </summary>
    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void AfterVictoryOrGameOverTheBossKeepsItsOriginalMaterial(bool won)
    {
        EnterStage(1);
        BossOut();
        HideBehindTheBoss();
        Engine.Run(2f);
        Assert.Same(BossMesh.transparentMaterial, BossMaterial);
        if (won) KillBoss();
        else Player.SendMessage("OnTriggerEnter", GameObject.Find("DeathZone").GetComponent<Collider>());
        Assert.True(GameSceneGM.victory || GameSceneGM.gameover);
        Engine.Run(0.6f);
        Assert.Same(BossMesh.originalMaterial, BossMaterial);
        Engine.Run(1f);
        Assert.True(TransparentManager.transparentActivation); // the ray still meets the boss
        Assert.Same(BossMesh.originalMaterial, BossMaterial);
    }

    // ---- equipment ----

    [Theory]
    [InlineData(4, true)]
    [InlineData(3, false)]
    public void TheSavedWeaponAloneShowsAndTheCrownOnlyWithAllFourStagesCleared(int cleared, bool crown)
    {
        // Weapon index 2 is saved, so only that one of the seven weapon objects is on.
        EnterStage(1, d => { d.currentWeaponIndex = 2; d.enemyList.Take(cleared).ToList().ForEach(e => e.ifStagedCleared = true); });
        Engine.Step();
        var equip = Player.GetComponent<PlayerItemEquipManager>();
        Assert.Equal(new[] { false, false, true, false, false, false, false }, equip.weapon.Select(w => w.activeSelf));
        // The crown needs four cleared stages; three are not enough.
        Assert.Equal(crown, equip.crown.activeSelf);
    }

    // ---- treasure ----

    [Theory]
    [InlineData(2, 8f)]
    [InlineData(3, 10f)]
    public void TheTreasureAfterTheWinTakesTheStagesSpriteAndRisesToItsHeightInTwoSeconds(int stage, float height)
    {
        // Stages 2 and 3 rise to 8 and 10. The treasure is out by 3.6 s, partway up at 4.6 s and
        // at its height by 5.7 s.
        EnterStage(stage);
        BossOut();
        KillBoss();
        Engine.Run(3.6f);
        GameObject treasure = GameObject.Find("Treasure(Clone)");
        Assert.Equal("Treasure Sprite " + stage, treasure.GetComponent<SpriteRenderer>().sprite.name);
        Engine.Run(1f);
        Assert.InRange(treasure.transform.position.y, 0.5f, height - 0.5f);
        Engine.Run(1.1f);
        Assert.Equal(height, treasure.transform.position.y, 2);
    }

    // ---- screenshot key; FPS ----

    [Fact]
    public void PressingQWritesScreenshot0ThenScreenshot1()
    {
        string here = Directory.GetCurrentDirectory();
        Directory.SetCurrentDirectory(dir); // the PNGs land in the current folder, here the test's own
        try
        {
            // counter is static, so it is reset here to number the files from 0.
            ScreenShotManager.counter = 0;
            EnterStage(1);
            Input.SetKey("q", true);
            // One frame with q down writes Screenshot0.png.
            Engine.Step();
            Assert.True(File.Exists(Path.Combine(dir, "Screenshot0.png")));
            Engine.Step(); // held, not pressed again
            Assert.False(File.Exists(Path.Combine(dir, "Screenshot1.png")));
            // Releasing and pressing again counts as a new press and writes Screenshot1.png.
            Input.SetKey("q", false);
            Input.SetKey("q", true);
            Engine.Step();
            byte[] png = File.ReadAllBytes(Path.Combine(dir, "Screenshot1.png"));
            // The first four bytes match the PNG signature, so a real image was written.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, png.Take(4));
        }
        finally
        {
            // Restored even on failure, because the current folder is shared by the whole process.
            Directory.SetCurrentDirectory(here);
        }
    }

    [Fact]
    public void TheFpsLabelSettlesOnTheFrameTimeTopLeftInFourPercentOfTheScreen()
    {
        EnterStage(1);
        // After 2 s the readout has settled on the run's frame time: 20 ms, or 50 fps.
        Engine.Run(2f);
        var label = GUI.Labels.Single(l => l.text.Contains("fps"));
        Assert.Equal("20.0 ms (50 fps)", label.text);
        // Integer division: a screen 1000 pixels high gives a label and font of 40 pixels, 4% of
        // the height.
        Assert.Equal(new Rect(0, 0, Screen.width, Screen.height * 2 / 50), label.rect);
        Assert.Equal(Screen.height * 2 / 50, label.style.fontSize);
        Assert.Equal(TextAnchor.UpperLeft, label.style.alignment);

        Input.SetKey(KeyCode.Escape, true); // the quit dialog stops scaled time; the readout does not
        // Steps of 0.05 s give 50 ms (20 fps), shown even though timeScale is 0.
        Engine.Run(4f, 0.05f);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("50.0 ms (20 fps)", GUI.Labels.Single(l => l.text.Contains("fps")).text);
    }
}
