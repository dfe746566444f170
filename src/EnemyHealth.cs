/*
 * Tracks an enemy's health, loading its maximum for the current stage from saved data and writing
 * the value to a tagged UI slider and text every frame.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;

public class EnemyHealth : MonoBehaviour, IEnemy, IObjectWithTag
{

    public float currentHealth = 100f;
    public float maxHealth = 100f;

    public int currentStage = 1;

    [Header("[Enemy Health Bar]")]
    public GameObject enemyHealthSliderG;
    public Slider enemyHealthSlider;
    public Text enemyHealthText;

    [Header("[Managers]")]
    public GameObject thegameScene;
    public GameSceneGM gameSceneGM;

    public GameObject SaveManager; 
    public SaveManger savedData;

    
	void Awake()
	{
		thegameScene = GameObject.FindGameObjectWithTag("GameSceneGM");
        gameSceneGM = thegameScene.GetComponent<GameSceneGM>();

        enemyHealthSliderG = GameObject.FindGameObjectWithTag("EnemyHealthSlider");
        enemyHealthSlider = enemyHealthSliderG.GetComponent<Slider>();
        enemyHealthText = enemyHealthSliderG.GetComponentInChildren<Text>();

        SaveManager = GameObject.FindGameObjectWithTag("SaveManager");
        savedData = SaveManager.GetComponent<SaveManger>();

        InitializeTag();
	}

	void Start() {
        currentStage = SaveManger.instance.CurrentStage;

        // Stages count from 1, so stage 1 reads EnemyHealth[0]; a stage of 0 or beyond the array's
        // length throws.
        maxHealth = savedData.EnemyHealth[currentStage - 1] ;  
        currentHealth = maxHealth;
    }  

    void Update()
    {
        enemyHealthSlider.maxValue = maxHealth;
        enemyHealthSlider.value = currentHealth;
        enemyHealthText.text = currentHealth + " / " + maxHealth;

        // Hit has no lower bound, so overshooting damage is pulled back to zero here, after this
        // frame's UI has already been written.
        if(currentHealth <= 0)
        {
            currentHealth = 0;
        }
    }

    /// <summary>
    /// Subtracts the raw damage; the golem's Update notices death by watching currentHealth.
    /// </summary>
    public void Hit(int damageTaken)
    {
        currentHealth -= damageTaken;
    }

    public void InitializeTag()
    {
        gameObject.tag = "Enemy";
    }
}
