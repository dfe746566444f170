/*
 * Singleton that picks a random four fifths of its spawn points, shows warning markers on them and
 * later spawns flames on the same points. SpawnFlameEffect must run before SpawnFlame, which
 * reuses its shuffled list.
 */
using System.Collections.Generic;
using UnityEngine;

public class FlameStrikeSpawnManager : MonoBehaviour
{
    public Transform[] spawnPoints;
    public GameObject roundTargetPrefab;
    public GameObject flameStrikePrefab;

    public List<int> listOfRandomNum= new List<int>();

	public static FlameStrikeSpawnManager instance = null;
	void Awake()
	{
		if(instance == null)
		{
			instance = this;
		}
		else if(instance != this)
		{
			Destroy(gameObject);
		}
	}

    public void SpawnFlameEffect()
    {
        listOfRandomNum.Clear();
		for (int i = 0; i < spawnPoints.Length; i++)
		{
			listOfRandomNum.Add(i);
		}
		// Fisher–Yates shuffle: each slot swaps with a random slot at or after it, since the int
		// Random.Range excludes its upper bound.
		for (int i = 0; i < listOfRandomNum.Count; i++)
		{
			int temp = listOfRandomNum[i];
			int randomIndex = Random.Range(i, listOfRandomNum.Count);
			listOfRandomNum[i] = listOfRandomNum[randomIndex];
			listOfRandomNum[randomIndex] = temp;
		}
        // Integer division rounds down: 10 points give 8 markers, 7 give 5.
        for(int i = 0 ; i < spawnPoints.Length * 4 / 5; i++)
        {
            GameObject roundTarget;
            roundTarget = Instantiate(roundTargetPrefab, spawnPoints[listOfRandomNum[i]].position, spawnPoints[listOfRandomNum[i]].rotation);
            roundTarget.GetComponent<Transform>().localScale = new Vector3(3f, 1.5f, 3f);
            Destroy(roundTarget, 2.9f);
        }
    }
    
    public void SpawnFlame()
    {
		for (int i = 0; i < spawnPoints.Length * 4 / 5; i++)
		{
            GameObject Flame;
            Flame = Instantiate(flameStrikePrefab, spawnPoints[listOfRandomNum[i]].position, spawnPoints[listOfRandomNum[i]].rotation);
            Destroy(Flame, 3f);
        }
    }
}
