/*
 * Drives a boss enemy that alternates between chasing the player on a NavMesh and one of three
 * attacks picked at random: a worm-spawning ring around itself, a forward projectile, or a bite
 * aimed where the player stood. A coroutine that restarts itself every half second steers the
 * agent while the state is Move and checks whether the picked attack may start, either at once or
 * when a forward ray hits the player's collider. Starting an attack stops the agent and sets
 * animator flags. Animation events then spawn the damaging objects and, on "TurnIdle", run
 * Waiting, which pauses and sets the state back to Move. Update watches health and runs the death
 * sequence once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PinkQueenWormMovement : MonoBehaviour, IEnemy, IObjectWithTag
{
    private enum AttackType
    {
        SpawnWormAttack,
        FireBlastAttack,
        BiteAttack
    };

    /// <summary>
    /// Only Move lets UpdateMovement chase and detect, and while any of the three attack states is
    /// set, Attack returns without starting another.
    /// </summary>
    enum State
    {
        Idle, Move, SpawnWormAttack, Dead, FireBlastAttack, BiteAttack
    };

    /// <summary>
    /// Set at the end of EnemyDead so that Update, which keeps seeing health at or below zero, runs
    /// the death sequence once.
    /// </summary>
    bool gameOverCheck;

    [Header("[Enemy]")]

    NavMeshAgent agent;
    Animator animator;
    public GameObject enemy;
    private EnemyHealth enemyHealthScript;
    public GameObject smallWormPrefab;
    public GameObject spawnEffect;
    public int spawnIndex;

    public Transform biteAttackPoint;
    public GameObject fireBlastPrefab;
    public Transform fireBlastSpawnPoint;
    public GameObject rune;
    public Transform runeSpawnPoint;

    public Transform rayShootPosition;
    /// <summary>
    /// Overwritten by Detecting before each ray: 25 when the fire blast is picked, 5 for the bite.
    /// </summary>
    public float rayRange;

    /// <summary>
    /// Seconds Waiting pauses before chasing again; Moving rerolls it on every pass, so the first
    /// wait after Start uses the Inspector value.
    /// </summary>
    public float attackDelayTime;
    State state;

    /// <summary>
    /// Random.Range with int arguments excludes the upper bound, so this is 0 (spawn worms), 1
    /// (fire blast) or 2 (bite).
    /// </summary>
    public int randomNumber;

    public GameObject roundTargetPrefab;
    /// <summary>
    /// Position of the last warning marker, reused by the animation events to place the impact
    /// effect and damage collider on the same spot.
    /// </summary>
    public Vector3 roundTargetSpawnPosition;
    public GameObject roundAttackColliderPrefab;
    /// <summary>
    /// Damage collider from the latest worm or bite event; it lives until the next Waiting destroys
    /// it.
    /// </summary>
    private GameObject roundAttackCollider;
    public GameObject lineTarget;

    public GameObject explosionPrefab;

    public GameObject ringImapctPrefab;

    [Header("[Player]")]

    GameObject player;
    Transform playerTrans;

    [Header("[Manager]")]

    GameObject gameSceneGMGameObject;
    GameSceneGM gameSceneGM;

    private void Awake()
    {
        // If no object carries the Player or GameSceneGM tag, the lookup returns null and the
        // following GetComponent call throws.
        player = GameObject.FindGameObjectWithTag("Player");
        playerTrans = player.GetComponent<Transform>();
        agent = GetComponent<NavMeshAgent>();
        animator = GetComponent<Animator>();

        gameSceneGMGameObject = GameObject.FindGameObjectWithTag("GameSceneGM");
        gameSceneGM = gameSceneGMGameObject.GetComponent<GameSceneGM>();

        enemyHealthScript = GetComponent<EnemyHealth>();
        InitializeTag();
    }

    // Start is called before the first frame update
    void Start()
    {
        gameOverCheck = false;
        state = State.Idle;
        // Starting in Idle through Waiting delays the first chase by attackDelayTime.
        StartCoroutine("Waiting");
        transform.LookAt(player.transform.position);
        randomNumber = Random.Range(0, 3);
        StartCoroutine("UpdateMovement");
    }

    void Update()
    {
        // The first frame health is zero or below calls EnemyDead, which sets gameOverCheck so
        // later frames return early.
        if (enemyHealthScript.currentHealth <= 0.0f)
        {
            if (gameOverCheck) return;
            EnemyDead();
        }
    }

    /// <summary>
    /// Runs one pass, waits 0.5 s, then starts a fresh copy of itself; EnemyDead stops the pending
    /// copy by name.
    /// </summary>
    IEnumerator UpdateMovement()
    {
        if (PlayerMovement.alive) //If player is alive,
        {
            if (state == State.Move)  //State is move, More detect about moving,
            {
                Moving();
                Detecting();
            }
            else //state is not move(idle, attack, stun...) agen set dest(stop)
            {
                if (agent.enabled) //Agent have to can use in scene, Why? it can die.
                {
                    // Setting the destination to its own position halts the agent, and turning off
                    // updateRotation keeps it from rotating the worm while it stands.
                    agent.destination = this.transform.position;
                    agent.updateRotation = false;
                }
            }
        }
        else //DEAD, agen set dest(stop)
        {
            if (agent.enabled)
            {
                agent.destination = this.transform.position;
                agent.updateRotation = false;
            }
        }

        yield return new WaitForSeconds(0.5f);

        StartCoroutine("UpdateMovement");

    }

    /// <summary>
    /// Chases the player and tunes agent speed and attack delay by remaining health.
    /// </summary>
    void Moving()
    {
        if (state == State.Move)
        {
            animator.SetBool("move", true);

            animator.SetBool("idle", false);
            animator.SetBool("spawnWormAttack", false);
            animator.SetBool("fireBlastAttack", false);
            animator.SetBool("biteAttack", false);

            if (agent.enabled)
            {
                agent.updateRotation = true;
                agent.destination = playerTrans.position;
            }


            // At half health or less, for example 50 of 100, the worm turns and accelerates faster
            // and waits 2 to 3 s instead of 2.5 to 3.5 s between attacks.
            if (enemyHealthScript.currentHealth <= enemyHealthScript.maxHealth / 2.0f)
            {
                agent.speed = 8f;
                agent.angularSpeed = 800f;
                agent.acceleration = 10.0f;
                attackDelayTime = Random.Range(2f, 3f);
            }
            else
            {
                agent.speed = 8f;
                agent.angularSpeed = 500f;
                agent.acceleration = 8f;
                attackDelayTime = Random.Range(2.5f, 3.5f);
            }
        }
    }

    /// <summary>
    /// The worm attack fires on the first Move pass after facing the player; the other two need the
    /// forward ray to hit a collider tagged PlayerRayCollider within rayRange.
    /// </summary>
    void Detecting()
    {
        if (randomNumber == 0)
        {
            transform.LookAt(playerTrans);
            Attack();
        }
        else
        {
            if (randomNumber == 1) rayRange = 25f;
            if (randomNumber == 2) rayRange = 5f;

            RaycastHit hit;
            // Scaling by rayRange only sets the drawn debug line's length; Raycast limits the hit
            // distance with rayRange itself.
            var direction = (transform.TransformDirection(Vector3.forward)) * rayRange;

            Ray firstRay = new Ray(rayShootPosition.position, direction);
            Debug.DrawRay(rayShootPosition.position, direction, Color.green);

            if (Physics.Raycast(firstRay, out hit, rayRange))
            {
                if (hit.collider.gameObject.tag == "PlayerRayCollider")
                {
                    Attack();
                }
            }
        }
    }

    void Attack()
    {
        // Blocks a second attack while one is running, since UpdateMovement keeps polling.
        if (state == State.SpawnWormAttack || state == State.FireBlastAttack || state == State.BiteAttack)
        {
            return;
        }

        if (randomNumber == 0)
        {
            state = State.SpawnWormAttack;
            if (agent.enabled)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
            // The agent stays disabled for the whole attack so the worm holds still; Waiting
            // re-enables it.
            agent.enabled = false;

            // A flat 13-wide warning disc one unit up, parented so it follows the worm and removed
            // after 1.5 s; its position is kept for the later damage collider.
            var spawnedObj = Instantiate(roundTargetPrefab, transform.position + new Vector3(0f, 1f, 0f), transform.rotation);
            spawnedObj.GetComponent<Transform>().localScale = new Vector3(13f, 0.2f, 13f);
            spawnedObj.GetComponent<Transform>().parent = transform;
            roundTargetSpawnPosition = spawnedObj.GetComponent<Transform>().position;
            Destroy(spawnedObj, 1.5f);

            animator.SetBool("spawnWormAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }
        else if (randomNumber == 1)
        {
            state = State.FireBlastAttack;
            if (agent.enabled)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
            agent.enabled = false;

            // Warning marker for the fire blast, parented to the worm; no position is stored
            // because the projectile spawns from fireBlastSpawnPoint.
            var spawnedObjFireBlast = Instantiate(lineTarget, transform.position + new Vector3(0f, 1f, 0f), transform.rotation);
            spawnedObjFireBlast.GetComponent<Transform>().parent = transform;
            Destroy(spawnedObjFireBlast, 1.5f);

            animator.SetBool("fireBlastAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }
        else if (randomNumber == 2)
        {
            state = State.BiteAttack;
            if (agent.enabled)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
            agent.enabled = false;

            // Placed at the player's position and not parented, so the 10-wide marker stays where
            // the player stood and BiteAttackEnable strikes that spot even if the player moves.
            var spawnedObjBiteAttack = Instantiate(roundTargetPrefab, playerTrans.position, playerTrans.rotation);
            spawnedObjBiteAttack.GetComponent<Transform>().localScale = new Vector3(10f, 0.2f, 10f);
            roundTargetSpawnPosition = spawnedObjBiteAttack.GetComponent<Transform>().position;
            Destroy(spawnedObjBiteAttack, 1.5f);

            animator.SetBool("biteAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }

    }

    public IEnumerator Waiting()
    {
        // Clears the damage collider from the last worm or bite attack before the idle pause.
        if (roundAttackCollider != null)
        {
            Destroy(roundAttackCollider);
        }


        animator.SetBool("idle", true);
        animator.SetBool("spawnWormAttack", false);
        animator.SetBool("fireBlastAttack", false);
        animator.SetBool("biteAttack", false);
        animator.SetBool("move", false);

        yield return new WaitForSeconds(attackDelayTime);

        // TurnIdle rerolls randomNumber after StartCoroutine returns at the first yield, so this
        // check sees the next attack and the rune appears before an upcoming bite.
        if (randomNumber == 2)
        {
            GameObject spawnedRune = Instantiate(rune, runeSpawnPoint.position, runeSpawnPoint.rotation);
            spawnedRune.transform.parent = this.transform;
            Destroy(spawnedRune, 2.0f);
        }

        agent.enabled = true;

        state = State.Move;
    }

    /// <summary>
    /// Receives animation event names as strings, so each case must match the name set on the clip
    /// exactly.
    /// </summary>
    public void AttackAnimationEvent(string eventName)
    {
        switch (eventName)
        {
            case "TurnIdle":
                state = State.Idle;
                StartCoroutine("Waiting");
                randomNumber = Random.Range(0, 3);
                break;

            case "SpawnWormEffect":
                SmallWormSpawnManager.instance.SpawnWormsEffect();
                break;

            case "SpawnWormsEnable":
                
                SmallWormSpawnManager.instance.SpawnWorm();
                // Impact and damage collider use the stored marker position and the same 13 scale
                // as the worm-attack warning disc.
                GameObject spawnedRingImpact = Instantiate(ringImapctPrefab, roundTargetSpawnPosition, Quaternion.identity);
                spawnedRingImpact.transform.parent = this.transform;
                Destroy(spawnedRingImpact, 3f);

                roundAttackCollider = Instantiate(roundAttackColliderPrefab, roundTargetSpawnPosition, Quaternion.identity);
                roundAttackCollider.GetComponent<Transform>().localScale = new Vector3(13f, 0.2f, 13f);
                roundAttackCollider.GetComponent<Transform>().parent = transform;
                AudioManager.instance.EnemeyAttackMusicOn(0f);
                break;

            case "FireBlastAttackExtended":
                animator.SetBool("fireBlastAttackExtended", true);
                break;

            case "FireBlastAttackEnable":
                animator.SetBool("fireBlastAttackExtended", false);
                GameObject fireBlast = Instantiate(fireBlastPrefab, fireBlastSpawnPoint.position, fireBlastSpawnPoint.rotation);
                // Flies at 30 units per second along the spawn point's forward and is removed
                // after 5 s, so it can travel about 150 units.
                fireBlast.GetComponent<Rigidbody>().velocity = fireBlast.transform.forward * 30;
                AudioManager.instance.EnemeyAttackMusicOn(0f);
                Destroy(fireBlast, 5f);
                break;

            case "BiteAttackEnable":
                GameObject spawnedExplosion = Instantiate(explosionPrefab, biteAttackPoint.position, Quaternion.identity);
                spawnedExplosion.transform.parent = this.transform;
                Destroy(spawnedExplosion, 3f);
                roundAttackCollider = Instantiate(roundAttackColliderPrefab, roundTargetSpawnPosition, Quaternion.identity);
                roundAttackCollider.GetComponent<Transform>().localScale = new Vector3(10f, 0.2f, 10f);
                roundAttackCollider.GetComponent<Transform>().parent = transform;
                AudioManager.instance.EnemeyAttackMusicOn(0f);
                break;

            // Any other event name returns to idle without rerolling, so the same attack is picked
            // again.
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
        animator.SetBool("spawnWormAttack", false);
        animator.SetBool("fireBlastAttack", false);
        animator.SetBool("biteAttack", false);
        animator.SetBool("move", false);

        if (agent.enabled)
        {
            agent.destination = transform.position;
            agent.updateRotation = false;
        }

        gameSceneGM.Victory();
        // Stopping both coroutines by name ends the chase loop and any pending Waiting that would
        // set the state back to Move.
        StopCoroutine("UpdateMovement");
        StopCoroutine("Waiting");
        gameOverCheck = true;
    }
    public void InitializeTag()
    {
        // Sets the tag at runtime, replacing whatever tag the object had in the scene.
        this.gameObject.tag = "Enemy";
    }
}
