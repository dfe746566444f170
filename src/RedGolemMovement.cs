/*
 * Boss enemy driven by a small state machine, a repeating movement coroutine and animation events.
 * Start enters Idle, and Waiting later turns on the NavMeshAgent and switches to Move. Every 0.4
 * seconds, while in Move, it chases the player and casts a ray forward. A ray hit on the player's
 * ray collider starts a punch or spin attack, chosen by randomNumber, which halts the agent and
 * shows a target marker. Animation events then spawn the damage collider at the marker and, on
 * TurnIdle, return to Idle, reroll the attack and wait again. Update calls EnemyDead once when
 * health reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using DG.Tweening;

public class RedGolemMovement : MonoBehaviour, IEnemy, IObjectWithTag
{
    private enum State { Idle = 0, Move = 1, PunchAttack = 2, Dead = 3, SpinAttack = 4, }
    private enum AttackType { PunchAttack = 0, SpinAttack = 1 }

    public bool gameOverCheck = false;

    [Header("[Enemy]")]
    private NavMeshAgent agent;
    private Animator animator;
    private EnemyHealth enemyHealthScript;
    public GameObject explosionPrefab;
    public GameObject runePrefab;
    public Transform attackPoint;
    public Transform runeSpawnPoint;
    public Transform rayShootPosition;
    public float rayRange;
    public float attackDelayTime;
    public GameObject roundTargetPrefab;
    /// <summary>
    /// Saved when a marker is spawned so the later animation event places the damage collider on
    /// the same spot.
    /// </summary>
    public Vector3 roundTargetSpawnPosition;
    public GameObject roundAttackColliderPrefab;
    private GameObject roundAttackCollider;
    /// <summary>
    /// Either 0 or 1, matching the AttackType values; it picks both the ray range and the attack.
    /// </summary>
    public int randomNumber;
    private State state;

    [Header("[Player]")]
    private GameObject player;
    private Transform playerTrans;

    [Header("[Manager]")]
    private GameObject gameSceneGMGameObject;
    private GameSceneGM gameSceneGM;

    private void Awake()
    {
        // get the player game object to set its rotation equal to the targtet transform
        player = GameObject.FindGameObjectWithTag("Player");
        playerTrans = player.GetComponent<Transform>();

        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();

        gameSceneGMGameObject = GameObject.FindGameObjectWithTag("GameSceneGM");
        gameSceneGM = gameSceneGMGameObject.GetComponent<GameSceneGM>();

        enemyHealthScript = GetComponent<EnemyHealth>();

        InitializeTag();
    }

    private void Start()
    {
        gameOverCheck = false;
        state = State.Idle;
        // On this first call attackDelayTime still holds its Inspector value, because Moving has
        // not set it yet.
        StartCoroutine("Waiting");
        transform.LookAt(player.transform.position);

        randomNumber = Random.Range(0, 2);

        StartCoroutine("UpdateMovement");
    }

    private void Update()
    {
        if (enemyHealthScript.currentHealth <= 0f)
        {
            // Stops the death sequence, and with it Victory, from repeating on every later frame
            // while health stays at or below zero.
            if (gameOverCheck) return;
            EnemyDead();
        }
    }

    /// <summary>
    /// Each run ends by starting a fresh copy of itself, so the loop repeats every 0.4 seconds
    /// until StopCoroutine("UpdateMovement") in EnemyDead ends it.
    /// </summary>
    private IEnumerator UpdateMovement()
    {
        if (PlayerMovement.alive)
        {
            // do decision making
            if (state == State.Move)
            {
                Moving();
                Detecting();
            }
            else
            {
                // In any state other than Move, including while the player is dead, the golem
                // holds its position and stops the agent from turning it. The check is needed
                // because attacks disable the agent.
                if (agent.enabled == true)
                {
                    agent.destination = transform.position;
                    agent.updateRotation = false;
                }
            }
        }
        else
        {
            if (agent.enabled == true)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
        }

        yield return new WaitForSeconds(0.4f);
        StartCoroutine("UpdateMovement");
    }

    private void Moving()
    {
        if (state == State.Move)
        {
            animator.SetBool("move", true);
            animator.SetBool("idle", false);
            animator.SetBool("punchAttack", false);
            animator.SetBool("spinAttack", false);

            if (agent.enabled == true)
            {
                agent.updateRotation = true;
                agent.destination = playerTrans.position;
            }

            // Example: with maxHealth 100 the faster settings start at 50 health. The attack delay
            // is rerolled every 0.4 second tick, and the last value rolled is the one the next
            // Waiting uses.
            if (enemyHealthScript.currentHealth <= (enemyHealthScript.maxHealth / 2f))
            {
                // faster when it is half of health
                agent.speed = 9f;
                agent.angularSpeed = 700f;
                agent.acceleration = 8f;
                attackDelayTime = Random.Range(2f, 3f);
            }
            else
            {
                agent.speed = 6f;
                agent.angularSpeed = 500f;
                agent.acceleration = 6f;
                attackDelayTime = Random.Range(2.5f, 3.5f);
            }
        }
    }
    private void Detecting()
    {
        // Punch attacks need the player within 4 units and spin attacks within 5.
        if (randomNumber == 0) rayRange = 4;
        else if (randomNumber == 1) rayRange = 5;

        RaycastHit hit;
        // The Ray constructor normalizes this direction; the cast length comes from rayRange, and
        // the scaling only sets the length of the debug line.
        Vector3 raycastDirection = transform.TransformDirection(Vector3.forward) * rayRange;
        Ray ray = new Ray(rayShootPosition.position, raycastDirection);
        Debug.DrawRay(rayShootPosition.position, raycastDirection, Color.green);

        if (Physics.Raycast(ray, out hit, rayRange))
        {
            if (hit.collider.gameObject.tag == "PlayerRayCollider")
            {
                Attack();
            }
        }
    }
    private void Attack()
    {
        // Blocks a second attack while one is already running, since Detecting can fire again on
        // the next tick.
        if (state == State.PunchAttack
        || state == State.SpinAttack) return;

        // do different attack depending on the random number we got
        if (randomNumber == (int)AttackType.PunchAttack)
        {
            state = State.PunchAttack;
            if (agent.enabled == true)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
            // Disabling the agent keeps the golem still for the whole attack; only Waiting turns
            // it on again.
            agent.enabled = false;

            // The punch marker is placed where the player stands, 10 units wide.
            GameObject roundTarget1 = Instantiate(roundTargetPrefab, playerTrans.position, playerTrans.rotation);
            roundTarget1.GetComponent<Transform>().localScale = new Vector3(10f, 0.2f, 10f);
            roundTargetSpawnPosition = roundTarget1.GetComponent<Transform>().position;
            Destroy(roundTarget1, 1.5f);

            animator.SetBool("punchAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }
        else if (randomNumber == (int)AttackType.SpinAttack)
        {
            state = State.SpinAttack;
            if (agent.enabled == true)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
            agent.enabled = false;

            // The spin marker is centred on the golem itself and is 18 units wide, so it covers
            // the area around it.
            GameObject roundTarget2 = Instantiate(roundTargetPrefab, transform.position, transform.rotation);
            roundTarget2.GetComponent<Transform>().localScale = new Vector3(18f, 0.2f, 18f);
            roundTargetSpawnPosition = roundTarget2.GetComponent<Transform>().position;
            Destroy(roundTarget2, 1.5f);

            animator.SetBool("spinAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }
    }


    /// <summary>
    /// Ends an attack cycle: it removes any leftover damage collider and plays idle, then after
    /// attackDelayTime re-enables the agent and resumes Move.
    /// </summary>
    public IEnumerator Waiting()
    {
        // this should be the last event
        if (roundAttackCollider != null) Destroy(roundAttackCollider);

        animator.SetBool("idle", true);
        animator.SetBool("punchAttack", false);
        animator.SetBool("spinAttack", false);
        animator.SetBool("move", false);
        yield return new WaitForSeconds(attackDelayTime);
        agent.enabled = true;
        state = State.Move;
    }
    /// <summary>
    /// Called from animation events by name. Only TurnIdle rerolls randomNumber; any unknown name
    /// goes back to Idle and keeps the same attack.
    /// </summary>
    public void AttackAnimationEvent(string eventName)
    {
        switch (eventName)
        {
            case "TurnIdle":
                state = State.Idle;
                StartCoroutine("Waiting");
                randomNumber = Random.Range(0, 2);
                break;
            case "PunchAttackEnable":
                GameObject punchEffect = Instantiate(explosionPrefab, attackPoint.position, attackPoint.rotation);
                punchEffect.transform.parent = transform;
                Destroy(punchEffect, 3f);

                // The damage collider uses the saved marker position and the marker's 10 unit
                // size. Parenting it to the golem lets Waiting find and destroy it through
                // roundAttackCollider.
                roundAttackCollider = Instantiate(roundAttackColliderPrefab, roundTargetSpawnPosition, Quaternion.identity);
                roundAttackCollider.GetComponent<Transform>().localScale = new Vector3(10f, 0.2f, 10f);
                roundAttackCollider.GetComponent<Transform>().parent = transform;
                AudioManager.instance.EnemeyAttackMusicOn(0);
                break;
            case "SpinAttackEffect":
                GameObject RuneStone = Instantiate(runePrefab, runeSpawnPoint.position, runeSpawnPoint.rotation);
                RuneStone.transform.parent = transform;
                Destroy(RuneStone, 3f);
                break;
            case "SpinAttackEnable":
                AudioManager.instance.EnemeyAttackMusicOn(0);
                roundAttackCollider = Instantiate(roundAttackColliderPrefab, roundTargetSpawnPosition, Quaternion.identity);
                // Matches the 18 unit spin marker.
                roundAttackCollider.GetComponent<Transform>().localScale = new Vector3(18f, 0.2f, 18f);
                roundAttackCollider.GetComponent<Transform>().parent = transform;
                break;
            default:
                state = State.Idle;
                StartCoroutine("Waiting");
                break;
        }
    }

    public void EnemyDead()
    {
        state = State.Dead;
        animator.SetBool("death", true);
        animator.SetBool("idle", false);
        animator.SetBool("punchAttack", false);
        animator.SetBool("spinAttack", false);
        animator.SetBool("move", false);

        if (agent.enabled == true)
        {
            agent.destination = transform.position;
            agent.updateRotation = false;
        }

        // Runs once per death because Update checks gameOverCheck, which is set at the end of this
        // method.
        gameSceneGM.Victory();
        // Stopping both coroutines by name keeps the golem from moving again or re-entering Move
        // after death.
        StopCoroutine("UpdateMovement");
        StopCoroutine("Waiting");
        gameOverCheck = true;
    }

    public void InitializeTag() {
        this.gameObject.tag = "Enemy";
    }
}
