using System.Collections.Generic;
using UnityEngine;
using static Parts;
using UnityEngine.Events;
using UnityEngine.UI;

// GameScene: one boss stage (SaveManger.CurrentStage, set by SceneTransition.SelectStage).
// Managers: GameSceneGM (tag "GameSceneGM", also FallingObjectSpawningManager from Bosses.AddHazards),
// SaveManger (tag "SaveManager"), AudioManager, UITweenManager, SceneTransition, CoinGemManager,
// ObjectPoolingManager (pools "Coin" and "Gem"), DamageTextManager, FPSDisplay, ScreenShotManager,
// EndApp; the hazards FlameStrikeSpawnManager and SmallWormSpawnManager (Bosses.AddHazards).
//
// World (island N at x = 100 * (N - 1), its top at y 0; the one of the stage is shown):
//   "Player" (tag Player): PlayerMovement, PlayerHealth, PlayerPickUp, PlayerItemEquipManager, Rigidbody,
//     Animator, a body SphereCollider; children "Weapon Hit Collider" (PlayerAttack Basic),
//     "Skill 2 Hit Collider" (PlayerAttack Skill2), "Player Ray Collider" (tag PlayerRayCollider, the
//     sphere the bosses' rays and the camera's ray meet), "Weapon No1".."Weapon No7", "Crown",
//     "Bullet Start Point", "Hit Position", "Pickup Effect".
//   "Main Camera" (tag MainCamera): Camera, CameraManager, TransparentManager.
//   "Island 1".."Island 4" (tag Island, BoxCollider) with "Player Spawn Point N", "Enemy Spawn Point N",
//     "Environment Effect N"; "ObjectSpawnPoints" (the hazards' points), "CoinGemSpawnPoints";
//     "DeathZone" (tag DeathZone, trigger box below the islands).
// Texts: "Count Down", "Coin Text", "Gem Text", "Timer", "Enemy Name", "Enemy Health Text" (child of
//   "Enemy Health Slider", tag EnemyHealthSlider, shown at 4 s), "Damage Text" (in "Damage Text Canvas"),
//   "View Point Text", and in the panels "Game Over Coins", "Game Over Gems", "Game Over Time",
//   "Victory Time", "Victory Enemy Name".
// Buttons (GameObject name -> handler):
//   in "Controller Canvas" (hidden after the fight): "Attack" PlayerMovement.BasicAttack, "Skill 1"
//   SkillAttack1, "Skill 2" SkillAttack2, "Roll" Roll, "View Point" CameraManager.ChangeViewPoint,
//   "Title" SceneTransition.FadeOut + TitleScene; also "Joystick" (JoystickManager, 200x200 pad, child
//   "Joystick Knob") and "Camera Rotation Area" (CameraRotationUIManager) for pointer events.
//   In "Game Over Panel" and "Victory Panel": "Retry" FadeOut + SceneTransition.GameScene (same stage),
//   "Title" FadeOut + SceneTransition.TitleScene; in "Final Victory Panel": "Title".
//   In "Quit Panel" (Escape, EndApp): "Quit" EndApp.QuitApp, "Cancel Quit" hides it, timeScale 1.
public static class GameScene
{
    const int Stages = 4;
    const float IslandSpacing = 100f;

