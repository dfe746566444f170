/*
 * Exercises the hazards a boss leaves in GameScene without running any boss attack: it calls the
 * spawn managers directly and sends OnTriggerEnter itself. It then checks health, pushes, marker
 * and clone positions, lifetimes and the timing of falling-object rounds. The helpers come from
 * BossTests through the static using, so clones are found by name and matched to spawn points by
 * index in the same way. The local EnterStage hides SceneTest's and records when the stage was
 * entered, which Now measures from. Never is the negative counterpart of RunUntil.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static BossTests;

/// <summary>
/// The boss hazards in GameScene: damage colliders (EnemyAttack), falling objects,
/// flame strikes and small worms. The dragon's breath (RedDragonAttackManager) is in BossTests.
/// </summary>
public class HazardTests : SceneTest
{
    float opened;

    void EnterStage(int stage)
    {
        base.EnterStage(stage);
        opened = Time.time;
    }

    float Now => Time.time - opened;

    static void Never(Func<bool> happens, float seconds, string what)
    {
        // Steps first and checks after each step, so the state before the first step is not
        // examined; 16.1 s is about 805 steps.
        for (float t = 0f; t < seconds; t += 0.02f)
        {
            Engine.Step();
            Assert.False(happens(), what + " after " + t + " s");
        }
    }

    [Fact]
    public void ADamageColliderHitsAHittablePlayerOnceAwayFromItselfAndLeavesAnUnhittableOneAlone()
    {
        EnterStage(1);
        SmallWormSpawnManager.instance.SpawnWormsEffect();
        // Effect first, then spawn, as the worm attack orders them; index 0 is whichever worm All
        // returns first.
        SmallWormSpawnManager.instance.SpawnWorm();
        GameObject worm = All("SmallWorm(Clone)")[0];
        // The player stands 5 units from the worm along (3, 0, 4), the direction the push is
        // checked against.
        Player.position = worm.transform.position + new Vector3(3f, 0f, 4f);

        PlayerHealth.hitable = false;
        // Not hittable: the contact costs no health, and the worm is still there after a step.
        worm.SendMessage("OnTriggerEnter", PlayerBody);
        Engine.Step();
        Assert.Equal(3, Health);
        Assert.True(worm != null, "gone without a hit");

        PlayerHealth.hitable = true;
        Rigidbody body = Player.GetComponent<Rigidbody>();
        HitsThePlayer(worm);
        // The push follows the worm-to-player direction within 1°; Angle ignores the vertical part
        // of the velocity.
        Assert.True(Angle(new Vector3(3f, 0f, 4f), body.velocity) < 1f, "pushed along " + body.velocity);
    }

    [Fact]
    public void FlameStrikesAndSmallWormsMarkThenHitFourFifthsOfTheirPointsAllDifferent()
    {
        EnterStage(1);
        var flames = FlameStrikeSpawnManager.instance;
        var worms = SmallWormSpawnManager.instance;
        foreach (int count in new[] { 10, 7 })
        {
            // Take trims the arrays in place, so the second pass cuts the already trimmed 10 down
            // to 7.
            flames.spawnPoints = flames.spawnPoints.Take(count).ToArray();
            worms.spawnPoints = worms.spawnPoints.Take(count).ToArray();
            // Integer four fifths: 10 gives 8, and 7 gives 28 / 5 = 5.
            int expected = count * 4 / 5;
            flames.SpawnFlameEffect();
            worms.SpawnWormsEffect();
            int[] flameMarks = OnPoints("FlameStrikeTarget(Clone)", flames.spawnPoints);
            int[] wormMarks = OnPoints("SmallWormTarget(Clone)", worms.spawnPoints);
            Assert.Equal(expected, flameMarks.Where(i => i >= 0).Distinct().Count());
            Assert.Equal(expected, wormMarks.Where(i => i >= 0).Distinct().Count());
            flames.SpawnFlame();
            worms.SpawnWorm();
            Assert.Equal(flameMarks.OrderBy(i => i), OnPoints("FlameStrike(Clone)", flames.spawnPoints).OrderBy(i => i));
            Assert.Equal(wormMarks.OrderBy(i => i), OnPoints("SmallWorm(Clone)", worms.spawnPoints).OrderBy(i => i));
            Engine.Run(3.1f);                                          // all of them gone
            Assert.Empty(All("FlameStrikeTarget(Clone)").Concat(All("FlameStrike(Clone)")).Concat(All("SmallWorm(Clone)")));
        }
    }

    [Fact]
    public void FallingObjectsDropStageManyTimesTowardThePlayerWhileItIsHittableAndBurstOnTheIsland()
    {
        EnterStage(2);
        Transform[] points = GameObject.Find("GameSceneGM").GetComponent<FallingObjectSpawningManager>().spawnPoints;
        RunUntil(() => All("FallingObject(Clone)").Length > 0, 20f, "the first drop");
        float first = Now;
        // The first drop comes between 12 and 19.05 s after the stage was entered.
        Assert.InRange(first, 12f, 19.05f);
        Assert.True(GameSceneGM.spawned);
        GameObject rock = All("FallingObject(Clone)")[0];
        int from = OnPoints("FallingObject(Clone)", points)[0];
        Assert.True(from >= 0, "not from a spawn point");
        Vector3 aim = Player.position - rock.transform.position;
        // Launched straight at the player: the velocity is within 1° of the rock-to-player line on
        // the ground.
        Assert.True(Angle(aim, rock.GetComponent<Rigidbody>().velocity) < 1f, "not launched at the player");
        GameObject marker = All("FallingObjectTarget(Clone)").Single();
        // The marker sits one unit along +z from the player and is 4 wide.
        Near(Player.position + Vector3.forward, marker.transform.position, 1e-3f);
        Near(new Vector3(4f, 0.2f, 4f), marker.transform.localScale, 1e-4f);

        // Landing on the island collider bursts the rock at once, and the rock is destroyed
        // between 0.1 and 0.3 s later.
        rock.SendMessage("OnTriggerEnter", GameObject.Find("Island 2").GetComponent<Collider>());
        GameObject burst = All("FallingObjectExplosion(Clone)").Single();
        Near(rock.transform.position, burst.transform.position, 1e-3f);
        Engine.Run(0.1f);
        Assert.True(rock != null);
        Engine.Run(0.2f);
        Assert.True(rock == null, "the hazard stays on the island");

        RunUntil(() => All("FallingObject(Clone)").Length > 0, 2f, "the second drop");
        // The second drop comes 2 s after the first, from the same spawn point.
        Assert.InRange(Now - first, 1.95f, 2.05f);
        Assert.Equal(new[] { from }, OnPoints("FallingObject(Clone)", points));
        rock = All("FallingObject(Clone)")[0];
        rock.SendMessage("OnTriggerEnter", PlayerBody);
        Assert.Equal(2, Health);
        Player.gameObject.SendMessage("AnimationEvent", "EndOfRevive");  // hittable again
        Engine.Run(1.1f);                                              // first + 3.1
        Assert.Single(All("FallingObjectTarget(Clone)"));
        Assert.Empty(All("FallingObjectExplosion(Clone)"));
        Engine.Run(3.8f);                                              // first + 6.9
        Assert.True(rock != null);
        Engine.Run(0.2f);
        // The second rock, launched at first + 2, is removed between 4.9 and 5.1 s later without
        // landing anywhere.
        Assert.True(rock == null, "the hazard outlives 5 s");
        Assert.Empty(All("FallingObject(Clone)"));                     // stage 2: two drops only

        RunUntil(() => All("FallingObject(Clone)").Length > 0, 14f, "the next round");
        Assert.InRange(Now - first, 14f, 21.05f);                      // 4 s of drops, then 12..19 less 2
        // After these 5.1 s the Never window runs another 16.1 s, 21.2 s after this round began.
        // That is past the 21.05 s upper bound between rounds checked above, so a round ignoring
        // hitable would have placed a marker.
        PlayerHealth.hitable = false;
        Engine.Run(5.1f);                                              // this round's second drop and markers done
        Never(() => All("FallingObjectTarget(Clone)").Length > 0, 16.1f, "a drop on an unhittable player");
    }
}
