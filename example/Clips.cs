/*
 * Turns Animator bool changes into timed animation events. Each Step scans every Animator's bools
 * and records a Clip the first Step a bool is seen on. It then advances every recorded clip by the
 * frame's scaled time and sends the events that have come due. All state lives in two static
 * collections. Step must therefore run exactly once per frame, since each call adds one
 * Time.deltaTime to every playing clip.
 */
using System.Collections.Generic;
using UnityEngine;

// The animation clips' events for the start program. When one of the Animator bools below turns on,
// its clip starts and sends its events, in order, at the
// clip's times on scaled time: to the player with SendMessage("AnimationEvent", name), to a boss with
// "AttackAnimationEvent" ("AnimationEvent" on the Red Dragon). A clip stops when its bool turns off or
// its object is gone or inactive.
public static class Clips
{
    // Placeholder times in seconds from the clip's start, kept here like art.
    static readonly (string name, float time)[] BasicAttack =
        { ("BasicAttackEnableCollider", 0.2f), ("BasicAttackDisableCollider", 0.35f), ("EndOfBasicAttack", 0.5f) };
    /// <summary>
    /// Animators with a PlayerMovement use this table and all others use the Boss table. The three
    /// basic attack states share one array, which is only ever read.
    /// </summary>
    static readonly Dictionary<string, (string name, float time)[]> Player = new Dictionary<string, (string, float)[]>
    {
        { "Attack", BasicAttack },
        { "Attack2", BasicAttack },
        { "Attack3", BasicAttack },
        { "SkillAttack1", new[] { ("SpawnSkillAttackOneBullet", 0.3f), ("EndOfSkillAttackOne", 0.6f) } },
        { "SkillAttack2", new[] { ("SkillAttackTwoDashFoward", 0.1f), ("SkillAttackTwoEnableCollider", 0.2f), ("SkillAttackTwoDisableCollider", 0.5f), ("EndOfSkillAttackTwo", 0.7f) } },
        { "Roll", new[] { ("StartOfRoll", 0.05f), ("MiddleOfRoll", 0.3f), ("EndOfRoll", 0.6f) } },
        { "Tumble", new[] { ("GetUp", 1f) } },
        { "GetUp", new[] { ("EndOfRevive", 0.8f) } },
    };
    static readonly Dictionary<string, (string name, float time)[]> Boss = new Dictionary<string, (string, float)[]>
    {
        { "punchAttack", new[] { ("PunchAttackEnable", 0.8f), ("TurnIdle", 1.5f) } },
        { "spinAttack", new[] { ("SpinAttackEffect", 0.5f), ("SpinAttackEnable", 0.8f), ("TurnIdle", 1.6f) } },
        { "shockWaveAttack", new[] { ("ShockWaveAttackEnable", 0.8f), ("TurnIdle", 1.5f) } },
        { "spawnWormAttack", new[] { ("SpawnWormEffect", 0.5f), ("SpawnWormsEnable", 0.8f), ("TurnIdle", 1.5f) } },
        { "fireBlastAttack", new[] { ("FireBlastAttackExtended", 0.6f) } },
        { "fireBlastAttackExtended", new[] { ("FireBlastAttackEnable", 0.5f), ("TurnIdle", 1.2f) } },
        { "biteAttack", new[] { ("BiteAttackEnable", 0.6f), ("TurnIdle", 1.2f) } },
        { "fireBreathAttack", new[] { ("FireBreathEnable", 0.5f) } },
        { "fireBreathAttackExtended", new[] { ("TurnIdle", 1f) } },
        { "flameStrikeAttack", new[] { ("FlameStrikeAttackEffect", 0.5f), ("FlameStrikeAttackEnable", 0.8f), ("TurnIdle", 1.5f) } },
    };

    /// <summary>
    /// One running clip: next is the index of the first event not yet sent, and elapsed is the
    /// scaled seconds summed since its bool was seen turning on.
    /// </summary>
    class Clip { public Animator animator; public string state, method; public (string name, float time)[] events; public int next; public float elapsed; }

    /// <summary>
    /// Per animator, the bools that were on at the last Step. A bool held on across Steps is
    /// already in its set, so its clip starts only once. It must be seen off before it can start
    /// again.
    /// </summary>
    static readonly Dictionary<Animator, HashSet<string>> on = new Dictionary<Animator, HashSet<string>>();
    static readonly List<Clip> playing = new List<Clip>();

    public static void Step()
    {
        // The keys are copied first because removing from a Dictionary while enumerating it
        // throws. A destroyed Animator compares equal to null through Unity's Object equality.
        foreach (Animator gone in new List<Animator>(on.Keys))
            if (gone == null || !gone.gameObject.activeInHierarchy) on.Remove(gone);

        // FindObjectsOfType returns only active objects, so an animator on an inactive object is
        // neither scanned nor given an entry.
        foreach (Animator animator in Object.FindObjectsOfType<Animator>())
        {
            bool player = animator.GetComponent<PlayerMovement>() != null;
            // The Red Dragon receives AnimationEvent, like the player, but it still reads the Boss
            // table.
            string method = player || animator.GetComponent<RedDragonMovement>() != null ? "AnimationEvent" : "AttackAnimationEvent";
            if (!on.TryGetValue(animator, out HashSet<string> was)) on[animator] = was = new HashSet<string>();
            foreach (KeyValuePair<string, (string, float)[]> clip in player ? Player : Boss)
            {
                bool now = animator.GetBool(clip.Key);
                // On the rising edge of Roll, Add succeeds and a Clip is queued. On the next Step
                // Add returns false and nothing is queued. A bool seen off is dropped from the
                // set, so its next on starts a fresh clip.
                if (now && was.Add(clip.Key)) playing.Add(new Clip { animator = animator, state = clip.Key, method = method, events = clip.Value });
                else if (!now) was.Remove(clip.Key);
            }
        }

        foreach (Clip clip in playing.ToArray())
        {
            // Time is added before any event is checked. At a steady 0.02 s per frame, StartOfRoll
            // at 0.05 goes out on the third Step, when elapsed is about 0.06.
            clip.elapsed += Time.deltaTime;
            // A long frame can send several events in one Step. Playing is rechecked before each
            // send because a receiver can turn the bool off or deactivate the object.
            while (Playing(clip) && clip.next < clip.events.Length && clip.elapsed >= clip.events[clip.next].time)
                clip.animator.gameObject.SendMessage(clip.method, clip.events[clip.next++].name);
            // Iterating a copy lets finished or stopped clips be removed here. A clip removed
            // early never sends its remaining events.
            if (!Playing(clip) || clip.next == clip.events.Length) playing.Remove(clip);
        }
    }

    static bool Playing(Clip clip)
    {
        Animator animator = clip.animator;
        // The null test also covers an Animator that has been destroyed.
        return animator != null && animator.gameObject.activeInHierarchy && animator.GetBool(clip.state);
    }
}