    public static void Build()
    {
        var save = Obj("SaveManager", null, tag: "SaveManager").AddComponent<SaveManger>();
        AudioManager audio = Audio();
        Transform hud = Ui("HUD Canvas", null).transform;
        Transform controls = Ui("Controller Canvas", null).transform;

        // Map: islands with their spawn points, the points GameSceneGM moves to the stage's island
        var islands = new GameObject[Stages];
        var playerSpawns = new Transform[Stages];
        var enemySpawns = new Transform[Stages];
        var environment = new GameObject[Stages];
        for (int i = 0; i < Stages; i++)
        {
            string n = " " + (i + 1);
            islands[i] = Obj("Island" + n, null, new Vector3(IslandSpacing * i, 0f, 0f), tag: "Island");
            Box(islands[i], new Vector3(0f, -0.5f, 0f), new Vector3(40f, 1f, 40f), false);
            Transform t = islands[i].transform;
            playerSpawns[i] = Obj("Player Spawn Point" + n, t, t.position + new Vector3(0f, 0f, -8f)).transform;
            enemySpawns[i] = Obj("Enemy Spawn Point" + n, t, t.position + new Vector3(0f, 0f, 8f)).transform;
            environment[i] = Obj("Environment Effect" + n, t, t.position);
        }
        GameObject objectSpawnPoints = Obj("ObjectSpawnPoints", null, Vector3.zero);
        GameObject coinGemSpawnPoints = Obj("CoinGemSpawnPoints", null, Vector3.zero);
        var coinSpots = new Transform[6];
        for (int i = 0; i < coinSpots.Length; i++)
        {
            float a = i * 2f * System.MathF.PI / coinSpots.Length;
            coinSpots[i] = Obj("Coin Gem Spot " + (i + 1), coinGemSpawnPoints.transform,
                new Vector3(6f * System.MathF.Cos(a), 1f, 6f * System.MathF.Sin(a))).transform;
        }
        GameObject deathZone = Obj("DeathZone", null, new Vector3(150f, -30f, 0f), tag: "DeathZone");
        Box(deathZone, Vector3.zero, new Vector3(1000f, 2f, 1000f), true);

        // The player, built before GameSceneGM so that its Start runs before GameSceneGM's turns it off
        GameObject player = Obj("Player", null, playerSpawns[0].position, tag: "Player");
        Transform pt = player.transform;
        var body = player.AddComponent<Rigidbody>();
        body.drag = 5f; // pushes (roll 1500, dash 2000, knockback 1200) end after a few units
        body.useGravity = true; // stands on its island, falls past its edge
        player.AddComponent<Animator>();
        Sphere(player, new Vector3(0f, 1f, 0f), 1f, false); // the body, from the ground up
        PlayerMovement movement = player.AddComponent<PlayerMovement>();
        PlayerHealth health = player.AddComponent<PlayerHealth>();
        PlayerPickUp pickUp = player.AddComponent<PlayerPickUp>();
        PlayerItemEquipManager equip = player.AddComponent<PlayerItemEquipManager>();
        SphereCollider weaponHit = Sphere(Obj("Weapon Hit Collider", pt, pt.position), new Vector3(0f, 1f, 0.8f), 0.6f, true);
        SphereCollider skill2Hit = Sphere(Obj("Skill 2 Hit Collider", pt, pt.position), new Vector3(0f, 1f, 0f), 1.4f, true);
        // Bosses' rays (at Bosses.RayHeight) and the camera's ray meet this sphere before the player's
        // smaller colliders inside it (made last, it also wins a tie when a ray starts inside them all).
        Sphere(Obj("Player Ray Collider", pt, pt.position, tag: "PlayerRayCollider"), new Vector3(0f, Bosses.RayHeight, 0f), 1.5f, true);
        HitCollider(weaponHit, PlayerAttack.AttackType.Basic);
        HitCollider(skill2Hit, PlayerAttack.AttackType.Skill2);

        equip.weapon = new GameObject[7];
        for (int i = 0; i < 7; i++) equip.weapon[i] = Obj("Weapon No" + (i + 1), pt, pt.position + new Vector3(0.5f, 1f, 0.3f));
        equip.crown = Obj("Crown", pt, pt.position + new Vector3(0f, 2.2f, 0f));

        movement.weapon = equip.weapon;
        movement.bulletStartPoint = Obj("Bullet Start Point", pt, pt.position + new Vector3(0f, 1f, 1f)).transform;
        movement.basicAttackSphereCollider = weaponHit;
        movement.skillAttack2SphereCollider = skill2Hit;
        movement.bulletPrefab = Bullet();
        movement.dashEffectPrefab = Prefab("Dash Effect");
        movement.rollEffectPrefab = Prefab("Roll Effect");
        movement.playerHealth = health;
        movement.saveManger = save;

        health.health = 3;
        health.hitPosition = Obj("Hit Position", pt, pt.position + new Vector3(0f, 1f, 0f)).transform;
        health.hitEffect = Prefab("Hit Effect", 2f); // the script never removes it
        health.audioManager = audio;
        health.redColor = new Color(1f, 0f, 0f, 0.5f);
        health.redPanel = UiImage("Red Panel", hud, active: false, color: new Color(0f, 0f, 0f, 0f)).gameObject;
        health.healthIcon = new GameObject[3];
        for (int i = 0; i < 3; i++) health.healthIcon[i] = UiImage("Health Icon " + (i + 1), hud, -800 + 100 * i, 450).gameObject;
        health.LuFaceIconEyesAlive = UiImage("Lu Face Alive", hud, -900, 450).gameObject;
        health.LuFaceIconEyesDead = UiImage("Lu Face Dead", hud, -900, 450, false).gameObject;

        pickUp.pickupEffect = Obj("Pickup Effect", pt, pt.position, active: false);
        pickUp.audioManager = audio;

        // Camera
        GameObject cameraObject = Obj("Main Camera", null, playerSpawns[0].position + new Vector3(0f, 5f, 10f), tag: "MainCamera");
        Camera cam = cameraObject.AddComponent<Camera>();
        CameraManager cameraManager = cameraObject.AddComponent<CameraManager>();
        cameraManager.smoothSpeed = new[] { 3f, 3f };
        cameraManager.target = pt;
        cameraManager.player = player;
        cameraManager.playerTrans = pt;
        TransparentManager seeThrough = cameraObject.AddComponent<TransparentManager>();
        seeThrough.mainCam = cam;
        seeThrough.playerTrans = pt;
        movement.cameraManager = cameraManager;

        // The stage manager
        GameSceneGM gm = Obj("GameSceneGM", null, tag: "GameSceneGM").AddComponent<GameSceneGM>();
        gm.enemy = Bosses.Prefabs();
        gm.spawnEffectPrefab = Prefab("Spawn Effect");
        gm.treasurePrefab = Treasure();
        gm.player = player;
        gm.playerMovement = movement;
        gm.playerController = movement;
        gm.playerHealth = health;
        gm.playerPickup = pickUp;
        gm.cameraManager = cameraManager;
        gm.audioManager = audio;
        gm.savedData = save;
        gm.island = islands;
        gm.playerSpawnPoints = playerSpawns;
        gm.enemySpawnPoints = enemySpawns;
        gm.environmentParticleEffects = environment;
        gm.objectSpawnPoints = objectSpawnPoints;
        gm.coinGemSpawnPoints = coinGemSpawnPoints;
        movement.gameSceneGM = gm;
        health.gameSceneGM = gm;
        pickUp.gameManager = gm;

        // Coins and gems
        CoinGemManager coinGems = Obj("CoinGemManager", null).AddComponent<CoinGemManager>();
        coinGems.coin = CoinGem("Coin");
        coinGems.gem = CoinGem("Gem");
        coinGems.randomSpotsToSpawn = coinSpots;
        gm.coinGemManager = coinGems;
        var pooling = Obj("ObjectPoolingManager", null).AddComponent<ObjectPoolingManager>();
        pooling.pools = new List<ObjectPoolingManager.Pool>
        {
            new ObjectPoolingManager.Pool { tag = "Coin", prefab = coinGems.coin, size = 30 },
            new ObjectPoolingManager.Pool { tag = "Gem", prefab = coinGems.gem, size = 15 },
        };

        // HUD: stats, timer, boss bar and name, damage numbers, countdown
        gm.coinText = UiText("Coin Text", hud, "0", -500, 450);
        gm.gemText = UiText("Gem Text", hud, "0", -350, 450);
        Text timer = UiText("Timer", hud, "0:00", 0, 480);
        gm.countDownText = UiText("Count Down", hud, "3... 2... 1... Fight!", 0, 0);
        GameObject slider = Ui("Enemy Health Slider", hud, 0, 400, false);
        slider.tag = "EnemyHealthSlider";
        slider.AddComponent<Slider>();
        UiText("Enemy Health Text", slider.transform); // EnemyHealth takes the slider's first Text
        UiImage("Enemy Health Fill", slider.transform);
        gm.enemyHealthSliderObj = slider;
        Text enemyName = UiText("Enemy Name", hud, "", 0, 440);

        var damageText = Obj("DamageTextManager", null).AddComponent<DamageTextManager>();
        GameObject damageCanvas = Ui("Damage Text Canvas", hud, 0, 200, false);
        damageText.DMGTextCanvas = damageCanvas;
        damageText.DMGTextAnimator = damageCanvas.AddComponent<Animator>();
        damageText.DMGText = UiText("Damage Text", damageCanvas.transform);

        // Controls: joystick, action buttons with their cooldown fills, viewpoint, drag-to-rotate area
        var scene = Obj("SceneTransition", null).AddComponent<SceneTransition>();
        scene.waitingTime = 1f;
        gm.controllerCanvas = controls.gameObject;

        GameObject pad = Ui("Joystick", controls, -700, -300);
        ((RectTransform)pad.transform).sizeDelta = new Vector2(200f, 200f);
        pad.AddComponent<Image>();
        UiImage("Joystick Knob", pad.transform, -700, -300);
        ((RectTransform)pad.transform.GetChild(0)).sizeDelta = new Vector2(80f, 80f);
        movement.joystickManager = pad.AddComponent<JoystickManager>();
        cameraManager.joystickManager = movement.joystickManager;

        var cooltime = Obj("ButtonCooltimeManager", null).AddComponent<ButtonCooltimeManager>();
        cooltime.btnImg = new Image[4]; // 0 basic attack, 1 roll, 2 skill 1, 3 skill 2 (PlayerMovement's indices)
        movement.BtnCooltimeScript = cooltime;
        movement.attackBtn = ActionButton("Attack", controls, 800, -350, movement.BasicAttack, cooltime, 0);
        movement.dashBtn = ActionButton("Roll", controls, 650, -400, movement.Roll, cooltime, 1);
        movement.skillAttack1Btn = ActionButton("Skill 1", controls, 650, -250, movement.SkillAttack1, cooltime, 2);
        movement.skillAttack2Btn = ActionButton("Skill 2", controls, 800, -200, movement.SkillAttack2, cooltime, 3);
        movement.attackBtnImg = movement.attackBtn.GetComponent<Image>();
        movement.dashBtnImg = movement.dashBtn.GetComponent<Image>();
        Button viewPoint = UiButton("View Point", controls, 850, 300, cameraManager.ChangeViewPoint);
        cameraManager.viewPointIndexText = UiText("View Point Text", viewPoint.transform, "1");
        UiButton("Title", controls, 900, 450, scene.FadeOut, scene.TitleScene);
        GameObject rotationArea = Ui("Camera Rotation Area", controls, 300, 0);
        ((RectTransform)rotationArea.transform).sizeDelta = new Vector2(900f, 600f);
        rotationArea.AddComponent<Image>();
        rotationArea.AddComponent<CameraRotationUIManager>().cameraManager = cameraManager;

        // Panels wait above the screen, hidden, until UITweenManager.DropDown brings them to the centre
        var tween = Obj("UITweenManager", null).AddComponent<UITweenManager>();
        tween.top = Ui("Top", hud, 0, 1500).transform;
        tween.center = Ui("Center", hud, 0, 0).transform;
        tween.topCenter = Ui("Top Center", hud, 0, 400).transform;
        tween.bottomCenter = Ui("Bottom Center", hud, 0, -400).transform;

        Transform over = Panel("Game Over Panel", hud, scene);
        gm.gameOverPanel = over.gameObject;
        gm.gameOverCoinPickedUpText = UiText("Game Over Coins", over, "0");
        gm.gameOverGemPickedUpText = UiText("Game Over Gems", over, "0");
        Text overTime = UiText("Game Over Time", over, "0:00");

        Transform victory = Panel("Victory Panel", hud, scene);
        gm.victoryPanel = victory.gameObject;
        gm.stars = new GameObject[3];
        for (int i = 0; i < 3; i++) gm.stars[i] = UiImage("Star " + (i + 1), victory).gameObject;
        gm.treasure = new GameObject[Stages];
        for (int i = 0; i < Stages; i++) gm.treasure[i] = UiImage("Treasure " + (i + 1), victory, active: false).gameObject;
        Text victoryTime = UiText("Victory Time", victory, "0:00");
        Text victoryName = UiText("Victory Enemy Name", victory);
        gm.timeText = new[] { timer, overTime, victoryTime };
        gm.enemyNameText = new[] { enemyName, victoryName };

        GameObject final = Ui("Final Victory Panel", hud, 0, 1500, false);
        final.AddComponent<Image>();
        UiText("Final Victory Message", final.transform, "All bosses defeated!");
        UiButton("Title", final.transform, scene.FadeOut, scene.TitleScene);
        gm.finalVictoryPanel = final;

        // Etc.: quit dialog (Escape), FPS readout, screenshot key, fades over everything
        var endApp = Obj("EndApp", null).AddComponent<EndApp>();
        GameObject quitPanel = Ui("Quit Panel", hud, 0, 0, false);
        UiText("Quit Question", quitPanel.transform, "Quit the game?");
        UiButton("Quit", quitPanel.transform, endApp.QuitApp);
        UiButton("Cancel Quit", quitPanel.transform, () => { quitPanel.SetActive(false); Time.timeScale = 1f; });
        endApp.EndAppPanel = quitPanel;
        Obj("FPSDisplay", null).AddComponent<FPSDisplay>();
        Obj("ScreenShotManager", null).AddComponent<ScreenShotManager>();
        scene.fadeIn = UiImage("Fade In", hud).gameObject;
        scene.fadeOut = UiImage("Fade Out", hud, active: false).gameObject;

        // The stage hazards: FallingObjectSpawningManager on GameSceneGM, flame strikes, small worms
        Bosses.AddHazards();
    }

