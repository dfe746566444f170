/*
 * Drives the player from joystick or keyboard input and runs a basic attack, two skills and a
 * roll. Update reads input into h and v, and LateUpdate then moves and turns the rigidbody. Each
 * action starts only while alive and controllerActive are set and acting is clear. It then sets
 * acting, raises an animator bool, disables its button and starts a cooldown coroutine that
 * re-enables it. The animation clips call AnimationEvent by name to push force, open hit
 * colliders, spawn the bullet and clear acting again, so actions rely on those events arriving.
 * FallOver sets tumbled, which blocks movement until the "EndOfRevive" event.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PlayerMovement : MonoBehaviour, IObjectWithTag, IPlayer
{
    /// <summary>
    /// Holds this frame's displacement; Turn reads it right after Move, so LookRotation faces the
    /// direction just moved.
    /// </summary>
    Vector3 movement;                   // 플레이어 움직임
    Rigidbody playerRigidbody;          // 물리 사용시 리짓바디 변수
    public float playerSpeed;           // 플레이어 스피드
    public float rotationSpeed;
    public int additionalSpeed;

    Animator animator;      // 플레이어 오브젝트들의 애니매이터 컴포넌트들 넣기 위한 변수

    float h;                // 수평, 수직 값 저장변수
    float v;

    public bool moving;     // 플레이어가 이동중인지 확인하기 위한 bool값
    public bool acting;     // 플레이어가 공격이나 점프 등 행동중인지 확인하기 위한 bool값
    /// <summary>
    /// Set by FallOver and cleared only by the "EndOfRevive" event; while set, LateUpdate skips
    /// Move and Turn but still updates the animation.
    /// </summary>
    public bool tumbled;    // 플레이어가 넘어진 상태인지 확인하기 위한 bool값
    /// <summary>
    /// Static, so it is shared by every instance; Start sets it true, and DeadPlayer and the death
    /// zone set it false.
    /// </summary>
    public static bool alive;              // 플레이어 살아있는 지 확인하기 위한 bool값

    [Header("[Control]")]
    public Button attackBtn;              //기본 공격 쿨타임 확인용 btn
    public Image attackBtnImg;
    public Button skillAttack1Btn;              // skill1 공격 쿨타임 확인용 btn
    public Button skillAttack2Btn;              // skill2 공격 쿨타임 확인용 btn
    public Button dashBtn;              //구르기 쿨타임 확인용 btn
    public Image dashBtnImg;
    public JoystickManager joystickManager;
    public ButtonCooltimeManager BtnCooltimeScript;

    [Header("[Attack]")]
    private int attackPattern;                                                  // 공격 패턴을 결정할 랜덤 숫자 변수
    public PlayerHealth playerHealth;
    public GameObject[] weapon;

    /// <summary>
    /// Static gate read by Update, LateUpdate and every action method; with it false, input is not
    /// read and nothing moves or attacks.
    /// </summary>
    public static bool controllerActive; // 컨트롤러 활성화 여부 정적 변수

    public GameObject bulletPrefab;        // 스킬 공격 1 에서 사용할 총알 프리팹
    public Transform bulletStartPoint;        // 스킬 공격 1에서 총알 프리팹이 생성될 위치

    public SphereCollider basicAttackSphereCollider;             // 기본 공격의 스피어 콜라이더
    public SphereCollider skillAttack2SphereCollider;             // 2번째 스킬 공격의 스피어 콜라이더

    public GameObject dashEffectPrefab;               // 스킬 공격 2 에서 사용할 대시 이펙트 프리팹
    public GameObject rollEffectPrefab;               // 구르기 파티클 이펙트 프리팹

    [Header("[Manager]")]
    public GameSceneGM gameSceneGM;
    public SaveManger saveManger;
    public CameraManager cameraManager;

    /// <summary>
    /// Components and the tag are set in Awake so they are ready before any Start or input handling
    /// runs.
    /// </summary>
    private void Awake()
    {
        playerRigidbody = gameObject.GetComponent<Rigidbody>();
        animator = gameObject.GetComponent<Animator>();
        InitializeTag();
    }

    void Start()
    {
        // Resets the static flags so a new run begins with input on, the player alive and damage
        // possible.
        PlayerMovement.controllerActive = true; // 게임 시작 시 컨트롤러 활성화
        PlayerMovement.alive = true;
        PlayerHealth.hitable = true;
        // Starting speed from the saved level, e.g. SpeedLV 5 gives 9. Move overwrites playerSpeed
        // with its own formula on every moving frame.
        playerSpeed = 7 + saveManger.SpeedLV * 0.4f; // 기본 스피드값 설정
        rotationSpeed = 5f;
    }
    void Update()
    {
        if (controllerActive)
        {
            // On iPhone and Android only the on-screen joystick is read. Elsewhere the keyboard
            // raw axes (-1, 0 or 1, unsmoothed) are used unless the joystick is active.
            if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
            {
                h = joystickManager.x;
                v = joystickManager.y;
            }
            else
            {
                if (joystickManager.joystickActivation)
                {
                    h = joystickManager.x;
                    v = joystickManager.y;
                }
                else
                {
                    h = Input.GetAxisRaw("Horizontal");
                    v = Input.GetAxisRaw("Vertical");
                }
            }

            animator.SetFloat("Input X", h);
            animator.SetFloat("Input Z", v);
        }
    }
    /// <summary>
    /// Runs after every Update, so movement uses this frame's h and v.
    /// </summary>
    void LateUpdate()
    {
        if (alive && controllerActive) // Global controller ok => playerController true
        {
            // With input held while tumbled, moving keeps whatever value it had before.
            if (h != 0 || v != 0)
            {
                if (tumbled == false)
                {
                    moving = true;
                    Move(h, v);
                    Turn();
                }
            }
            else { moving = false; }

            Animation(h, v);
        }
    }
    /// <summary>
    /// Normalizing makes diagonal input as fast as straight input. Speed is 7 + SpeedLV*0.08
    /// normally and 4 + SpeedLV*0.08 while acting, e.g. SpeedLV 10 gives 7.8 or 4.8 units per
    /// second, scaled by the frame's deltaTime.
    /// </summary>
    void Move(float h, float v)
    {
        if (!acting)
        {
            playerSpeed = 7 + saveManger.SpeedLV * 0.08f;
            movement.Set(h, 0, v);
            movement =
                movement.normalized * playerSpeed * Time.deltaTime;
            playerRigidbody.MovePosition(transform.position + movement);
        }
        else
        {
            playerSpeed = 4 + saveManger.SpeedLV * 0.08f;
            movement.Set(h, 0, v);
            movement =
                movement.normalized * playerSpeed * Time.deltaTime;
            playerRigidbody.MovePosition(transform.position + movement);
        }
    }
    /// <summary>
    /// Slerps toward the movement direction by rotationSpeed*deltaTime of the remaining angle, e.g.
    /// 6 at 60 fps turns a tenth per frame; acting lowers it to 4. LateUpdate calls this only with
    /// non-zero input, so movement is not a zero vector.
    /// </summary>
    void Turn()
    {
        if (!acting)
        {
            rotationSpeed = 6f;
            Quaternion newRotation = Quaternion.LookRotation(movement);
            playerRigidbody.rotation = Quaternion.Slerp(playerRigidbody.rotation, newRotation, rotationSpeed * Time.deltaTime);
        }
        else
        {
            rotationSpeed = 4f;
            Quaternion newRotation = Quaternion.LookRotation(movement);
            playerRigidbody.rotation = Quaternion.Slerp(playerRigidbody.rotation, newRotation, rotationSpeed * Time.deltaTime);
        }
    }
    void Animation(float h, float v)
    {                      // 플레이어의 움직임에 따른 애니매이션 설정
        if (h != 0 || v != 0)
        {
            animator.SetBool("Idle", false);
            animator.SetBool("Moving", true);
        }
        else
        {
            animator.SetBool("Idle", true);
            animator.SetBool("Moving", false);
        }
    }
    #region BasicAttack
    public void BasicAttack()      // 플레이어의 기본 공격, 쿨타임, 3개의 애니메이션 중 하나를 랜덤 출력
    {
        if (alive && controllerActive)
        {
            if (!acting)
            {
                acting = true;
                AudioManager.instance.BasicAtkMusicOn();
                // leftTime slots are 0 basic, 1 roll, 2 skill 1, 3 skill 2; the value feeds the
                // button's cooldown display and matches the coroutine's wait.
                BtnCooltimeScript.leftTime[0] = SaveManger.instance.PlayerSkillCooltime[0];
                // Integer Random.Range excludes the upper bound, so the pattern is 0, 1 or 2, one
                // per attack clip.
                attackPattern = Random.Range(0, 3);

                switch (attackPattern)
                {
                    case 0:
                        animator.SetBool("Attack", true);
                        break;
                    case 1:
                        animator.SetBool("Attack2", true);
                        break;
                    case 2:
                        animator.SetBool("Attack3", true);
                        break;
                    default:
                        animator.SetBool("Attack", true);
                        break;
                }

                // The button comes back after the cooldown, or earlier from the "EndOfBasicAttack"
                // event or FallOver.
                attackBtn.enabled = false;
                StartCoroutine(BasicAttackCoolTime());
                animator.SetBool("Moving", false);
                animator.SetBool("Idle", false);
            }
        }
    }
    public IEnumerator BasicAttackCoolTime()
    {
        yield return new WaitForSeconds(SaveManger.instance.PlayerSkillCooltime[0]);
        attackBtn.enabled = true;
    }
    #endregion
    #region SkillAttack1
    public void SkillAttack1()
    {                   // 플레이어의 스킬 공격 1 애니매이션 출력 과 쿨타임 구현
        if (alive && controllerActive)
        {
            if (!acting)
            {
                acting = true;
                AudioManager.instance.SoundActivate("skill1sound");
                // Cooldown shrinks 0.5 s per IntelligenceLV, e.g. base 10 at level 4 gives 8 s.
                // SkillAttack1CoolTime recomputes the same formula when it starts.
                BtnCooltimeScript.leftTime[2] = SaveManger.instance.PlayerSkillCooltime[2] - SaveManger.instance.IntelligenceLV * 0.5f;
                animator.SetBool("SkillAttack1", true);
                animator.SetBool("Moving", false);
                animator.SetBool("Idle", false);
                skillAttack1Btn.enabled = false;
                StartCoroutine(SkillAttack1CoolTime());
            }
        }
    }
    public IEnumerator SkillAttack1CoolTime()
    {
        yield return new WaitForSeconds(SaveManger.instance.PlayerSkillCooltime[2] - SaveManger.instance.IntelligenceLV * 0.5f);
        skillAttack1Btn.enabled = true;
    }
    /// <summary>
    /// Called through the "SpawnSkillAttackOneBullet" event. The bullet spawns at bulletStartPoint
    /// but is pushed along the player's forward with force 1000, marked Skill1, and destroyed after
    /// 1.1 s.
    /// </summary>
    public void SkillAttackOneSpawnBullet()
    {          // 스킬 공격 1 에서 총알 나가는 이벤트를 애니매이션 내부에서 호출하도록 하여 총알 나가는 시간 조절
        GameObject bullet = Instantiate(bulletPrefab, bulletStartPoint.position, bulletStartPoint.rotation);                     // 총알 스폰
        Vector3 forward = transform.forward;        // 총알 전방향 벡터 구함
        bullet.GetComponent<Rigidbody>().AddForce(forward * 1000f);                                           // 총알 특정 위치 방향으로 나가게 함
        bullet.GetComponent<PlayerBulletSkillAttack>().bulletType = PlayerBulletSkillAttack.BulletType.Skill1;
        Destroy(bullet, 1.1f);
    }
    #endregion
    #region SkillAttack2

    public void SkillAttack2()
    {                                  // 플레이어의 스킬 공격 2 애니매이션 출력 과 쿨타임 구현
        if (alive && controllerActive)
        {
            if (!acting)
            {
                acting = true;
                AudioManager.instance.SoundActivate("skill2sound");
                // Same formula as skill 1 but on slot 3: base minus 0.5 s per IntelligenceLV.
                BtnCooltimeScript.leftTime[3] = SaveManger.instance.PlayerSkillCooltime[3] - SaveManger.instance.IntelligenceLV * 0.5f;
                animator.SetBool("SkillAttack2", true);
                animator.SetBool("Moving", false);
                animator.SetBool("Idle", false);
                skillAttack2Btn.enabled = false;
                StartCoroutine(SkillAttack2CoolTime());
            }
        }
    }
    public IEnumerator SkillAttack2CoolTime()
    {
        yield return new WaitForSeconds(SaveManger.instance.PlayerSkillCooltime[3] - SaveManger.instance.IntelligenceLV * 0.5f);
        skillAttack2Btn.enabled = true;
    }
    #endregion
    #region Roll
    /// <summary>
    /// Makes the player unhittable immediately; the "MiddleOfRoll" event restores hitable, so
    /// protection covers only the first part of the clip.
    /// </summary>
    public void Roll()
    {                                    // 플레이어의 구르기 애니매이션 출력 과 쿨타임 구현
        if (alive && controllerActive)
        {
            if (!acting)
            {
                acting = true;
                PlayerHealth.hitable = false;
                AudioManager.instance.SoundActivate("dashsound");
                BtnCooltimeScript.leftTime[1] = SaveManger.instance.PlayerSkillCooltime[1];
                dashBtn.enabled = false;
                animator.SetBool("Roll", true);
                animator.SetBool("Moving", false);
                animator.SetBool("Idle", false);
                StartCoroutine(RollCoolTime());
            }
        }
    }
    public IEnumerator RollCoolTime()
    {
        yield return new WaitForSeconds(SaveManger.instance.PlayerSkillCooltime[1]);
        dashBtn.enabled = true;
    }
    #endregion

    /// <summary>
    /// Clears every action bool so the tumble clip plays, re-enables the attack and dash buttons,
    /// and blocks damage until the "EndOfRevive" event.
    /// </summary>
    public void FallOver()
    {        // 기절 했을 때 실행
        tumbled = true;
        animator.SetBool("Tumble", true);

        animator.SetBool("Attack", false);
        animator.SetBool("Attack2", false);
        animator.SetBool("Attack3", false);
        animator.SetBool("SkillAttack1", false);
        animator.SetBool("SkillAttack2", false);
        animator.SetBool("Roll", false);

        attackBtn.enabled = true;
        dashBtn.enabled = true;

        PlayerHealth.hitable = false;

    }

    /// <summary>
    /// Single receiver for the clips' named events; a name not listed here falls to default, which
    /// clears GetUp and returns to idle.
    /// </summary>
    public void AnimationEvent(string eventName)            // 플레이어의 모든 애니메이션 이벤트 여기서 실행
    {
        switch (eventName)
        {
            case "GetUp":
                animator.SetBool("GetUp", true);
                animator.SetBool("Tumble", false);
                break;
            // Ends the tumble: clears all action bools, closes both hit colliders, restores damage
            // and clears tumbled and acting, so control returns fully.
            case "EndOfRevive":
                animator.SetBool("Attack", false);
                animator.SetBool("Attack2", false);
                animator.SetBool("Attack3", false);
                animator.SetBool("SkillAttack1", false);
                animator.SetBool("SkillAttack2", false);
                animator.SetBool("Roll", false);
                animator.SetBool("GetUp", false);
                animator.SetBool("Idle", true);
                basicAttackSphereCollider.enabled = false;
                skillAttack2SphereCollider.enabled = false;
                PlayerHealth.hitable = true;
                tumbled = false;
                acting = false;
                break;

            case "StartOfRoll":
                // Pushes along the player's facing with force 1500 and closes the basic attack
                // collider in case a roll cut into an attack window.
                Vector3 forward = transform.TransformDirection(Vector3.forward);
                playerRigidbody.AddForce(forward * 1500f);
                basicAttackSphereCollider.enabled = false;
                GameObject rollEffect = Instantiate(rollEffectPrefab, transform.position, transform.rotation);
                Destroy(rollEffect, 2f);
                break;
            case "MiddleOfRoll":
                PlayerHealth.hitable = true;
                break;
            // Clears acting so movement speed and actions recover; the dash button stays off until
            // RollCoolTime ends.
            case "EndOfRoll":
                animator.SetBool("Roll", false);
                animator.SetBool("Moving", false);
                animator.SetBool("Idle", true);
                acting = false;
                break;

            case "EndOfBasicAttack":
                animator.SetBool("Attack", false);
                animator.SetBool("Attack2", false);
                animator.SetBool("Attack3", false);
                animator.SetBool("Moving", false);
                animator.SetBool("Idle", true);
                // Re-enables the attack button as soon as the clip ends, possibly before
                // BasicAttackCoolTime finishes.
                attackBtn.enabled = true;
                basicAttackSphereCollider.enabled = false;
                acting = false;
                break;

            case "SpawnSkillAttackOneBullet":
                SkillAttackOneSpawnBullet();
                break;
            case "EndOfSkillAttackOne":
                animator.SetBool("SkillAttack1", false);
                acting = false;
                break;

            case "SkillAttackTwoDashFoward":
                // Skill 2's lunge uses force 2000 along the facing; the dash effect is removed
                // after 3 s.
                Vector3 forward2 = transform.TransformDirection(Vector3.forward);
                playerRigidbody.AddForce(forward2 * 2000f);
                GameObject dashEffect = Instantiate(dashEffectPrefab, transform.position, transform.rotation);
                Destroy(dashEffect, 3f);
                break;
            // Skill 2 deals hits only between this event and "SkillAttackTwoDisableCollider".
            case "SkillAttackTwoEnableCollider":
                skillAttack2SphereCollider.enabled = true;
                break;
            case "SkillAttackTwoDisableCollider":
                skillAttack2SphereCollider.enabled = false;
                break;
            case "EndOfSkillAttackTwo":
                animator.SetBool("SkillAttack2", false);
                acting = false;
                break;
            case "BasicAttackEnableCollider":
                basicAttackSphereCollider.enabled = true;
                break;
            case "BasicAttackDisableCollider":
                basicAttackSphereCollider.enabled = false;
                break;


            default:
                animator.SetBool("GetUp", false);
                animator.SetBool("Moving", false);
                animator.SetBool("Idle", true);
                break;
        }

    }
    /// <summary>
    /// With alive false, LateUpdate stops moving the player and every action is refused; Update
    /// still reads input into the animator.
    /// </summary>
    public void DeadPlayer()
    {                                                    // 체력이 0이 되면 사망 애니메이션 출력 후 플레이어는 움직이지 못함
        animator.SetBool("Death", true);
        alive = false;
    }
    public void TurnIdle()
    {
        animator.SetBool("Idle", true);
        animator.SetBool("Moving", false);
    }

    private void OnTriggerEnter(Collider other)
    {
        // The alive check makes falling into the zone trigger game over only once.
        if (other.gameObject.tag == "DeathZone")
        {
            if (alive)
            {
                Debug.Log("bugcheck2 deathzone collide");
                playerHealth.GameOverByFallingDown();
                animator.SetBool("FallingDown", true);
                alive = false;
            }
        }
    }

    public void InitializeTag()
    {
        gameObject.tag = "Player";
    }
}
