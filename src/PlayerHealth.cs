/*
 * Tracks the player's remaining health and drives the hit reaction. While hitable is set and the
 * round is not won, each Hit lowers health, spawns a hit effect, flashes a red panel, knocks a
 * living player back and updates the health icons, and reaching health 0 ends the game. A separate
 * path ends the game when the player falls down.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerHealth : MonoBehaviour , IPlayer
{
    [Header("[Player]")]
    public int health;
    /// <summary>
    /// Static, so every PlayerHealth instance shares it; Start sets it true, and Hit ignores all
    /// damage while it is false.
    /// </summary>
    public static bool hitable;
    public Vector3 direction;

    public Rigidbody playerRigidBody;
    public Transform hitPosition;
    public GameObject[] healthIcon;
    public GameObject hitEffect;
    public PlayerMovement playerMovement;

    [Header("[Enemy]")]
    public GameObject enemy;
    public Transform enemyTransform;

    [Header("[Manager]")]
    public AudioManager audioManager;
    public GameSceneGM gameSceneGM;

    [Header("[Etc]")]
    public GameObject redPanel;
    private Image redPanelImage;
    public Color redColor;
    public GameObject LuFaceIconEyesAlive;
    public GameObject LuFaceIconEyesDead;

    void Awake()
    {
        playerRigidBody = gameObject.GetComponent<Rigidbody>();
        playerMovement = gameObject.GetComponent<PlayerMovement>();
        redPanelImage = redPanel.GetComponent<Image>();
    }
    void Start()
    {
        hitable = true;
    }

    public void Hit(int damageTaken,Vector3 hitDirection)
    {
        if(hitable)
        {
            if (GameSceneGM.victory)
            {
                return;
            }

            audioManager.HitMusicOn();

            health -= damageTaken;

            Instantiate(hitEffect, hitPosition.position, hitPosition.rotation);

            redPanel.SetActive(true);
            // The panel tweens to redColor over 0.2 seconds, then redPanelOnComplete hides it and
            // resets it to fully transparent for the next flash.
            redPanelImage.DOColor(redColor, 0.2f).OnComplete(redPanelOnComplete);

            if (PlayerMovement.alive)
            {
                playerRigidBody.AddForce(hitDirection * 1200f);
                CameraManager.instance.CameraShake(0.7f, 2f, 20);
            }

            // Icons are indexed by the health just reached: dropping from 3 to 2 hides
            // healthIcon[2] and knocks the player over, and values outside 0 to 2 change no icon.
            switch (health)
            {
                case 2:
                    healthIcon[2].SetActive(false);
                    playerMovement.FallOver();
                    break;

                case 1:
                    healthIcon[1].SetActive(false);
                    playerMovement.FallOver();
                    break;

                case 0:
                    healthIcon[0].SetActive(false);
                    LuFaceIconEyesAlive.SetActive(false);
                    LuFaceIconEyesDead.SetActive(true);
                    playerMovement.DeadPlayer();
                    gameSceneGM.GameOver();
                    break;
                    
                default:
                    break;

            }
        }
    }

    public void GameOverByFallingDown()
    {
        // Health 0 means Hit has already run the game-over path, so returning here avoids a second
        // GameOver call.
        if (health == 0 || GameSceneGM.victory)
        {
            return;
        }

        Debug.Log("bugcheck");
        foreach (GameObject icon in healthIcon)
        {
          icon.SetActive(false);
        }

        LuFaceIconEyesAlive.SetActive(false);
        LuFaceIconEyesDead.SetActive(true);

        gameSceneGM.GameOver();
    }

    void redPanelOnComplete()
    {
        redPanel.SetActive(false);
        redPanelImage.color = new Color(0, 0, 0, 0);

    }
}