    // A game-over or victory panel, hidden at `top`, with its Retry and Title buttons.
    static Transform Panel(string name, Transform parent, SceneTransition scene)
    {
        GameObject panel = Ui(name, parent, 0, 1500, false);
        panel.AddComponent<Image>();
        UiButton("Retry", panel.transform, -150, -300, scene.FadeOut, scene.GameScene);
        UiButton("Title", panel.transform, 150, -300, scene.FadeOut, scene.TitleScene);
        return panel.transform;
    }

    // An action button with its radial cooldown fill (a child Image) at that index of the cooldown manager.
    static Button ActionButton(string name, Transform parent, float x, float y, UnityAction onClick, ButtonCooltimeManager cooltime, int index)
    {
        Button button = UiButton(name, parent, x, y, onClick);
        cooltime.btnImg[index] = UiImage(name + " Fill", button.transform, x, y);
        return button;
    }

    // A player hit collider: PlayerAttack of that type switches its own sphere off after one hit.
    static void HitCollider(SphereCollider sphere, PlayerAttack.AttackType type)
    {
        PlayerAttack attack = sphere.gameObject.AddComponent<PlayerAttack>();
        attack.attackType = type;
        attack.basicAttackSphereCollider = sphere;
        attack.hitTrans = sphere.transform;
        attack.fireworkParticleGameObject = new[] { Prefab("Hit Firework") };
    }

