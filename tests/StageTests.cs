/*
 * Plays GameScene, reached from the title's stage buttons, and checks its timed start, movement,
 * joystick, attacks, player damage, game over and camera. Each test advances Engine time and
 * drives the game through Input axes, Host.Tap, pointer events built by Pointer, and animation
 * events and triggers sent with SendMessage. Most timing checks bracket an event with two runs a
 * few tenths of a second apart. Near compares positions with a tolerance, OnIsland checks a
 * stage's layout, and Turned measures how far the camera swung around the player.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;
using Xunit;

/// <summary>GameScene, reached by the title's stage buttons: stage start, movement, joystick, attacks,
/// player damage, game over, camera.
/// Times in comments are seconds since GameScene opened.</summary>
public class StageTests : SceneTest
{
    /// <summary>
    /// Looked up anew on each read.
    /// </summary>
    static GameObject Obj(string name) => GameObject.Find(name);
    static Transform Player => Obj("Player").transform;
    static Transform Camera => Obj("Main Camera").transform;

    /// <summary>
    /// Compares by distance, so the small drift from physics steps passes within the tolerance.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, was {actual}");

    // Degrees the camera's bearing around centre turned from `before` (clockwise seen from above, as Unity's yaw).
    static float Turned(Vector3 centre, Vector3 before, Vector3 after)
    {
        // Atan2 takes x first, giving a bearing from +z. The difference of two bearings lies
        // between -360 and 360, and adding 540 keeps the % operand positive, so the result falls
        // in -180 to 180. For example, a 350° difference gives 890 % 360 - 180 = -10.
        double a = Math.Atan2(after.x - centre.x, after.z - centre.z) - Math.Atan2(before.x - centre.x, before.z - centre.z);
        return (float)((a * 180.0 / Math.PI + 540.0) % 360.0 - 180.0);
    }

    // Island n shown alone, the player at its spawn point, the hazard and coin points on it.
    static void OnIsland(GameSceneGM gm, int n)
    {
        // Exactly island n is active, and the other three are off.
        Assert.Equal(Enumerable.Range(1, 4).Select(i => i == n), gm.island.Select(i => i.activeSelf));
        Vector3 island = gm.island[n - 1].transform.position;
        // The spawn, hazard and coin points all sit on island n.
        Near(Obj("Player Spawn Point " + n).transform.position, Player.position, 1e-4f);
        Near(island, Obj("ObjectSpawnPoints").transform.position, 1e-4f);
        Near(island, Obj("CoinGemSpawnPoints").transform.position, 1e-4f);
    }

    /// <summary>
    /// press stays at the first touch while position moves, as in a drag.
    /// </summary>
    static PointerEventData Pointer(Vector2 position, Vector2 press) =>
        new PointerEventData { position = position, pressPosition = press };

    // stage start

    [Fact]
    public void StageOneOpensOnIsland1ThenBarBossControlsAndCountdownComeInTurnAndTheTimerCounts()
    {
        GameSceneGM gm = EnterStage();
        OnIsland(gm, 1);
        Assert.Equal("Red Golem", TextOf("Enemy Name"));
        Assert.Equal("Red Golem", gm.enemyNameText[1].text);
        var controls = Get<PlayerMovement>("Player");
        Assert.False(controls.enabled);

        // The timer shows whole seconds since the scene opened: 0:00 at 0.9 s and 0:01 at 1.1 s.
        Engine.Run(0.9f);
        Assert.Equal("0:00", TextOf("Timer"));
        Engine.Run(0.2f);                                    // 1.1
        Assert.Equal("0:01", TextOf("Timer"));
        // The boss health bar appears between 3.9 and 4.1 s. The spawn effect is up before the
        // boss appears between 4.9 and 5.1 s. The effect goes and the controls come on at 6 s, and
        // the countdown text goes off at 8 s.
        Engine.Run(2.8f);                                    // 3.9
        Assert.Null(Obj("Enemy Health Slider"));
        Engine.Run(0.2f);                                    // 4.1
        Assert.NotNull(Obj("Enemy Health Slider"));
        Engine.Run(0.8f);                                    // 4.9
        Assert.False(GameSceneGM.spawned);
        Assert.Null(Obj("Red Golem(Clone)"));
        Assert.NotNull(Obj("Spawn Effect(Clone)"));
        Engine.Run(0.2f);                                    // 5.1
        Assert.True(GameSceneGM.spawned);
        Near(Obj("Enemy Spawn Point 1").transform.position, Obj("Red Golem(Clone)").transform.position, 0.01f);
        Assert.Equal("1500 / 1500", TextOf("Enemy Health Text"));
        Engine.Run(0.8f);                                    // 5.9
        Assert.NotNull(Obj("Spawn Effect(Clone)"));
        Assert.False(controls.enabled);
        Engine.Run(0.2f);                                    // 6.1
        Assert.Null(Obj("Spawn Effect(Clone)"));
        Assert.True(controls.enabled);
        Engine.Run(1.8f);                                    // 7.9
        Assert.True(gm.countDownText.enabled);
        Engine.Run(0.2f);                                    // 8.1
        Assert.False(gm.countDownText.enabled);
        // 65.1 s shows as "1:05", minutes and two-digit seconds.
        Engine.Run(57f);                                     // 65.1
        Assert.Equal("1:05", TextOf("Timer"));
    }

    [Fact]
    public void StageFourOpensOnIsland4WithTheRedDragonAndItsHealth()
    {
        // Stage 4 uses island 4 and the Red Dragon, whose 12000 health is the value the default
        // save holds at index 3.
        GameSceneGM gm = EnterStage(4);
        OnIsland(gm, 4);
        Assert.Equal("Red Dragon", TextOf("Enemy Name"));
        Engine.Run(5.1f);
        Assert.NotNull(Obj("Red Dragon(Clone)"));
        Assert.Equal("12000 / 12000", TextOf("Enemy Health Text"));
    }

    // movement

    [Fact]
    public void HorizontalAxisMovesAndTurnsThePlayerAtItsSpeedOnlyWhileControlsAreOnAndItLives()
    {
        // Speed level 10 gives 7 + 0.08 × 10 = 7.8 units a second.
        EnterStage(1, d => d.speedLV = 10);
        Animator animator = Player.GetComponent<Animator>();
        Vector3 start = Player.position;
        // The axis is held from the start, yet the player stays put until the controls come on at
        // 6 s.
        Input.SetAxis("Horizontal", 1f);
        Engine.Run(5.9f);
        Near(start, Player.position, 1e-4f);                 // controls still off

        Engine.Run(0.2f);                                    // 6.1
        Vector3 from = Player.position;
        Engine.Run(1f);
        Assert.InRange(Player.position.x - from.x, 7.7f, 7.9f);     // 7 + 0.08 * 10
        Assert.InRange(Player.position.z - from.z, -0.01f, 0.01f);
        Assert.True(Player.forward.x > 0.99f, "turned toward +x: " + Player.forward);
        Assert.True(animator.GetBool("Moving"));
        Assert.False(animator.GetBool("Idle"));
        Assert.Equal(1f, animator.GetFloat("Input X"));

        Input.SetAxis("Horizontal", 0f);
        Engine.Step();
        Assert.True(animator.GetBool("Idle"));
        Assert.False(animator.GetBool("Moving"));

        Assert.True(Host.Tap("Attack"));                     // acting: 4 + 0.08 * 10
        Input.SetAxis("Horizontal", 1f);
        from = Player.position;
        Engine.Run(1f);
        Assert.InRange(Player.position.x - from.x, 4.7f, 4.9f);

        // DeadPlayer stops movement even though the axis is still held.
        Player.GetComponent<PlayerMovement>().DeadPlayer();
        from = Player.position;
        Engine.Run(0.5f);
        Near(from, Player.position, 1e-4f);
    }

    // joystick

    [Fact]
    public void JoystickPressAndDragSetItsDirectionAndKnobDriveThePlayerAndReleaseRecentres()
    {
        EnterStage();
        Engine.Run(6.1f);
        var pad = Get<JoystickManager>("Joystick");
        var knob = (RectTransform)Obj("Joystick Knob").transform;
        Vector2 centre = pad.transform.position;

        Vector2 press = centre + new Vector2(50f, 0f);
        // A press 50 px right of centre reads 0.5, half of the knob's 100 px reach.
        pad.OnPointerDown(Pointer(press, press));
        Assert.Equal((0.5f, 0f), (pad.x, pad.y));
        // A drag to (300, 300) is clamped to length 1, and the knob stops 100 px out along the
        // diagonal, 70.71 on each axis.
        pad.OnDrag(Pointer(centre + new Vector2(300f, 300f), press));
        Assert.Equal(1f, pad.inputDirection.magnitude, 3);
        Near(new Vector2(70.71f, 70.71f), knob.anchoredPosition, 0.05f);

        Input.SetAxis("Horizontal", -1f);                    // the keyboard waits while the joystick is held
        Vector3 from = Player.position;
        Engine.Run(0.5f);
        // In 0.5 s at 7 a second the player covers 3.5 along the diagonal, about 2.47 on each
        // axis.
        Vector3 moved = Player.position - from;
        Assert.InRange(moved.x, 2.3f, 2.6f);                 // 7 a second, diagonally up the pad
        Assert.InRange(moved.z, 2.3f, 2.6f);

        // Release zeroes the pad and the knob and hands control back to the keyboard axis.
        pad.OnPointerUp(Pointer(centre, centre));
        Assert.Equal((0f, 0f), (pad.x, pad.y));
        Assert.Equal(Vector3.zero, pad.inputDirection);
        Assert.Equal(Vector2.zero, knob.anchoredPosition);
        from = Player.position;
        Engine.Run(0.5f);
        Assert.True(Player.position.x < from.x - 3f, "back on the keyboard");
    }

    // attacks, skills, roll, cooldown fills

    [Fact]
    public void BasicAttackSwingsOnceDisablesItsButtonForItsCooldownAndItsEventsDriveTheHitCollider()
    {
        EnterStage();
        Engine.Run(6.1f);
        GameObject player = Player.gameObject;
        Animator animator = player.GetComponent<Animator>();
        var movement = player.GetComponent<PlayerMovement>();
        var hitCollider = Get<SphereCollider>("Weapon Hit Collider");
        var fill = Get<Image>("Attack Fill");
        string[] swings = { "Attack", "Attack2", "Attack3" };

        // The tap picks exactly one of the three swing animations.
        Assert.True(Host.Tap("Attack"));
        Assert.Single(swings, animator.GetBool);
        Assert.False(Host.Tap("Attack"));                    // disabled
        Engine.Step();
        // The fill rises from 0 over the 1.3 s cooldown: about half at 0.64 s, and full once the
        // button is back, between 1.26 and 1.36 s.
        Assert.InRange(fill.fillAmount, 0f, 0.05f);
        Engine.Run(0.64f);
        Assert.InRange(fill.fillAmount, 0.45f, 0.55f);
        Engine.Run(0.6f);                                    // 1.26 s after the press
        Assert.False(movement.attackBtn.enabled);
        Engine.Run(0.1f);
        Assert.True(movement.attackBtn.enabled);
        Assert.Equal(1f, fill.fillAmount);

        Assert.True(Host.Tap("Attack"));                     // still swinging: nothing happens
        Assert.True(movement.attackBtn.enabled);
        Engine.Step();
        Assert.Equal(1f, fill.fillAmount);

        // The hit collider is on only between BasicAttackEnableCollider and EndOfBasicAttack. The
        // end event also clears acting and the swing flags and sets Idle.
        Assert.False(hitCollider.enabled);
        player.SendMessage("AnimationEvent", "BasicAttackEnableCollider");
        Assert.True(hitCollider.enabled);
        player.SendMessage("AnimationEvent", "EndOfBasicAttack");
        Assert.False(hitCollider.enabled);
        Assert.False(movement.acting);
        Assert.DoesNotContain(swings, animator.GetBool);
        Assert.True(animator.GetBool("Idle"));
        Assert.True(Host.Tap("Attack"));                     // free again: a new swing
        Assert.False(movement.attackBtn.enabled);
    }

    [Fact]
    public void SkillsAndRollDoTheirPartOnTheirAnimationEventsAndWaitOutTheirCooldowns()
    {
        // Intelligence level 4 sets the skill 1 cooldown that the end of this test checks.
        EnterStage(1, d => d.intelligenceLV = 4);
        Engine.Run(6.1f);
        GameObject player = Player.gameObject;
        var movement = player.GetComponent<PlayerMovement>();
        var body = player.GetComponent<Rigidbody>();
        Player.rotation = Quaternion.Euler(0f, 90f, 0f);     // facing +x

        // Skill 1: a bullet from the bullet point, pushed along the facing, gone after 1.1 s
        Assert.True(Host.Tap("Skill 1"));
        Assert.False(movement.skillAttack1Btn.enabled);
        player.SendMessage("AnimationEvent", "SpawnSkillAttackOneBullet");
        GameObject bullet = Obj("Skill 1 Bullet(Clone)");
        Near(Obj("Bullet Start Point").transform.position, bullet.transform.position, 1e-4f);
        // The bullet starts at Bullet Start Point and flies along the facing, +x here.
        Assert.True(bullet.GetComponent<Rigidbody>().velocity.normalized.x > 0.999f);
        Assert.Equal(PlayerBulletSkillAttack.BulletType.Skill1, bullet.GetComponent<PlayerBulletSkillAttack>().bulletType);
        // The bullet lives between 1.0 and 1.2 s.
        Engine.Run(1f);
        Assert.NotNull(Obj("Skill 1 Bullet(Clone)"));
        Engine.Run(0.2f);
        Assert.Null(Obj("Skill 1 Bullet(Clone)"));
        player.SendMessage("AnimationEvent", "EndOfSkillAttackOne");
        Assert.False(movement.acting);

        // Skill 2: a dash forward with its effect, its collider on and off by events
        var skill2 = Get<SphereCollider>("Skill 2 Hit Collider");
        Assert.True(Host.Tap("Skill 2"));
        Vector3 before = body.velocity;
        player.SendMessage("AnimationEvent", "SkillAttackTwoDashFoward");
        // The dash adds over 39 to the x velocity, along the facing.
        Assert.True((body.velocity - before).x > 39f);
        Assert.NotNull(Obj("Dash Effect(Clone)"));
        player.SendMessage("AnimationEvent", "SkillAttackTwoEnableCollider");
        Assert.True(skill2.enabled);
        player.SendMessage("AnimationEvent", "SkillAttackTwoDisableCollider");
        Assert.False(skill2.enabled);
        player.SendMessage("AnimationEvent", "EndOfSkillAttackTwo");
        Assert.False(movement.acting);

        // Roll: unhittable until the middle, pushed at the start, free at the end, 3.5 s cooldown
        Assert.True(Host.Tap("Roll"));
        // The player is unhittable from the tap until MiddleOfRoll.
        Assert.False(PlayerHealth.hitable);
        before = body.velocity;
        player.SendMessage("AnimationEvent", "StartOfRoll");
        Assert.True((body.velocity - before).x > 29f);
        Assert.NotNull(Obj("Roll Effect(Clone)"));
        player.SendMessage("AnimationEvent", "MiddleOfRoll");
        Assert.True(PlayerHealth.hitable);
        player.SendMessage("AnimationEvent", "EndOfRoll");
        Assert.False(movement.acting);
        // The roll button comes back between 3.4 and 3.6 s, its 3.5 s cooldown.
        Engine.Run(3.4f);
        Assert.False(movement.dashBtn.enabled);
        Engine.Run(0.2f);
        Assert.True(movement.dashBtn.enabled);

        // Skill 1 was pressed 4.8 s ago; its button waits 40 - 0.5 * 4 = 38 s in all
        Engine.Run(33f);
        Assert.False(movement.skillAttack1Btn.enabled);
        Engine.Run(0.4f);
        Assert.True(movement.skillAttack1Btn.enabled);
    }

    // player damage

    [Fact]
    public void HitsTakeTheHealthDownIconByIconWithTumbleFlashKnockbackAndShakeUntilDeath()
    {
        EnterStage();
        Engine.Run(8f);                                      // the camera has caught up with the hero
        GameObject player = Player.gameObject;
        var health = player.GetComponent<PlayerHealth>();
        var movement = player.GetComponent<PlayerMovement>();
        Animator animator = player.GetComponent<Animator>();

        // A hit takes one heart and hides the highest icon still shown, index 2 here.
        health.Hit(1, Vector3.back);
        Assert.Equal(2, health.health);
        Assert.False(health.healthIcon[2].activeSelf);
        Assert.True(health.healthIcon[1].activeSelf);
        Assert.True(movement.tumbled);
        Assert.True(animator.GetBool("Tumble"));
        Assert.False(PlayerHealth.hitable);
        Assert.True(health.redPanel.activeSelf);
        Assert.True(player.GetComponent<Rigidbody>().velocity.z < -20f);   // knocked back along the hit
        // The red flash lasts under 0.25 s.
        Engine.Run(0.25f);
        Assert.False(health.redPanel.activeSelf);

        health.Hit(1, Vector3.back);                         // tumbling: unhittable
        Assert.Equal(2, health.health);
        // EndOfRevive ends the tumble and makes the player hittable again.
        player.SendMessage("AnimationEvent", "EndOfRevive");
        Assert.True(PlayerHealth.hitable);
        Assert.False(movement.tumbled);
        Engine.Run(3f);                                      // knockback over, camera at rest again

        Vector3 rest = Camera.position;
        // A zero direction gives no knockback, so any camera movement here is the shake.
        health.Hit(1, Vector3.zero);
        Assert.Equal(1, health.health);
        Assert.False(health.healthIcon[1].activeSelf);
        float drift = 0f;
        // The largest distance from rest over 40 frames must pass 0.5, and afterwards the camera
        // must be back within 0.01.
        for (int i = 0; i < 40; i++) { Engine.Step(); drift = Math.Max(drift, Vector3.Distance(rest, Camera.position)); }
        Assert.True(drift > 0.5f, "the camera shakes: " + drift);
        Near(rest, Camera.position, 0.01f);                  // and comes back

        player.SendMessage("AnimationEvent", "EndOfRevive");
        // The last heart ends it: the dead face icon shows, alive becomes false, Death plays and
        // the game is over.
        health.Hit(1, Vector3.back);
        Assert.Equal(0, health.health);
        Assert.False(health.healthIcon[0].activeSelf);
        Assert.False(health.LuFaceIconEyesAlive.activeSelf);
        Assert.True(health.LuFaceIconEyesDead.activeSelf);
        Assert.False(PlayerMovement.alive);
        Assert.True(animator.GetBool("Death"));
        Assert.True(GameSceneGM.gameover);
    }

    [Fact]
    public void AWonStageTakesNoHitAndTheDeathZoneEndsTheGameOnlyOnce()
    {
        EnterStage();
        Engine.Run(6.1f);
        GameObject player = Player.gameObject;
        var health = player.GetComponent<PlayerHealth>();
        // While victory is set, a hit takes nothing.
        GameSceneGM.victory = true;
        health.Hit(1, Vector3.back);
        Assert.Equal(3, health.health);
        Assert.True(health.healthIcon[2].activeSelf);
        GameSceneGM.victory = false;

        Collider deathZone = Get<Collider>("DeathZone");
        // The death zone clears every icon at once, whatever the hearts.
        player.SendMessage("OnTriggerEnter", deathZone);
        Assert.All(health.healthIcon, icon => Assert.False(icon.activeSelf));
        Assert.True(health.LuFaceIconEyesDead.activeSelf);
        Assert.True(GameSceneGM.gameover);
        Assert.Equal(1, ReadSave().totalDeath);
        // A second entry is ignored, and totalDeath stays 1.
        player.SendMessage("OnTriggerEnter", deathZone);
        Assert.Equal(1, ReadSave().totalDeath);
    }

    // game over

    [Fact]
    public void GameOverSavesDeathAndTimeAtOnceClosesInStopsTheMusicAndDropsThePanelAtFiveSeconds()
    {
        // After 7.1 s the timer reads 7, so totalTime becomes 100 + 7 = 107 and totalDeath 2 + 1 =
        // 3.
        GameSceneGM gm = EnterStage(1, d => { d.totalDeath = 2; d.totalTime = 100; });
        Engine.Run(7.1f);                                    // timer 7
        GameObject player = Player.gameObject;
        foreach (string kind in new[] { "Coin", "Gem" })     // one of each picked up this game
            player.SendMessage("OnTriggerEnter",
                ObjectPoolingManager.instance.SpawnFromPool(kind, Player.position, Quaternion.identity).GetComponent<Collider>());
        // The playing music is the single enabled track, and GameOver must stop it at once.
        AudioSource music = gm.audioManager.backgroundMusic.Single(m => m.enabled);
        music.Play();

        gm.GameOver();
        PlayerData saved = ReadSave();
        Assert.Equal(3, saved.totalDeath);
        Assert.Equal(107, saved.totalTime);
        Assert.True(GameSceneGM.gameover);
        Assert.False(music.isPlaying);

        AudioSource sound = gm.audioManager.gameoverSound;
        // The game over sound starts between 0.9 and 1.1 s after GameOver.
        Engine.Run(0.9f);
        Assert.False(sound.isPlaying);
        Engine.Run(0.2f);                                    // 1.1 s after GameOver
        Assert.True(sound.isPlaying);
        Engine.Run(1.9f);                                    // 3.0
        // By 3 s the camera sits at the closeup offset from the player.
        Near(Player.position + gm.cameraManager.closeupOffset, Camera.position, 0.1f);
        Engine.Run(1.9f);                                    // 4.9
        // At 5 s the controller canvas gives way to the game over panel, which reaches Center by
        // 5.6 s.
        Assert.True(gm.controllerCanvas.activeSelf);
        Assert.False(gm.gameOverPanel.activeSelf);
        Engine.Run(0.2f);                                    // 5.1
        Assert.False(gm.controllerCanvas.activeSelf);
        Assert.True(gm.gameOverPanel.activeSelf);
        Engine.Run(0.5f);
        Near(Obj("Center").transform.position, gm.gameOverPanel.transform.position, 1e-3f);
        // The panel shows this game's pickups: 8 from one stage-1 coin, and 1 gem.
        Assert.Equal("8", TextOf("Game Over Coins"));
        Assert.Equal("1", TextOf("Game Over Gems"));
    }

    // camera

    [Fact]
    public void CameraFacesTheHeroThenFollowsSlowlyThenFullyAndTheViewpointButtonCyclesAndSaves()
    {
        GameSceneGM gm = EnterStage();
        CameraManager cam = gm.cameraManager;
        // Until 2 s the camera sits at facingOffSet and looks at the hero.
        Engine.Run(1.9f);
        Near(Player.position + cam.facingOffSet, Camera.position, 0.01f);
        Assert.True(Vector3.Dot(Camera.forward, (Player.position - Camera.position).normalized) > 0.999f);

        Engine.Run(3f);                                      // 4.9: 3 s at the slow speed
        Assert.InRange(Vector3.Distance(Player.position + cam.offsets[0], Camera.position), 5f, 15f);
        Engine.Run(1.1f);                                    // 6.0: 1 s at full speed
        Assert.InRange(Vector3.Distance(Player.position + cam.offsets[0], Camera.position), 0f, 1f);

        string[] shown = { "2", "3", "4", "1" };
        for (int i = 0; i < 4; i++)
        {
            // Each tap moves to the next of four viewpoints and shows its number from 1. The index
            // from 0 is stored with ObscuredPrefs, and reading -1 would mean nothing was stored.
            Assert.True(Host.Tap("View Point"));
            Assert.Equal(shown[i], TextOf("View Point Text"));
            Assert.Equal((i + 1) % 4, ObscuredPrefs.GetInt("offsetIndex", -1));
            if (i == 0 || i == 2)                            // viewpoints 2 and 4 (the one aiming above the hero)
            {
                Engine.Run(2f);
                Near(Player.position + cam.offsets[i + 1], Camera.position, 0.05f);
                Vector3 aim = Player.position + (i == 2 ? new Vector3(0f, 2f, 0f) : Vector3.zero);
                Assert.True(Vector3.Dot(Camera.forward, (aim - Camera.position).normalized) > 0.9999f);
            }
        }
    }

    [Fact]
    public void DragLeftOrRightOnTheRotationAreaTurnsTheCameraAroundThePlayerAndLettingGoFollowsAgain()
    {
        GameSceneGM gm = EnterStage();
        // By 8 s the camera has settled at offsets[0].
        Engine.Run(8f);
        CameraManager cam = gm.cameraManager;
        var area = Get<CameraRotationUIManager>("Camera Rotation Area");
        Vector3 player = Player.position;
        Vector3 follow = player + cam.offsets[0];
        Near(follow, Camera.position, 0.01f);
        float distance = Vector3.Distance(player, Camera.position);
        Vector2 press = Obj("Camera Rotation Area").transform.position;

        area.OnPointerDown(Pointer(press, press));           // up, then down: nothing turns
        area.OnDrag(Pointer(press + new Vector2(10f, 200f), press));
        Engine.Run(0.3f);
        area.OnDrag(Pointer(press + new Vector2(-10f, -200f), press));
        Engine.Run(0.3f);
        Near(follow, Camera.position, 0.01f);
        area.OnEndDrag(Pointer(press + new Vector2(-10f, -200f), press));

        area.OnPointerDown(Pointer(press, press));           // right: rotateSpeed degrees a second
        area.OnDrag(Pointer(press + new Vector2(200f, 30f), press));
        Vector3 before = Camera.position;
        Engine.Run(1f);
        // One second of dragging right turns the camera by rotateSpeed degrees, within 2. It keeps
        // its distance and height and still faces the player.
        Assert.InRange(Turned(player, before, Camera.position), cam.rotateSpeed - 2f, cam.rotateSpeed + 2f);
        Assert.Equal(distance, Vector3.Distance(player, Camera.position), 2);
        Assert.Equal(follow.y, Camera.position.y, 2);
        Assert.True(Vector3.Dot(Camera.forward, (player - Camera.position).normalized) > 0.999f, "still looking at the player");

        area.OnDrag(Pointer(press + new Vector2(-200f, -30f), press));   // back left, same press
        before = Camera.position;
        Engine.Run(0.5f);
        // Half a second of dragging left turns it back half as far.
        Assert.InRange(Turned(player, before, Camera.position), -cam.rotateSpeed / 2 - 2f, -cam.rotateSpeed / 2 + 2f);
        Assert.Equal(distance, Vector3.Distance(player, Camera.position), 2);

        area.OnEndDrag(Pointer(press + new Vector2(-200f, -30f), press));      // let go
        // Within 2 s of letting go the camera is back at the follow offset.
        Engine.Run(2f);
        Near(follow, Camera.position, 0.05f);
    }
}
