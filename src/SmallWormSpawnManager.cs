/*
 * Single instance that marks random spawn points and then spawns short-lived small worms on them.
 * SpawnWormsEffect shuffles the spawn point indices and puts a 2 second warning marker on the
 * first four fifths of them. SpawnWorm reuses that shuffled list, so it must be called after
 * SpawnWormsEffect to place worms on the marked points.
 */
using System.Collections.Generic;
using UnityEngine;

public class SmallWormSpawnManager : MonoBehaviour
{
    public static SmallWormSpawnManager instance = null;
    public Transform[] spawnPoints;
    public GameObject roundTargetPrefab;
    public GameObject smallWormPrefab;
    public List<int> listOfRandomNum = new List<int>();

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // A second manager destroys its whole GameObject, so the first one found stays in
            // instance.
            Destroy(gameObject);
        }
    }

    public void SpawnWormsEffect()
    {
        listOfRandomNum.Clear();

        for (int i = 0; i < spawnPoints.Length; i++)
        {
            listOfRandomNum.Add(i);
        }

        // Fisher–Yates shuffle: the int overload of Random.Range excludes its upper bound, so each
        // slot swaps with itself or a later slot, and every order is equally likely.
        for (int i = 0; i < listOfRandomNum.Count; i++)
        {
            var tmp = listOfRandomNum[i];
            var randomIndex = Random.Range(i, listOfRandomNum.Count);
            listOfRandomNum[i] = listOfRandomNum[randomIndex];
            listOfRandomNum[randomIndex] = tmp;
        }

        // Integer division rounds down: 7 spawn points give 28 / 5 = 5 markers, and 1 point gives
        // 0.
        for (int i = 0; i < ((spawnPoints.Length * 4) / 5); i++)
        {
            GameObject roundTarget = Instantiate(roundTargetPrefab, spawnPoints[listOfRandomNum[i]].position, spawnPoints[listOfRandomNum[i]].rotation);
            roundTarget.GetComponent<Transform>().localScale = new Vector3(3f, 1.5f, 3f);
            Destroy(roundTarget, 2f);
        }
    }
    public void SpawnWorm()
    {
        for (int i = 0; i < ((spawnPoints.Length * 4) / 5); i++)
        {
            GameObject wormUnder = Instantiate(smallWormPrefab, spawnPoints[listOfRandomNum[i]].position, spawnPoints[listOfRandomNum[i]].rotation);
            // Only the yaw is randomized, so each worm faces a random direction while staying
            // upright.
            wormUnder.transform.eulerAngles = new Vector3(0, Random.Range(0, 360), 0);
            Destroy(wormUnder, 2.7f);
        }
    }

}