    // Skill 1's bullet: pushed by a force, PlayerBulletSkillAttack with a firework per bullet type.
    static GameObject Bullet()
    {
        GameObject bullet = Prefab("Skill 1 Bullet");
        bullet.AddComponent<Rigidbody>();
        Sphere(bullet, Vector3.zero, 0.5f, true);
        bullet.AddComponent<PlayerBulletSkillAttack>().fireworkParticleGameObject =
            new[] { Prefab("Basic Firework"), Prefab("Skill 1 Firework"), Prefab("Skill 2 Firework") };
        return bullet;
    }

    // A pooled coin or gem (tag = pool tag, PlayerPickUp reads it): one object with the trigger that
    // the player and the DeathZone meet, CoinGemMovement and CoinGemCollider (which hides the object
    // it sits on).
    static GameObject CoinGem(string tag)
    {
        GameObject root = Prefab(tag);
        root.tag = tag;
        Sphere(root, Vector3.zero, 0.5f, true);
        root.AddComponent<CoinGemMovement>();
        root.AddComponent<CoinGemCollider>();
        return root;
    }

    // The treasure that rises where the boss stood: TreasureManager with a sprite per stage.
    static GameObject Treasure()
    {
        GameObject treasure = Prefab("Treasure");
        treasure.AddComponent<SpriteRenderer>();
        var manager = treasure.AddComponent<TreasureManager>();
        manager.sprites = new Sprite[Stages];
        for (int i = 0; i < Stages; i++) manager.sprites[i] = new Sprite { name = "Treasure Sprite " + (i + 1) };
        return treasure;
    }
}
