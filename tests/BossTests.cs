/*
 * Drives each stage's boss through whole attacks in GameScene and checks what can be observed:
 * animator flags, agent speed and destination, marker and damage-collider clones found by name
 * with their positions and scales, and player health. BossOut opens a stage and returns the boss's
 * AI once it is out. Now measures from that opening, so the timing asserts read as seconds since
 * the scene opened. Each test forces the coming attack by writing randomNumber, then sends the
 * clip events itself, in the order the clip would raise them. HitsThePlayer, OnPoints, All, Near
 * and Angle are internal static and are reused by HazardTests.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>
/// The bosses on their stages (1 Red Golem, 2 Blue Golem, 3 Pink Queen Worm, 4 Red Dragon).
/// The host sends the clips' events and the physics' contacts. Times are seconds since GameScene opened;
/// a boss appears at 5 s. The hazards are in HazardTests.
/// </summary>
public class BossTests : SceneTest
{
    /// <summary>
    /// Time.time recorded right after EnterStage; Now subtracts it, so Now is about 5.1 when
    /// BossOut returns.
    /// </summary>
    float opened;

    /// <summary>Taps "Stage N" on the title, runs until the boss has appeared and started, and returns its AI.</summary>
    T BossOut<T>(int stage) where T : MonoBehaviour
    {
        EnterStage(stage);
        // Recorded after EnterStage returns, so Now is 0 at this point.
        opened = Time.time;
        // 0.1 s past the 5 s appearance, so the boss is out but still in its first idle.
        Engine.Run(5.1f);
        T boss = GameObject.FindGameObjectWithTag("Enemy").GetComponent<T>();
        // The boss has not left its spawn point yet; 1e-3 allows only rounding.
        Near(GameObject.Find("Enemy Spawn Point " + stage).transform.position, boss.transform.position, 1e-3f);
        Assert.True(Anim(boss).GetBool("idle"));
        Assert.False(Anim(boss).GetBool("move"));
        return boss;
    }

    float Now => Time.time - opened;

    internal static Transform Player => GameObject.Find("Player").transform;
    internal static Collider PlayerBody => Player.GetComponent<SphereCollider>();
    internal static int Health => Player.GetComponent<PlayerHealth>().health;
    static Animator Anim(Component boss) => boss.GetComponent<Animator>();
    static NavMeshAgent Agent(Component boss) => boss.GetComponent<NavMeshAgent>();
    static EnemyHealth BossHealth(Component boss) => boss.GetComponent<EnemyHealth>();
    static GameObject Obj(string name) => GameObject.Find(name);
    /// <summary>
    /// Every object with exactly that name, gathered through its Transform, so all clones of one
    /// prefab are returned where Find gives one. Callers count or sort the result rather than rely
    /// on its order.
    /// </summary>
    internal static GameObject[] All(string name) =>
        UnityEngine.Object.FindObjectsOfType<Transform>().Where(t => t.name == name).Select(t => t.gameObject).ToArray();

    internal static void Near(Vector3 expected, Vector3 actual, float tolerance) =>
        Assert.True(Vector3.Distance(expected, actual) <= tolerance, $"expected {expected}, was {actual}");

    /// <summary>Degrees between two directions on the ground.</summary>
    internal static float Angle(Vector3 a, Vector3 b)
    {
        // a and b are struct copies, so zeroing y here flattens only the local values: (1, 5, 0)
        // and (0, 0, 1) give 90.
        a.y = b.y = 0f;
        // The clamp keeps Acos defined when rounding pushes the dot of two unit vectors just past
        // 1 or -1.
        return (float)(Math.Acos(Mathf.Clamp(Vector3.Dot(a.normalized, b.normalized), -1f, 1f)) * 180.0 / Math.PI);
    }

    internal static void RunUntil(Func<bool> done, float limit, string what)
    {
        // done is checked before each step, so a condition already true costs no step. t counts
        // 0.02 per Engine.Step, so a limit of 3 allows about 150 steps before the assert fails.
        for (float t = 0f; !done(); t += 0.02f)
        {
            Assert.True(t < limit, what + " within " + limit + " s");
            Engine.Step();
        }
    }

    /// <summary>The clip's event on the boss: AttackAnimationEvent, or the dragon's AnimationEvent.</summary>
    static void Event(Component boss, string name) =>
        boss.gameObject.SendMessage(boss is RedDragonMovement ? "AnimationEvent" : "AttackAnimationEvent", name);

    /// <summary>From the ray point to the surface of the player's ray collider (radius 1.5).</summary>
    static float Gap(Transform rayPoint) =>
        Vector3.Distance(rayPoint.position, Obj("Player Ray Collider").transform.position + Vector3.up * Bosses.RayHeight) - 1.5f;

    /// <summary>The idle lasts attackDelayTime, then the next decision (every `tick` s) moves the boss
    /// at `speed` toward the player.</summary>
    void ChasesAfter(Component boss, float appearedPlusDelay, float tick, float speed)
    {
        Vector3 from = boss.transform.position;
        RunUntil(() => Anim(boss).GetBool("move"), 6f, "moving");
        // appearedPlusDelay is the 5 s appearance plus the idle: 8 for the red golem means a 3 s
        // delay. The move must start by the first decision tick after that, with 0.1 s slack.
        Assert.InRange(Now, appearedPlusDelay, appearedPlusDelay + tick + 0.1f);
        Assert.False(Anim(boss).GetBool("idle"));
        // On the frame move is first set, the boss is still where it stood during the idle.
        Near(from, boss.transform.position, 1e-3f);
        Assert.Equal(speed, Agent(boss).speed);
        // The destination is the player's own position, not a point near it.
        Near(Player.position, Agent(boss).destination, 1e-3f);
        Engine.Run(0.2f);
        // Straight-line expectation: at speed 6 for 0.2 s the boss covers 1.2 toward the player.
        // The 0.05 tolerance absorbs the stepped movement.
        Near(from + (Player.position - from).normalized * speed * 0.2f, boss.transform.position, 0.05f);
    }

    /// <summary>The attack starts when the ray meets the player within range: the agent stops.</summary>
    static void AttacksInRange(Component boss, string attack, Transform rayPoint, float range, float step)
    {
        // step is speed times tick, the walk between two decisions (red golem 6 × 0.4 = 2.4). So
        // when the attack starts, the gap is inside the range by no more than one decision's walk.
        RunUntil(() => Anim(boss).GetBool(attack), 3f, attack);
        Assert.InRange(Gap(rayPoint), range - step, range);
        Assert.False(Anim(boss).GetBool("move"));
        // Once attacking, the boss neither flags move nor drifts over the next 0.5 s.
        Vector3 at = boss.transform.position;
        Engine.Run(0.5f);
        Near(at, boss.transform.position, 1e-3f);
    }

    /// <summary>A marker (or damage collider) of that name at that spot and size.</summary>
    static GameObject Placed(string name, Vector3 at, float width, Component parent = null)
    {
        GameObject obj = Obj(name);
        Assert.True(obj != null, name + " missing");
        Near(at, obj.transform.position, 1e-3f);
        // A width of 0 skips the scale check; markers and damage colliders are flat discs 0.2 high
        // with equal x and z.
        if (width > 0f) Near(new Vector3(width, 0.2f, width), obj.transform.localScale, 1e-4f);
        // Assert.Same on the transform: the clone is a child of the boss, so it follows the boss's
        // transform.
        if (parent != null) Assert.Same(parent.transform, obj.transform.parent);
        return obj;
    }

    /// <summary>The physics' part: the player enters the damage collider (EnemyAttack); 3 -> 2 and it is gone.</summary>
    internal static void HitsThePlayer(GameObject damage)
    {
        Assert.Equal(3, Health);
        // Calls OnTriggerEnter on the damage object with the player's sphere collider, as a
        // physics contact would.
        damage.SendMessage("OnTriggerEnter", PlayerBody);
        Assert.Equal(2, Health);
        // The damage object goes only after a step. A destroyed Unity object compares equal to
        // null, which is what the last assert relies on.
        Engine.Step();
        Assert.True(damage == null, "the damage collider stays");
    }

    /// <summary>Indices of the points under the named clones (-1 when a clone is on none).</summary>
    internal static int[] OnPoints(string clone, Transform[] points) =>
        All(clone).Select(g => Array.FindIndex(points, p => Vector3.Distance(p.position, g.transform.position) < 1e-3f)).ToArray();

    // ---------- one attack per boss, from appearing to the damage ----------

    [Fact]
    public void RedGolemIdlesChasesAtSpeed6AndPunchesTheSpotThePlayerStoodOn()
    {
        var golem = BossOut<RedGolemMovement>(1);
        golem.randomNumber = 0;                                        // punch, range 4
        Player.position += new Vector3(0f, 0f, -1.6f);                 // decisions at gaps 14.1 .. 6.9, 4.5 (out of range), 2.1
        // The move starts between 8 and 8.5 s: the 5 s appearance, a 3 s idle, then the next 0.4 s
        // tick.
        ChasesAfter(golem, 8f, 0.4f, 6f);
        // 2.4 is the red golem's walk per decision, matching the gaps listed above.
        AttacksInRange(golem, "punchAttack", golem.rayShootPosition, 4f, 2.4f);
        Assert.False(Agent(golem).enabled);
        // The player has not moved since the punch began, so this is the spot the marker was laid
        // on.
        Vector3 spot = Player.position;
        Placed("RoundTarget(Clone)", spot, 10f);

        Event(golem, "PunchAttackEnable");
        Placed("Explosion(Clone)", golem.attackPoint.position, 0f, golem);
        HitsThePlayer(Placed("RoundAttackCollider(Clone)", spot, 10f, golem));
        Engine.Run(1f);                                                // 1.52 s after the marker came
        // The marker lives less than 1.52 s even though nothing in the test removes it.
        Assert.Null(Obj("RoundTarget(Clone)"));
    }

    [Fact]
    public void BlueGolemChasesAtSpeed9AndItsShockWaveSendsATornadoAt15ThatHitsThePlayer()
    {
        var golem = BossOut<BlueGolemMovement>(2);
        golem.randomNumber = 2;                                        // shock wave, range 12
        // 7.5 s is 5 s plus a 2.5 s idle, with decisions every 0.25 s; 9 × 0.25 = 2.25 is the step
        // passed below.
        ChasesAfter(golem, 7.5f, 0.25f, 9f);
        AttacksInRange(golem, "shockWaveAttack", golem.rayShootPosition, 12f, 2.25f);
        Placed("LineTarget(Clone)", golem.transform.position, 0f, golem);

        Event(golem, "ShockWaveAttackEnable");
        GameObject tornado = Placed("TornadoBlast(Clone)", golem.transform.position, 0f);
        Engine.Run(0.4f);
        // 6 units in 0.4 s is the tornado's 15 units per second along the golem's forward.
        Near(golem.transform.position + golem.transform.forward * 6f, tornado.transform.position, 0.05f);
        Engine.Run(0.7f);                                              // 1.6 s after the marker came
        Assert.Null(Obj("LineTarget(Clone)"));
        // The tornado outlasts the line marker, and it is itself the damage object the player
        // meets.
        HitsThePlayer(tornado);

        Event(golem, "ShockWaveAttackEnable");                         // one that meets nothing
        Engine.Run(4.9f);
        // A tornado that touches nothing is destroyed between 4.9 and 5.1 s after it spawns.
        Assert.NotNull(Obj("TornadoBlast(Clone)"));
        Engine.Run(0.2f);
        Assert.Null(Obj("TornadoBlast(Clone)"));
    }

    [Fact]
    public void PinkQueenWormChasesAtSpeed8AndItsFireBlastFliesAt30IntoThePlayer()
    {
        var worm = BossOut<PinkQueenWormMovement>(3);
        worm.randomNumber = 1;                                         // fire blast, range 25
        // The horizontal distance is sqrt(15² + 28²) ≈ 31.8 from the worm.
        Player.position = worm.transform.position + new Vector3(-15f, 0f, -28f);  // a far corner: out of range
        // The move starts at 8 s and decisions come every 0.5 s; 8 × 0.5 = 4 is the step passed
        // below.
        ChasesAfter(worm, 8f, 0.5f, 8f);
        AttacksInRange(worm, "fireBlastAttack", worm.rayShootPosition, 25f, 4f);
        Assert.False(Agent(worm).enabled);
        Placed("LineTarget(Clone)", worm.transform.position + Vector3.up, 0f, worm);

        // Extended raises fireBlastAttackExtended, and Enable lowers it again as it launches the
        // blast.
        Event(worm, "FireBlastAttackExtended");
        Assert.True(Anim(worm).GetBool("fireBlastAttackExtended"));
        Event(worm, "FireBlastAttackEnable");
        Assert.False(Anim(worm).GetBool("fireBlastAttackExtended"));
        GameObject blast = Placed("FireBlast(Clone)", worm.fireBlastSpawnPoint.position, 0f);
        Engine.Run(0.3f);
        // 9 units in 0.3 s is 30 units per second along the worm's forward, starting from the
        // spawn point.
        Near(worm.fireBlastSpawnPoint.position + worm.transform.forward * 9f, blast.transform.position, 0.05f);
        HitsThePlayer(blast);
    }

    [Fact]
    public void RedDragonChasesAtSpeed5AndBitesTheSpotThePlayerStoodOn()
    {
        var dragon = BossOut<RedDragonMovement>(4);
        dragon.randomNumber = 1;                                       // bite, range 9
        Player.position += new Vector3(0f, 0f, -2f);                   // out of range, ahead
        // A 5 s idle (start at 10 s) and 0.5 s ticks at speed 5, so the step below is 2.5.
        ChasesAfter(dragon, 10f, 0.5f, 5f);
        AttacksInRange(dragon, "biteAttack", dragon.rayShootPosition, 9f, 2.5f);
        Assert.False(Agent(dragon).enabled);
        Vector3 spot = Player.position;
        // The bite's disc is 13 wide, against 10 for the golems' punch.
        Placed("RoundTarget(Clone)", spot, 13f);

        Event(dragon, "BiteAttackEnable");
        Placed("Explosion(Clone)", dragon.biteAttackPoint.position, 0f, dragon);
        HitsThePlayer(Placed("RoundAttackCollider(Clone)", spot, 13f, dragon));
    }

    // ---------- the other attacks, and the rules the loop rests on ----------

    [Fact]
    public void RedGolemSpinsThenTurnIdleClearsItsColliderRollsWaitsAndAtHalfHealthChasesAt9()
    {
        var golem = BossOut<RedGolemMovement>(1);
        golem.randomNumber = 1;                                        // spin, range 5
        RunUntil(() => Anim(golem).GetBool("spinAttack"), 5f, "spin");
        // No chase happens here: the spin range of 5, less the red golem's 2.4 step, bounds the
        // gap.
        Assert.InRange(Gap(golem.rayShootPosition), 2.6f, 5f);
        Vector3 centre = golem.transform.position;
        Placed("RoundTarget(Clone)", centre, 18f);
        Event(golem, "SpinAttackEffect");
        Placed("Rune(Clone)", golem.runeSpawnPoint.position, 0f, golem);
        Event(golem, "SpinAttackEnable");
        GameObject spin = Placed("RoundAttackCollider(Clone)", centre, 18f, golem);

        // -1 is neither attack index, so the InRange check after TurnIdle shows TurnIdle rolled a
        // new attack.
        golem.randomNumber = -1;
        // Half of maxHealth, so the next chase must use the faster speed checked at the end (9
        // against 6).
        BossHealth(golem).currentHealth = BossHealth(golem).maxHealth / 2f;
        Event(golem, "TurnIdle");
        float idled = Now, delay = golem.attackDelayTime;
        // The delay TurnIdle leaves lies between 2.5 and 3.5 s, and the next move must come within
        // 0.5 s after it.
        Assert.InRange(delay, 2.5f, 3.5f);
        Assert.True(Anim(golem).GetBool("idle"));
        Assert.False(Anim(golem).GetBool("spinAttack"));
        Assert.InRange(golem.randomNumber, 0, 1);
        Engine.Step();
        Assert.True(spin == null, "the spin's collider outlives the attack");

        Player.position += new Vector3(0f, 0f, -10f);                 // out of reach
        RunUntil(() => Anim(golem).GetBool("move"), 4f, "moving again");
        Assert.InRange(Now - idled, delay, delay + 0.5f);
        Assert.True(Agent(golem).enabled);
        Assert.Equal(9f, Agent(golem).speed);
        Near(Player.position, Agent(golem).destination, 1e-3f);
    }

    [Fact]
    public void BlueGolemPunchesAndAnUnknownEventIdlesItWithoutARollSoAtHalfHealthItPunchesAgainAt11()
    {
        var golem = BossOut<BlueGolemMovement>(2);
        golem.randomNumber = 0;                                        // punch, range 4
        RunUntil(() => Anim(golem).GetBool("punchAttack"), 5f, "punch");
        // The lower bound is the punch range of 4 less the blue golem's 2.25 step.
        Assert.InRange(Gap(golem.rayShootPosition), 1.75f, 4f);
        Assert.False(Agent(golem).enabled);
        Vector3 spot = Player.position;
        Placed("RoundTarget(Clone)", spot, 10f);
        Event(golem, "PunchAttackEnable");
        Placed("Explosion(Clone)", golem.attackPoint.position, 0f, golem);
        GameObject punch = Placed("RoundAttackCollider(Clone)", spot, 10f, golem);

        BossHealth(golem).currentHealth = BossHealth(golem).maxHealth / 2f;
        UnityEngine.Random.InitState(2);                               // a roll now would give 2
        // An event name the golem does not handle still ends the attack and returns it to idle. It
        // keeps randomNumber at 0 instead of rolling the 2 seeded above.
        Event(golem, "NoSuchEvent");
        Assert.True(Anim(golem).GetBool("idle"));
        Assert.False(Anim(golem).GetBool("punchAttack"));
        Assert.Equal(0, golem.randomNumber);
        Engine.Step();
        Assert.True(punch == null, "the punch's collider outlives the attack");

        RunUntil(() => Anim(golem).GetBool("punchAttack"), 4f, "the same attack again");
        // At half health the blue golem chases at 11 instead of 9.
        Assert.Equal(11f, Agent(golem).speed);
    }

    [Fact]
    public void PinkQueenWormTurnsToThePlayerToRaiseWormsOnEightPointsThenARuneAnnouncesItsBite()
    {
        var worm = BossOut<PinkQueenWormMovement>(3);
        worm.randomNumber = 0;                                         // worms: no ray
        Player.position = worm.transform.position + new Vector3(10f, 0f, -10f);
        RunUntil(() => Anim(worm).GetBool("spawnWormAttack"), 4f, "worm attack");
        // With no ray check, the worm attack starts at the first 0.5 s tick after the 3 s idle: 8
        // to 8.6 s.
        Assert.InRange(Now, 8f, 8.6f);
        // Before the worms rise, the worm has turned to face the player within half a degree on
        // the ground plane.
        Assert.True(Angle(worm.transform.forward, Player.position - worm.transform.position) < 0.5f);
        Assert.False(Agent(worm).enabled);
        Vector3 centre = worm.transform.position + Vector3.up;
        Placed("RoundTarget(Clone)", centre, 13f, worm);

        Transform[] points = SmallWormSpawnManager.instance.spawnPoints;
        Event(worm, "SpawnWormEffect");
        int[] marked = OnPoints("SmallWormTarget(Clone)", points);
        // Eight different points get a target; OnPoints marks clones off every point with -1, and
        // those are dropped before counting.
        Assert.Equal(8, marked.Where(i => i >= 0).Distinct().Count());
        Event(worm, "SpawnWormsEnable");
        // The sorted index lists must match, so each worm rose on a marked point and there are as
        // many worms as targets.
        Assert.Equal(marked.OrderBy(i => i), OnPoints("SmallWorm(Clone)", points).OrderBy(i => i));
        Placed("RingImpact(Clone)", centre, 0f, worm);
        GameObject ring = Placed("RoundAttackCollider(Clone)", centre, 13f, worm);

        Event(worm, "TurnIdle");
        Engine.Step();
        Assert.True(ring == null, "the worms' collider outlives the attack");
        // Written after TurnIdle, overriding whatever TurnIdle rolled, so the attack after this
        // idle is the bite.
        worm.randomNumber = 2;                                         // bite next, range 5
        float delay = worm.attackDelayTime;
        // The rune for the coming bite appears near the end of the idle: absent 0.1 s before
        // attackDelayTime, present 0.1 s after.
        Engine.Run(delay - 0.1f);
        Assert.Null(Obj("Rune(Clone)"));
        Engine.Run(0.2f);
        Placed("Rune(Clone)", worm.runeSpawnPoint.position, 0f, worm);

        // 4 here is the worm's speed of 8 times its 0.5 s tick.
        AttacksInRange(worm, "biteAttack", worm.rayShootPosition, 5f, 4f);
        Vector3 spot = Player.position;
        Placed("RoundTarget(Clone)", spot, 10f);
        Event(worm, "BiteAttackEnable");
        Placed("Explosion(Clone)", worm.biteAttackPoint.position, 0f, worm);
        Placed("RoundAttackCollider(Clone)", spot, 10f, worm);
    }

    [Fact]
    public void RedDragonBreathesFireTurningAfterThePlayerThenStrikesFlamesOnEightPoints()
    {
        var dragon = BossOut<RedDragonMovement>(4);
        dragon.randomNumber = 0;                                       // fire breath, range 25
        // Half health from the start, so the speed check below expects 7 rather than 5.
        BossHealth(dragon).currentHealth = BossHealth(dragon).maxHealth / 2f;
        Engine.Run(1.3f);                                              // 6.4
        Assert.Null(Obj("CircleLight(Clone)"));
        Engine.Run(0.2f);                                              // 1.5 s into the idle
        // CircleLight appears at runeSpawnPoint between 6.4 and 6.6 s.
        Placed("CircleLight(Clone)", dragon.runeSpawnPoint.position, 0f);

        RunUntil(() => Anim(dragon).GetBool("fireBreathAttack"), 4.5f, "fire breath");
        // A 5 s idle again: the fire breath starts between 10 and 10.6 s.
        Assert.InRange(Now, 10f, 10.6f);
        Assert.Equal(7f, Agent(dragon).speed);
        Assert.False(Agent(dragon).enabled);
        Placed("LineTarget(Clone)", dragon.transform.position, 0f, dragon);
        // Moving the player 8 units sideways puts it over 20° off the dragon's facing. Within 1 s
        // the dragon is back under 8°, so it keeps turning after the player during the breath.
        Player.position += new Vector3(8f, 0f, 0f);
        float Off() => Angle(dragon.transform.forward, Player.position - dragon.transform.position);
        Assert.True(Off() > 20f);
        Engine.Run(1f);
        Assert.True(Off() < 8f, "turned only to " + Off());
        Assert.NotNull(Obj("LineTarget(Clone)"));
        Engine.Run(0.8f);                                              // 1.8 s
        // The line marker lasts between 1 and 1.8 s.
        Assert.Null(Obj("LineTarget(Clone)"));

        AudioSource loop = Obj("Looping Enemy Attack Sound").GetComponent<AudioSource>();
        // The breath objects and the loop sound start at once. The breath collider comes on
        // between 0.9 and 1.1 s, the boundary's between 1.1 and 1.6 s.
        Event(dragon, "FireBreathEnable");
        Assert.True(dragon.fireBreath.activeSelf && dragon.fireBoundary.activeSelf && loop.isPlaying);
        Engine.Run(0.9f);
        Assert.False(dragon.firebreathCol.enabled);
        Engine.Run(0.2f);                                              // 1.1
        Assert.True(dragon.firebreathCol.enabled);
        Assert.False(dragon.fireBoundaryCol.enabled);
        Engine.Run(0.5f);                                              // 1.6
        Assert.True(dragon.fireBoundaryCol.enabled);
        dragon.fireBreath.SendMessage("OnTriggerEnter", PlayerBody);   // RedDragonAttackManager: each entry 1
        Assert.Equal(2, Health);
        // EndOfRevive on the player makes it hittable again, so the boundary's entry can take the
        // second point.
        Player.gameObject.SendMessage("AnimationEvent", "EndOfRevive");
        dragon.fireBoundary.SendMessage("OnTriggerEnter", PlayerBody);
        Assert.Equal(1, Health);
        Engine.Run(3.3f);                                              // 4.9
        // Everything stops between 4.9 and 5.1 s after FireBreathEnable, and
        // fireBreathAttackExtended is left raised.
        Assert.True(dragon.firebreathCol.enabled && loop.isPlaying);
        Engine.Run(0.2f);                                              // 5.1
        Assert.False(dragon.firebreathCol.enabled || dragon.fireBoundaryCol.enabled || loop.isPlaying);
        Assert.False(dragon.fireBreath.activeSelf || dragon.fireBoundary.activeSelf);
        Assert.True(Anim(dragon).GetBool("fireBreathAttackExtended"));

        Event(dragon, "TurnIdle");
        dragon.randomNumber = 2;                                       // flame strike: no ray
        RunUntil(() => Anim(dragon).GetBool("flameStrikeAttack"), 4.6f, "flame strike");
        Transform[] points = FlameStrikeSpawnManager.instance.spawnPoints;
        Event(dragon, "FlameStrikeAttackEffect");
        int[] marked = OnPoints("FlameStrikeTarget(Clone)", points);
        Assert.Equal(8, marked.Where(i => i >= 0).Distinct().Count());
        Event(dragon, "FlameStrikeAttackEnable");
        Assert.Equal(marked.OrderBy(i => i), OnPoints("FlameStrike(Clone)", points).OrderBy(i => i));
        // The flame targets last between 2.8 and 3 s after the strikes were enabled.
        Engine.Run(2.8f);
        Assert.Equal(8, All("FlameStrikeTarget(Clone)").Length);
        Engine.Run(0.2f);
        Assert.Empty(All("FlameStrikeTarget(Clone)"));
    }

    [Fact]
    public void WhileThePlayerIsDeadTheBossStandsStillEvenWithThePlayerInRange()
    {
        var golem = BossOut<BlueGolemMovement>(2);
        golem.randomNumber = 0;
        Player.position += new Vector3(0f, 0f, -8f);                   // a longer way to walk
        RunUntil(() => Anim(golem).GetBool("move"), 3f, "moving");
        PlayerMovement.alive = false;
        Engine.Run(0.3f);                                              // the next decision
        Vector3 at = golem.transform.position;
        // Right in front of the golem's ray point, so only the alive flag decides whether it
        // attacks.
        Player.position = golem.rayShootPosition.position + golem.transform.forward * 3f;
        Engine.Run(1.5f);
        Near(at, golem.transform.position, 1e-3f);
        // The agent's destination is set to where the golem stands, not left at the player.
        Near(at, Agent(golem).destination, 1e-3f);
        Assert.False(Anim(golem).GetBool("punchAttack"));

        PlayerMovement.alive = true;                                   // the same spot, alive: it punches
        // 0.3 s is just over one 0.25 s decision tick.
        RunUntil(() => Anim(golem).GetBool("punchAttack"), 0.3f, "punch");
    }

    [Fact]
    public void AtZeroHealthTheBossDiesCallsVictoryOnceAndDecidesNoMore()
    {
        var golem = BossOut<RedGolemMovement>(1);
        golem.randomNumber = 0;
        RunUntil(() => Anim(golem).GetBool("move"), 4f, "moving");
        // After one step the boss plays death, drops move and idle, and the victory is counted.
        BossHealth(golem).Hit(2000);
        Engine.Step();
        Assert.True(Anim(golem).GetBool("death"));
        Assert.False(Anim(golem).GetBool("move") || Anim(golem).GetBool("idle"));
        Assert.True(GameSceneGM.victory);
        Assert.Equal(1, SaveManger.instance.TotalVictories);

        Vector3 at = golem.transform.position;
        // Put 2 units ahead of the ray point to show the dead golem makes no decisions. The
        // victory count stays 1, both in SaveManger and in the saved file.
        Player.position = golem.rayShootPosition.position + golem.transform.forward * 2f;
        Engine.Run(3f);
        Near(at, golem.transform.position, 1e-3f);
        Assert.False(Anim(golem).GetBool("punchAttack") || Anim(golem).GetBool("move"));
        Assert.Equal(1, SaveManger.instance.TotalVictories);
        Assert.Equal(1, ReadSave().totalVictory);
    }
}
