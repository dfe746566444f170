/*
 * Drives a boss enemy through a loop of idle, chase and one of three attacks against the player.
 * Start sets Idle and runs Waiting, which after attackDelayTime enables the NavMeshAgent and
 * switches to Move. UpdateMovement then re-runs every 0.25 seconds, chasing the player and casting
 * a forward ray whose length depends on the pending attack. A ray hit on the player's collider
 * calls Attack, which stops the agent, places a warning marker and starts the attack animation.
 * Animation events then spawn the damaging objects and, on "TurnIdle", return to Idle, restart
 * Waiting and pick the next attack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using DG.Tweening;
using DG.Tweening.Plugins.Core.PathCore;

public class BlueGolemMovement : MonoBehaviour, IEnemy, IObjectWithTag
{

    /// <summary>
    /// Set once EnemyDead has run, so Update does not repeat the death sequence and the Victory
    /// call on later frames.
    /// </summary>
    bool gameOverCheck = false;

    [Header("[Enemy]")]
    private NavMeshAgent agent;
    private Animator animator;
    private EnemyHealth enemyHealthScript;

    public GameObject tornadoBlast;

    /// <summary>
    /// Only Move lets UpdateMovement chase and probe; the three attack states keep Attack from
    /// starting again until an animation event sets Idle.
    /// </summary>
    private enum State
    {
        Idle,
        Move,
        PunchAttack,
        Dead,
        ShockWaveAttack,
        SpinAttack,
    }

    /// <summary>
    /// Seconds Waiting spends idle before Move. Moving rerolls it on every chase tick, so the last
    /// roll before an attack is the one used.
    /// </summary>
    public float attackDelayTime;
    public Transform rayShootPosition;
    public float rayRange;
    public float speed;
    public Transform attackPoint;
    public GameObject explosionPrefab;
    public GameObject runePrefab;
    public Transform runeSpawnPoint;

    private State state;
    private Rigidbody enemyRigidbody;

    public GameObject roundTargetPrefab;
    /// <summary>
    /// Where the last warning marker was placed; the matching animation event spawns the attack
    /// collider here, so the hit lands where the warning showed even if the player has since moved.
    /// </summary>
    public Vector3 roundTargetSpawnPosition;
    public GameObject roundAttackColliderPrefab;
    /// <summary>
    /// Only the latest attack collider is kept; Waiting destroys it when the golem next goes idle.
    /// </summary>
    private GameObject roundAttackCollider;

    private enum AttackType
    {
        PunchAttack,
        SpinAttack,
        ShockWaveAttack
    }
    /// <summary>
    /// Selects the next attack: 0 punch, 1 spin, 2 shockwave. Set in Start and after each
    /// "TurnIdle" event; the int Random.Range excludes 3.
    /// </summary>
    public int randomNumber;

    public GameObject lineTarget;

    [Header("[Player]")]
    private GameObject player;
    private Transform playerTrans;

    [Header("[Manager]")]
    private GameObject gameSceneGMGameObject;
    private GameSceneGM gameSceneGM;

    void Awake()
    {
        // If no object has the tag, the following GetComponent call throws.
        player = GameObject.FindGameObjectWithTag("Player");
        playerTrans = player.GetComponent<Transform>();
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();
        gameSceneGMGameObject = GameObject.FindGameObjectWithTag("GameSceneGM");
        gameSceneGM = gameSceneGMGameObject.GetComponent<GameSceneGM>();

        enemyHealthScript = GetComponent<EnemyHealth>();

        InitializeTag();
    }

    void Start()
    {
        gameOverCheck = false;
        state = State.Idle;
        // This first pause uses the inspector's attackDelayTime, since Moving has not rolled one
        // yet.
        StartCoroutine("Waiting");
        transform.LookAt(player.transform.position);
        randomNumber = Random.Range(0, 3);
        // Started by name so EnemyDead can stop it with StopCoroutine("UpdateMovement").
        StartCoroutine("UpdateMovement");
    }

    void Update()
    {
        // The <= test also covers health that has dropped below zero.
        if (enemyHealthScript.currentHealth <= 0)
        {
            if (gameOverCheck == true)
            {
                return;
            }
            EnemyDead();
        }
    }

    /// <summary>
    /// Instead of looping, each run starts a new copy of itself after 0.25 seconds. Outside Move,
    /// or once the player is dead, it parks the agent on its own position and stops it turning.
    /// </summary>
    IEnumerator UpdateMovement()
    {
        if (PlayerMovement.alive == true)
        {
            if (state == State.Move)
            {
                Moving();
                Detecting();
            }
            else
            {
                if (agent.enabled == true)
                {
                    // Setting the destination to the current position halts pathing without
                    // disabling the agent; the enabled check is needed because punch and spin
                    // attacks turn the agent off.
                    agent.destination = this.transform.position;
                    agent.updateRotation = false;
                }
            }
        }
        else
        {
            if (agent.enabled == true)
            {
                agent.destination = this.transform.position;
                agent.updateRotation = false;
            }
        }

        yield return new WaitForSeconds(0.25f);
        StartCoroutine("UpdateMovement");
    }

    private void Moving()
    {
        if (state == State.Move)
        {
            animator.SetBool("move", true);
            animator.SetBool("idle", false);
            animator.SetBool("punchAttack", false);
            animator.SetBool("shockWaveAttack", false);
            animator.SetBool("spinAttack", false);
            if (agent.enabled == true)
            {
                agent.updateRotation = true;
                agent.destination = playerTrans.position;
            }
            // Below half health the golem speeds up and attacks sooner. With maxHealth 100 it
            // switches at currentHealth 50: speed goes from 9 to 11 and the delay range from 2–3
            // to 1.5–2.5 seconds.
            if (enemyHealthScript.currentHealth <= (enemyHealthScript.maxHealth / 2f))
            {
                agent.speed = 11f;
                agent.angularSpeed = 800f;
                agent.acceleration = 11f;
                attackDelayTime = Random.Range(1.5f, 2.5f);
            }
            else
            {
                agent.speed = 9f;
                agent.angularSpeed = 600f;
                agent.acceleration = 10f;
                attackDelayTime = Random.Range(2f, 3f);
            }
        }
    }

    /// <summary>
    /// The probe ray reaches only as far as the chosen attack: 4 for punch, 5 for spin, 12 for
    /// shockwave, so the golem keeps chasing until the player is in range of that attack.
    /// </summary>
    void Detecting()
    {
        if (randomNumber == 0)
        {
            rayRange = 4f;
        }
        else if (randomNumber == 1)
        {
            rayRange = 5f;
        }
        else if (randomNumber == 2)
        {
            rayRange = 12f;
        }
        RaycastHit hit;
        // The length of this vector matters only to DrawRay; Raycast limits its distance with
        // rayRange.
        Vector3 raycastDirection = transform.TransformDirection(Vector3.forward) * rayRange;
        Ray ray = new Ray(rayShootPosition.position, raycastDirection);
        Debug.DrawRay(rayShootPosition.position, raycastDirection, Color.green);

        if (Physics.Raycast(ray, out hit, rayRange))
        {
            // Only the player's ray collider counts; any other object in front stops the ray and
            // no attack starts.
            if (hit.collider.gameObject.tag == "PlayerRayCollider")
            {
                Attack();
            }
        }
    }

    void Attack()
    {
        // Returns while an attack is already running, so no second marker is spawned and the state
        // does not change.
        if (state == State.PunchAttack || state == State.ShockWaveAttack || state == State.SpinAttack)
        {
            return;
        }

        if (randomNumber == 0)
        {
            state = State.PunchAttack;
            if (agent.enabled == true)
            {
                agent.destination = this.transform.position;
                agent.updateRotation = false;
            }
            // Disabling the agent keeps the golem rooted during the punch; Waiting enables it
            // again.
            agent.enabled = false;
            // The punch marker sits under the player, 10 wide, and is removed after 1.5 seconds.
            GameObject roundTarget = Instantiate(roundTargetPrefab, playerTrans.position, playerTrans.rotation);
            roundTarget.GetComponent<Transform>().localScale = new Vector3(10f, 0.2f, 10f);
            roundTargetSpawnPosition = roundTarget.GetComponent<Transform>().position;
            Destroy(roundTarget, 1.5f);
            animator.SetBool("punchAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }
        else if (randomNumber == 2)
        {
            state = State.ShockWaveAttack;
            if (agent.enabled == true)
            {
                agent.destination = this.transform.position;
                agent.updateRotation = false;
            }
            // The shockwave keeps the agent enabled and parents its line marker to the golem, so
            // the marker follows it.
            GameObject line = Instantiate(lineTarget, this.transform.position, this.transform.rotation);
            line.GetComponent<Transform>().parent = this.transform;
            Destroy(line, 1.5f);
            animator.SetBool("shockWaveAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }
        else if (randomNumber == 1)
        {
            state = State.SpinAttack;
            if (agent.enabled == true)
            {
                agent.destination = this.transform.position;
                agent.updateRotation = false;
            }
            agent.enabled = false;
            // The spin marker is centred on the golem and is 18 wide, the same scale
            // SpinAttackEnable gives the collider.
            GameObject roundTarget = Instantiate(roundTargetPrefab, this.transform.position, this.transform.rotation);
            roundTarget.GetComponent<Transform>().localScale = new Vector3(18f, 0.2f, 18f);
            roundTargetSpawnPosition = roundTarget.GetComponent<Transform>().position;
            Destroy(roundTarget, 1.5f);
            animator.SetBool("spinAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }
    }

    public IEnumerator Waiting()
    {
        // Destroying the collider left by the last punch or spin ends its damage area when the
        // golem goes idle.
        if (roundAttackCollider != null)
        {
            Destroy(roundAttackCollider);
        }

        animator.SetBool("idle", true);
        animator.SetBool("punchAttack", false);
        animator.SetBool("shockWaveAttack", false);
        animator.SetBool("spinAttack", false);
        animator.SetBool("move", false);
        yield return new WaitForSeconds(attackDelayTime);

        // Only after the delay does the golem return to Move, which lets UpdateMovement resume
        // chasing and probing.
        agent.enabled = true;
        state = State.Move;
    }

    //Animation Event
    public void AttackAnimationEvent(string eventName)
    {
        // An unknown event name falls to default, which returns to Idle without rerolling the next
        // attack.
        switch (eventName)
        {
            case "TurnIdle":
                state = State.Idle;
                StartCoroutine("Waiting");
                randomNumber = Random.Range(0, 3);
                break;
            case "PunchAttackEnable":
                GameObject punchEffect;
                punchEffect = Instantiate(explosionPrefab, attackPoint.position, attackPoint.rotation);
                punchEffect.transform.parent = this.transform;
                Destroy(punchEffect, 3f);
                
                // The collider is placed at the marker's recorded spot with the same 10-wide
                // scale, and parented to the golem so it is destroyed along with it.
                roundAttackCollider = Instantiate(roundAttackColliderPrefab, roundTargetSpawnPosition, Quaternion.identity);
                roundAttackCollider.GetComponent<Transform>().localScale = new Vector3(10f, 0.2f, 10f);
                roundAttackCollider.GetComponent<Transform>().parent = this.transform;

                AudioManager.instance.EnemeyAttackMusicOn(0f);
                break;
            case "SpinAttackEffect":
                GameObject runeStone;
                runeStone = Instantiate(runePrefab, runeSpawnPoint.position, runeSpawnPoint.rotation);
                runeStone.transform.parent = this.transform;
                Destroy(runeStone, 2f);
                break;
            case "SpinAttackEnable":
                AudioManager.instance.EnemeyAttackMusicOn(0f);

                roundAttackCollider = Instantiate(roundAttackColliderPrefab, roundTargetSpawnPosition, Quaternion.identity);
                roundAttackCollider.GetComponent<Transform>().localScale = new Vector3(18f, 0.2f, 18f);
                roundAttackCollider.GetComponent<Transform>().parent = this.transform;
                break;
            case "ShockWaveAttackEnable":
                GameObject Pyramid;
                // The projectile is not parented, so it travels on its own at 15 units per second
                // along the golem's facing and is removed after 5 seconds.
                Pyramid = Instantiate(tornadoBlast, this.transform.position, this.transform.rotation);
                Pyramid.GetComponent<Rigidbody>().velocity = Pyramid.transform.forward * 15f;

                AudioManager.instance.EnemeyAttackMusicOn(0f);
                Destroy(Pyramid, 5f);
                break;
            default:
                state = State.Idle;
                StartCoroutine("Waiting");
                break;
        }
    }

    public void EnemyDead()
    {
        // Dead keeps any UpdateMovement tick that is still running out of the chase branch.
        state = State.Dead;

        animator.SetBool("death", true);
        animator.SetBool("idle", false);
        animator.SetBool("punchAttack", false);
        animator.SetBool("shockWaveAttack", false);
        animator.SetBool("spinAttack", false);
        animator.SetBool("move", false);

        if (agent.enabled == true)
        {
            agent.destination = this.transform.position;
            agent.updateRotation = false;
        }

        // Victory is called only once, because gameOverCheck is set below and Update checks it.
        gameSceneGM.Victory();
        // Both coroutines were started by name, which is what lets them be stopped by name here.
        StopCoroutine("UpdateMovement");
        StopCoroutine("Waiting");
        gameOverCheck = true;
    }

    public void InitializeTag()
    {
        gameObject.tag = "Enemy";
    }
}
