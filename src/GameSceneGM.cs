/*
 * Runs one stage of play. On Start it loads the save, activates the island for the saved stage and
 * moves the player onto it. Coroutines then stagger the enemy spawn, the countdown and the
 * unlocking of controls, while a self-restarting coroutine counts elapsed seconds. GameOver and
 * Victory end the round by setting the static flags that stop the clock, writing counters to the
 * save and scheduling the end panels. Victory also awards stars from the health left, unlocks the
 * next stage and spawns rewards. Stage numbers are 1-based and index the per-stage arrays at
 * currentStage - 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GooglePlayGames;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.BasicApi;
using UnityEngine.SceneManagement;

public class GameSceneGM : MonoBehaviour
{
    /// <summary>
    /// 1-based stage read from the save in Start; every per-stage array is indexed with this value
    /// minus one.
    /// </summary>
    public int currentStage;
    /// <summary>
    /// Static, so the value outlives a scene reload; Start resets both flags for each round.
    /// </summary>
    public static bool victory;
    public static bool gameover;

    [Header("[Enemy]")]
    public GameObject[] enemy;
    public static bool spawned;
    /// <summary>
    /// Kept so the Victory coroutine can drop the treasure where the enemy was created.
    /// </summary>
    GameObject enemySpawned;
    public GameObject spawnEffectPrefab;

    [Header("[Player]")]
    public GameObject player;
    Transform playerTrans;
    public PlayerMovement playerMovement;

    [Header("[Managers]")]
    public CameraManager cameraManager;
    public AudioManager audioManager;
    public SaveManger savedData;
    public CoinGemManager coinGemManager;

    [Header("[GameOver Victory Panel]")]
    public GameObject[] stars;
    public PlayerHealth playerHealth;

    public GameObject gameOverPanel, victoryPanel, finalVictoryPanel;
    public PlayerPickUp playerPickup;
    public Text gameOverCoinPickedUpText, gameOverGemPickedUpText;
    public GameObject[] treasure;


    [Header("[Text]")]
    public Text countDownText;
    public Text coinText, gemText;
    public Text[] enemyNameText;
    public Text[] timeText;

    [Header("[Map]")]
    public GameObject[] island;
    public Transform[] playerSpawnPoints;
    public Transform[] enemySpawnPoints;
    public GameObject[] environmentParticleEffects;

    [Header("[Etc]")]
    public GameObject controllerCanvas;
    public PlayerMovement playerController;
    public GameObject enemyHealthSliderObj;
    public GameObject objectSpawnPoints, coinGemSpawnPoints;
    public GameObject treasurePrefab;
    
    /// <summary>
    /// Whole seconds since the round started, added to the saved TotalTime on either ending.
    /// </summary>
    public int timer;


    void Awake()
    {
        playerTrans = player.GetComponent<Transform>();
    }

    void Start()
    {
        // Loads first so that CurrentStage is read from the saved data.
        SaveManger.instance.Load();
        currentStage = SaveManger.instance.CurrentStage;
        // Depends on currentStage being set above, since it picks the island by it.
        InitializeMapAndPlayerPosition();
        victory = false;
        gameover = false;
        spawned = false;
        // Movement stays locked until CountDown re-enables it six seconds in.
        playerController.enabled = false;
        // With a 4 s pause the enemy appears at 5 s and its spawn effect is removed at 6 s.
        // CountDown(2) shows the health slider at 4 s, unlocks control at 6 s and hides the
        // countdown text at 8 s.
        StartCoroutine(SpawnEnemy(4.0F));
        StartCoroutine(CountDown(2.0F));
        for (int i = 0; i < enemyNameText.Length; i++)
        {
            enemyNameText[i].text = savedData.ReturnEnemyName(currentStage);
        }
        UpdateText();
        StartCoroutine(UpdateTime());
    }

    public void UpdateText()
    {
        coinText.text = "" + savedData.Coin;
        gemText.text = "" + savedData.Gem;
      
    }

    /// <summary>
    /// Waits one second, advances timer and writes it to every time label as minutes and
    /// zero-padded seconds. It then starts a fresh copy of itself, and the chain ends at the first
    /// call that finds victory or gameover set.
    /// </summary>
    IEnumerator UpdateTime()
    {
        if(victory == false && gameover == false)
        {
            yield return new WaitForSeconds(1);
            timer++;
            // For timer = 75: m = 1 and s = 75 - 60 = 15, shown as "1:15".
            int m = Mathf.FloorToInt(timer / 60f);
            int s = Mathf.FloorToInt(timer - m * 60f);
            string timeWithFormat = string.Format("{0:0}:{1:00}", m, s);
            foreach(Text T in timeText)
            {
                T.text = timeWithFormat;
            }
            StartCoroutine(UpdateTime());
        }
    }

    public void InitializeMapAndPlayerPosition()
    {
        // Hides every island first so only the selected one stays active.
        for(int i = 0; i < island.Length; i++)
        {
            island[i].SetActive(false);
        }

        // Stage n activates island n-1 and uses spawn point n-1, and any value outside 1 to 4
        // falls back to the first island. The object and coin/gem spawn roots are moved onto the
        // chosen island.
        switch (currentStage)
        {
            case 1:
                island[0].SetActive(true);
                playerTrans.position = playerSpawnPoints[0].position;
                objectSpawnPoints.GetComponent<Transform>().position = island[0].GetComponent<Transform>().position;
                coinGemSpawnPoints.GetComponent<Transform>().position = island[0].GetComponent<Transform>().position;
                break;
            case 2:
                island[1].SetActive(true);
                playerTrans.position = playerSpawnPoints[1].position;
                objectSpawnPoints.GetComponent<Transform>().position = island[1].GetComponent<Transform>().position;
                coinGemSpawnPoints.GetComponent<Transform>().position = island[1].GetComponent<Transform>().position;
                break;
            case 3:
                island[2].SetActive(true);
                playerTrans.position = playerSpawnPoints[2].position;
                objectSpawnPoints.GetComponent<Transform>().position = island[2].GetComponent<Transform>().position;
                coinGemSpawnPoints.GetComponent<Transform>().position = island[2].GetComponent<Transform>().position;
                break;
            case 4:
                island[3].SetActive(true);
                playerTrans.position = playerSpawnPoints[3].position;
                objectSpawnPoints.GetComponent<Transform>().position = island[3].GetComponent<Transform>().position;
                coinGemSpawnPoints.GetComponent<Transform>().position = island[3].GetComponent<Transform>().position;
                break;
            default:
                island[0].SetActive(true);
                playerTrans.position = playerSpawnPoints[0].position;
                objectSpawnPoints.GetComponent<Transform>().position = island[0].GetComponent<Transform>().position;
                coinGemSpawnPoints.GetComponent<Transform>().position = island[0].GetComponent<Transform>().position;
                break;
        }
    }

    public IEnumerator SpawnEnemy(float pauseTime)
    {
        // The enemy is created inactive and shown only after the spawn effect has played for
        // pauseTime + 1 seconds.
        GameObject enemyObj = Instantiate(enemy[currentStage - 1], enemySpawnPoints[currentStage - 1].position, Quaternion.identity);
        enemyObj.SetActive(false);
        enemySpawned = enemyObj;
        var spawnEffect = Instantiate(spawnEffectPrefab, enemySpawnPoints[currentStage - 1].position, enemySpawnPoints[currentStage - 1].rotation);
        spawnEffect.GetComponent<Transform>().rotation = Quaternion.Euler(-90.0F, 0, 0);
        yield return new WaitForSeconds(pauseTime + 1.0F);
        enemyObj.SetActive(true);
        // Static flag that other scripts can read to know the enemy is live.
        spawned = true;
        yield return new WaitForSeconds(1.0F);
        Destroy(spawnEffect);     
    }

    /// <summary>
    /// Records the loss at once: it sets the flags that stop the clock, counts the death, adds the
    /// elapsed time and saves, all before the panel appears five seconds later.
    /// </summary>
    public void GameOver()
    {
        victory = false;
        gameover = true;
        cameraManager.CloseUp();
        savedData.TotalDeath++;
        savedData.TotalTime += timer;
        savedData.Save();
        audioManager.GameOverSoundOn();
        audioManager.MusicOffAfterVictoryOrGameOver();
        StartCoroutine(GameOver(5.0F));     
    }

    /// <summary>
    /// Overload run after the delay: it hides the on-screen controls, drops the game-over panel and
    /// shows the coins and gems picked up this round.
    /// </summary>
    public IEnumerator GameOver(float pauseTime)
    {
        yield return new WaitForSeconds(pauseTime);
        controllerCanvas.SetActive(false);
        UITweenManager.instance.DropDown(gameOverPanel);
        gameOverCoinPickedUpText.text = "" + playerPickup.coinPickedUpThisGame;
        gameOverGemPickedUpText.text = "" + playerPickup.gemPickedUpThisGame;
    }

    public IEnumerator CountDown(float pauseTime)
    {
        // Waits twice pauseTime before the enemy health slider appears, so with 2 s it shows at 4
        // s.
        yield return new WaitForSeconds(pauseTime * 2);
        enemyHealthSliderObj.SetActive(true);
        yield return new WaitForSeconds(pauseTime);
        playerController.enabled = true;
        yield return new WaitForSeconds(2.0F);
        countDownText.enabled = false;
    }


    /// <summary>
    /// The health left decides the stars. 3 shows all of them and marks the stage perfect, 2 hides
    /// the third, and 1 hides the second and third. Any other value hides those two and adds
    /// nothing. stars[0] is never hidden here. For health 2, TotalStars grows by 2.
    /// </summary>
    public void Victory()
    {
        // Clears the static PlayerHealth.hitable flag before victory is set, and setting victory
        // also ends the UpdateTime chain on its next check.
        PlayerHealth.hitable = false;
        victory = true;

        switch (playerHealth.health)
        {
            case 3:
                foreach (GameObject G in stars)
                {
                    G.SetActive(true);
                }
                SaveManger.instance.TotalStars += 3;
                SaveManger.instance.IfPerfectCleared[currentStage - 1] = true;
                break;
            case 2:
                stars[2].SetActive(false);
                SaveManger.instance.TotalStars += 2;
                break;
            case 1:
                stars[2].SetActive(false);
                stars[1].SetActive(false);
                SaveManger.instance.TotalStars += 1;
                break;
            default:
                stars[2].SetActive(false);
                stars[1].SetActive(false);
                break;
        }
        savedData.TotalVictories++;
        savedData.TotalTime += timer;
        // Unlocks one more stage only when the stage just cleared is the furthest reached. With
        // NextStage 3, clearing stage 3 makes it 4, while replaying stage 1 leaves it at 3.
        if (savedData.NextStage <= currentStage)
        {
            savedData.NextStage++;
        }


        // Calls both coin and gem spawning five times each as the reward burst.
        for (int i = 0; i < 5; i++)
        {
            coinGemManager.StartSpawningCoins();
            coinGemManager.StartSpawningGems();
        }
        SaveManger.instance.IfStagedCleared[currentStage - 1] = true;
        // Saves after the cleared flag is set, so both the stats and the clear are written
        // together.
        savedData.Save();

        StartCoroutine(Victory(3.5F));
    }

    /// <summary>
    /// Timeline: the music stops, and 2 s later the victory sound plays, the player idles, the
    /// controller is disabled and the camera moves to offset 1. After 1.5 s more the treasure
    /// appears at the enemy's spawn position and the controls hide. After pauseTime more the stage
    /// treasure and the victory panel show.
    /// </summary>
    public IEnumerator Victory(float pauseTime)
    {
        audioManager.MusicOffAfterVictoryOrGameOver();
        yield return new WaitForSeconds(2.0F);
        audioManager.VictorySoundOn();
        playerMovement.TurnIdle();
        PlayerMovement.controllerActive = false;
        cameraManager.ChangeCameraOffsetIndex(1);
        
        yield return new WaitForSeconds(1.5F);
        Instantiate(treasurePrefab, enemySpawned.GetComponent<Transform>().position, Quaternion.identity);
        controllerCanvas.SetActive(false);
        yield return new WaitForSeconds(pauseTime);
        treasure[currentStage -1].SetActive(true);
        player.GetComponent<PlayerMovement>().TurnIdle();
        UITweenManager.instance.DropDown(victoryPanel);
        int lastStage = 4;
        // Once all four stages are perfect-cleared, WeaponPurchase(6) is called and the save is
        // written again. This repeats on each later victory while those flags stay set.
        if (SaveManger.instance.IfPerfectCleared[0] == true && SaveManger.instance.IfPerfectCleared[1] == true && SaveManger.instance.IfPerfectCleared[2] == true && SaveManger.instance.IfPerfectCleared[3] == true)
        {
            SaveManger.instance.WeaponPurchase(6);
            savedData.Save();
        }
        // The final panel drops as well only when the saved current stage is the last one and that
        // stage is cleared.
        if (SaveManger.instance.CurrentStage == lastStage && SaveManger.instance.IfStagedCleared[3] == true)
        {
            UITweenManager.instance.DropDown(finalVictoryPanel);
        }
    }
}
