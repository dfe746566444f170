/*
 * Collects coins and gems the player touches. Each pickup plays the coin sound, adds to the saved
 * total, saves at once, counts it for this game, restarts the pickup effect, refreshes the text
 * and hides the object.
 */
using UnityEngine;

public class PlayerPickUp : MonoBehaviour, IPlayer
{
    public GameObject pickupEffect;
    public int coinToAdd;
    public int currentStage;
    public int coinPickedUpThisGame;
    public int gemPickedUpThisGame;

    [Header("[Manager]")]
    public AudioManager audioManager;
    public GameSceneGM gameManager;
    void Start()
    {
        currentStage = SaveManger.instance.CurrentStage;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Coin")
        {
            audioManager.CoinMusicOn();
            // Stage 1 reads entry 0 of CoinTodrop; currentStage is read once in Start.
            coinToAdd = SaveManger.instance.CoinTodrop[currentStage-1];
            SaveManger.instance.Coin += coinToAdd;
            SaveManger.instance.Save();
            coinPickedUpThisGame += coinToAdd;
            // Turning the effect off then on restarts it even if it is still playing from an
            // earlier pickup.
            pickupEffect.SetActive(false);
            pickupEffect.SetActive(true);
            gameManager.UpdateText();
            other.gameObject.SetActive(false);
        }
        if (other.gameObject.tag == "Gem")
        {
            audioManager.CoinMusicOn();
            SaveManger.instance.Gem += 1;
            SaveManger.instance.Save();
            gemPickedUpThisGame += 1;
            pickupEffect.SetActive(false);
            pickupEffect.SetActive(true);
            gameManager.UpdateText();
            other.gameObject.SetActive(false);
        }
    }
}
