/*
 * Drops pickups from the object pool at random spawn points, one every half second. The coin count
 * grows with the saved stage, and gems drop only on a random chance. Awake registers the
 * singleton, Start caches the stage, and each public starter launches one spawning coroutine.
 */
using System.Collections;
using UnityEngine;

public class CoinGemManager : MonoBehaviour
{
    #region Singleton
    public static CoinGemManager instance = null;
    #endregion

    public GameObject coin;
    public GameObject gem;

    public int numOfCoinToDrop;
    public int numOfGemToDrop;
    public Transform[] randomSpotsToSpawn;
    public int currentStage;

    void Awake()
    {
        #region Singleton
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
        #endregion
    }

    private void Start()
    {
        currentStage = SaveManger.instance.CurrentStage;
    }

    public void StartSpawningCoins()
    {
        StartCoroutine(SpawnCoin());
    }

    public void StartSpawningGems()
    {
        StartCoroutine(SpawnGem());
    }

    public IEnumerator SpawnCoin()
    {
        // The int overload excludes its max, so the count runs from 0 to currentStage + 4: stage 2
        // gives between 0 and 6 coins.
        numOfCoinToDrop = Random.Range(0, currentStage + 5);

        for (int i = 0; i < numOfCoinToDrop; i++)
        {
            int randomIndex = Random.Range(0, randomSpotsToSpawn.Length);

            if (randomSpotsToSpawn != null)
            {
                // Each drop lands up to one unit from its spot on x and y, keeping the spot's z.
                Vector3 offset = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0);
                ObjectPoolingManager.instance.SpawnFromPool("Coin", randomSpotsToSpawn[randomIndex].position + offset, randomSpotsToSpawn[randomIndex].rotation);
            }
            yield return new WaitForSeconds(0.5f);
        }
    }

    public IEnumerator SpawnGem()
    {
        int randomNumber = Random.Range(0, 10);

        // randomNumber is 0 to 9 and only 6 to 9 pass, so gems drop in 4 of 10 runs, and then only
        // 0 to 3 of them.
        if (randomNumber > 5)
        {
            numOfGemToDrop = Random.Range(0, 4);
            for (int i = 0; i < numOfGemToDrop; i++)
            {
                int randomIndex = Random.Range(0, randomSpotsToSpawn.Length);

                if (randomSpotsToSpawn != null)
                {
                    Vector3 offset = new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 0);
                    ObjectPoolingManager.instance.SpawnFromPool("Gem", randomSpotsToSpawn[randomIndex].position + offset, randomSpotsToSpawn[randomIndex].rotation);
                }
                yield return new WaitForSeconds(0.5f);
            }
        }
    }
}
