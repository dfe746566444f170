/*
 * Runs a red dragon enemy as a timed loop of idle, chase and one of three attacks, chosen by
 * randomNumber in the range 0 to 2. Waiting idles, shows a hint for the next attack and then
 * switches to Move. The UpdateMovement coroutine ticks every half second, chasing the player and
 * checking whether an attack should start. Attack disables the NavMeshAgent, and animation events
 * fired by the Animator's clips then enable hit colliders, effects and sounds. The TurnIdle event
 * ends an attack, restarts Waiting and picks the next attack. When health reaches zero, EnemyDead
 * stops the loop and reports victory.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RedDragonMovement : MonoBehaviour,IEnemy,IObjectWithTag
{
    /// <summary>
    /// Set once EnemyDead has run, so that Update does not call it again on later frames while
    /// health stays at or below zero.
    /// </summary>
    bool gameOverCheck;

    private enum State
    {
        Idle,
        Move,
        FireBreathAttack,
        BiteAttack,
        FlameStrikeAttack,
        Dead,

    }

    private enum AttackType
    {
        FireBreathAttack,
        BiteAttack,
        FlameStrikeAttack,
    }



    [Header("[Enemy]")]
    UnityEngine.AI.NavMeshAgent agent;
    private Animator animator;
    private EnemyHealth enemyHealthScript;
    public GameObject fireBreath;
    public BoxCollider firebreathCol;
    public GameObject fireBoundary;
    public SphereCollider fireBoundaryCol;
    private State state;
    /// <summary>
    /// Selects the next attack: 0 is fire breath, 1 is bite and 2 is flame strike. It is read by
    /// Detecting for the ray range, by Attack for the branch and by Waiting for the hint effect.
    /// </summary>
    public int randomNumber;

    public float attackDelayTime = 5f;
    public Transform rayShootPosition;
    public float rayRange = 10f;
    public float rotationSpeed = 1f;

    public GameObject rune;
    public Transform runeSpawnPoint;
    public GameObject circleLight;
    public GameObject roundTargetPrefab;
    public GameObject lineTarget;

    /// <summary>
    /// Holds where the bite telegraph appeared, so the damage collider spawned later by the
    /// BiteAttackEnable event lands on that spot, even if the player has moved away.
    /// </summary>
    public Vector3 roundTargetSpawnPosition;
    public GameObject roundAttackColliderPrefab;
    /// <summary>
    /// The live bite damage collider. The next run of Waiting destroys it.
    /// </summary>
    private GameObject roundAttackCollider;

    Rigidbody dragonRigidbody;


    public GameObject explosionPrefab;



    public Transform biteAttackPoint;

    [Header("[Player]")]
    private GameObject player;
    private Transform playerTrans;

    [Header("[Manager]")]

    private GameObject gameSceneGMGameObject;
    private GameSceneGM gameSceneGM;


    //initialize in Awake()
    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerTrans=player.GetComponent<Transform>();
        agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
        animator = GetComponent<Animator>();
        gameSceneGMGameObject = GameObject.FindGameObjectWithTag("GameSceneGM");
        gameSceneGM = gameSceneGMGameObject.GetComponent<GameSceneGM>();
        enemyHealthScript = this.GetComponent<EnemyHealth>();
        dragonRigidbody = GetComponent<Rigidbody>();

        InitializeTag();
    }
    //initialize
    private void Start()
    {
        
        gameOverCheck = false;
        state = State.Idle;      
        StartCoroutine("Waiting");
        // The first idle runs before the NavMeshAgent is enabled, so the dragon is turned to face
        // the player by hand.
        transform.LookAt(player.transform.position);

        randomNumber = Random.Range(0, 3);
        StartCoroutine("UpdateMovement");
    }

    private void Update()
    {
        
        // Once gameOverCheck is set, health staying at or below zero is ignored, so death runs
        // only once.
        if (enemyHealthScript.currentHealth <= 0)
        {
            if(gameOverCheck)
            {
                return;
            }

            EnemyDead();
        }
        
    }

    private void LateUpdate()
    {
        if(PlayerMovement.alive)
        {
            // During fire breath the agent is disabled, so the Rigidbody is turned here instead,
            // on the horizontal plane only. The slerp fraction is rotationSpeed times deltaTime;
            // for example, 1.5 × 0.016 turns about 2.4% of the remaining angle each frame.
            if (state == State.FireBreathAttack)
            {
                Vector3 directionToPlayer = playerTrans.position - transform.position;
                directionToPlayer.y = 0f;
                Quaternion lookRotation = Quaternion.LookRotation(directionToPlayer);
                dragonRigidbody.rotation = Quaternion.Slerp(dragonRigidbody.rotation, lookRotation, rotationSpeed * Time.deltaTime);
            }
        }
        
    }

    /// <summary>
    /// Restarts itself by name every 0.5 seconds instead of looping, which is why EnemyDead can
    /// stop it with StopCoroutine("UpdateMovement").
    /// </summary>
    IEnumerator UpdateMovement()
    {
        
        if(PlayerMovement.alive)
        {
            if (this.state == State.Move)
            {
                Moving();
                Detecting();
            }
            else
            {
                // In any state other than Move, or once the player is dead, the agent is told to
                // stay in place. The enabled check is needed because attacks disable the agent.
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


        yield return new WaitForSeconds(0.5f);
        StartCoroutine("UpdateMovement");
    }

    private void Moving()
    {

        if (this.state == State.Move)
        {
            animator.SetBool("move", true);
            animator.SetBool("idle", false);
            animator.SetBool("fireBreathAttack", false);
            animator.SetBool("biteAttack", false);
            animator.SetBool("flameStrikeAttack", false);

            if (agent.enabled == true)
            {
                agent.updateRotation = true;
                agent.destination = playerTrans.position;
            }


            // Below half health the dragon moves faster and attacks sooner. For example, with
            // maxHealth 100, a currentHealth of 50 gives 50 <= 50 and selects the faster values.
            if(enemyHealthScript.currentHealth <= enemyHealthScript.maxHealth / 2f)
            {
                agent.speed = 7f;
                agent.angularSpeed = 300f;
                agent.acceleration = 10f;

                // attackDelayTime is the total idle time that Waiting uses before the dragon moves
                // again.
                attackDelayTime = Random.Range(3f, 4f);
                rotationSpeed = 2.2f;
            }
            else
            {
                agent.speed = 5f;
                agent.angularSpeed = 200f;
                agent.acceleration = 8f;

                attackDelayTime = Random.Range(3.5f, 4.5f);
                rotationSpeed = 1.5f;
            }
            

            
        }
    }

    private void Detecting()
    {
        // Fire breath looks for the player up to 25 units away and bite up to 9, while flame
        // strike starts at once without a raycast.
        if (randomNumber == 0)
        {
            rayRange = 25f;
        }
        else if (randomNumber == 1)
        {
            rayRange = 9f;
        }
        else if (randomNumber == 2)
        {
            Attack();
            return;
        }

        RaycastHit enemyHit;
        
        Vector3 forward = transform.TransformDirection(Vector3.forward) * rayRange;
        Ray ray = new Ray(rayShootPosition.position, forward);
        Debug.DrawRay(rayShootPosition.position, forward, Color.green);

        // Only a hit on a collider tagged PlayerRayCollider starts the attack, so any other object
        // that blocks the ray delays it until a later tick.
        if (Physics.Raycast(ray, out enemyHit, rayRange))
        {

            if (enemyHit.collider.gameObject.tag == "PlayerRayCollider")
            {
                Attack();
            }
        }


    }

    // Attack and change the state to Attack
    private void Attack()
    {
        // An attack already in progress is not restarted by later ticks of UpdateMovement.
        if(state==State.FireBreathAttack||state==State.BiteAttack||state==State.FlameStrikeAttack)
        {
            return;
        }

        if (randomNumber == 0)
        {
            state = State.FireBreathAttack;
            if(agent.enabled==true)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
            agent.enabled = false;

            // The line telegraph is parented to the dragon so that it turns with the dragon during
            // the breath. It is removed after 1.8 seconds.
            GameObject line = Instantiate(lineTarget, transform.position, transform.rotation);
            line.GetComponent<Transform>().parent = this.transform;
            Destroy(line, 1.8f);

            animator.SetBool("fireBreathAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);


            agent.updateRotation = true;
            

        }


        if(randomNumber==1)
        {
            state = State.BiteAttack;
            if (agent.enabled == true)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
            agent.enabled = false;

            // The bite telegraph is placed where the player stands at this moment, and its scale
            // matches the damage collider spawned later.
            GameObject biteTarget = Instantiate(roundTargetPrefab, playerTrans.position, playerTrans.rotation);
            biteTarget.GetComponent<Transform>().localScale = new Vector3(13f, 0.2f, 13f);
            roundTargetSpawnPosition = biteTarget.GetComponent<Transform>().position;
            

            Destroy(biteTarget, 1.35f);

            animator.SetBool("biteAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }

        if(randomNumber==2)
        {
            state = State.FlameStrikeAttack;
            if (agent.enabled == true)
            {
                agent.destination = transform.position;
                agent.updateRotation = false;
            }
            agent.enabled = false;

            animator.SetBool("flameStrikeAttack", true);
            animator.SetBool("move", false);
            animator.SetBool("idle", false);
        }
    }


    // Idle for a while
    public IEnumerator Waiting()
    {
        // Removes any bite collider left over from the previous attack before idling.
        if(roundAttackCollider!=null)
        {
            Destroy(roundAttackCollider);
        }
        animator.SetBool("idle", true);
        animator.SetBool("fireBreathAttack", false);
        animator.SetBool("biteAttack", false);
        animator.SetBool("fireBreathAttackExtended", false);
        animator.SetBool("flameStrikeAttack", false);
        animator.SetBool("move", false);


        yield return new WaitForSeconds(1.5f);

        // This runs after the first wait, so it reads the randomNumber that the TurnIdle event
        // picked right after starting this coroutine. The hint therefore matches the coming
        // attack.
        if(randomNumber==0)
        {
            Instantiate(circleLight, runeSpawnPoint.position, runeSpawnPoint.rotation);
        }

        if( randomNumber ==1)
        {
            Instantiate(rune, runeSpawnPoint.position, runeSpawnPoint.rotation);
        }

        // The two waits add up to attackDelayTime. For example, a delay of 4 gives 1.5 + 2.5
        // seconds before the agent is enabled again and chasing resumes.
        yield return new WaitForSeconds(attackDelayTime-1.5f);
        agent.enabled = true;
        state = State.Move;
    }


    public void AnimationEvent(string eventName)
    {
        // The Animator's clips call this by event name, so the strings must match the names set on
        // the clips.
        switch (eventName)
        {
            case "TurnIdle":
                state = State.Idle;
                StartCoroutine("Waiting");
                // The next attack is picked after Waiting has already reached its first yield,
                // which leaves Waiting's hint step to see the new value.
                randomNumber = Random.Range(0, 3);
                break;


            case "FireBreathEnable":
                fireBreath.SetActive(true);
                fireBoundary.SetActive(true);
                AudioManager.instance.LoopingEnemySound(true);
                // The looping sound and the fire objects are turned off again when
                // FireBreathDuration ends.
                StartCoroutine("FireBreathDuration");
                break;


            case "BiteAttackEnable":

                GameObject explosion = Instantiate(explosionPrefab, biteAttackPoint.position, Quaternion.identity);
                explosion.transform.parent = transform;
                Destroy(explosion, 3f);

                // Spawned at the position stored by Attack and parented to the dragon, and
                // destroyed by the next run of Waiting.
                roundAttackCollider=Instantiate(roundAttackColliderPrefab, roundTargetSpawnPosition,Quaternion.identity);
                roundAttackCollider.GetComponent<Transform>().localScale= new Vector3(13f, 0.2f, 13f);

                roundAttackCollider.GetComponent<Transform>().parent = this.transform;
                AudioManager.instance.EnemeyAttackMusicOn(0f);

                break;
            case "FlameStrikeAttackEffect":
                FlameStrikeSpawnManager.instance.SpawnFlameEffect();
                break;

            case "FlameStrikeAttackEnable":
                FlameStrikeSpawnManager.instance.SpawnFlame();
                AudioManager.instance.EnemeyAttackMusicOn(0f);
                break;


            // An unknown event name returns the dragon to idle without picking a new randomNumber,
            // so the same attack comes again.
            default:
                state = State.Idle;
                StartCoroutine("Waiting");
                break;

        }
    }

    public IEnumerator FireBreathDuration()
    {
        // The breath collider turns on 1 second after the event and the boundary collider 1.5
        // seconds after it. Both switch off 5 seconds after the event.
        yield return new WaitForSeconds(1f);
        firebreathCol.enabled = true;
        yield return new WaitForSeconds(0.5f);
        fireBoundaryCol.enabled = true;

        yield return new WaitForSeconds(3.5f);
        firebreathCol.enabled = false;
        fireBoundaryCol.enabled = false;
        fireBreath.SetActive(false);
        AudioManager.instance.LoopingEnemySound(false);
        fireBoundary.SetActive(false);
        // Setting this flag lets the Animator move on from the breath clip. Waiting clears it
        // again.
        animator.SetBool("fireBreathAttackExtended", true);
    }



    public void EnemyDead()
    {
        state = State.Dead;
        animator.SetBool("death", true);
        animator.SetBool("idle", false);
        animator.SetBool("fireBreathAttack", false);
        animator.SetBool("biteAttack", false);
        animator.SetBool("flameStrikeAttack", false);
        animator.SetBool("move", false);

        if (agent.enabled == true)
        {
            agent.destination = transform.position;
            agent.updateRotation = false;
        }


        // Victory is reached through this method, which the gameOverCheck guard in Update lets run
        // only once.
        gameSceneGM.Victory();


        // Both coroutines were started by name, so stopping them by name works. This ends both the
        // half-second tick and any pending switch to Move.
        StopCoroutine("UpdateMovement");
        StopCoroutine("Waiting");
        gameOverCheck = true;
    }

    public void InitializeTag()
    {
        // Called from Awake, so the object carries the Enemy tag before any Start method runs.
        this.gameObject.tag = "Enemy";
    }


}
