/*
 * Repeatedly drops objects at the player. Each cycle waits a random time, then checks that the
 * player is spawned, hittable and alive. If so, it launches one object per stage level from a
 * random spawn point toward the player, marking each with a flattened target at the player's
 * position. Every cycle ends by starting a new Spawning coroutine, so the loop runs for the life
 * of the object. HitTheGround shows an explosion at a given transform.
 */
using System.Collections;
using UnityEngine;

public class FallingObjectSpawningManager : MonoBehaviour
{
    public int currentStage;

    public GameObject ObjToSpawn;
    public Transform[] spawnPoints;
    public GameObject explosionEffect;
    public float spawningInterval;

    [Header("[Player]")]
    public GameObject player;
    public Transform playerTrans;

    public GameObject targetPrefab;
    public Material targetMaterial;

    public float objectspeed = 300;

    private void Start()
    {
        currentStage = SaveManger.instance.CurrentStage;
        StartCoroutine(Spawning());
        spawningInterval = currentStage;
    }

    public IEnumerator Spawning()
    {
        // Random.Range(12, 20) gives 12 to 19 and the stage is subtracted, so higher stages wait
        // less: with spawningInterval 3 the wait is 9 to 16 s.
        float randomSeconds = Random.Range(12, 20) - spawningInterval;
        yield return new WaitForSeconds(randomSeconds);
        // Chosen once per cycle, so every object in a burst comes from the same spawn point.
        int index = Random.Range(0, spawnPoints.Length);

        if ((GameSceneGM.spawned) && (PlayerHealth.hitable) && (PlayerMovement.alive))
        {
            for (int i = 0; i < currentStage; i++)
            {
                GameObject targetObj = Instantiate(targetPrefab, new Vector3(playerTrans.position.x, playerTrans.position.y, playerTrans.position.z + 1), playerTrans.rotation);
                Transform objTrans = targetObj.GetComponent<Transform>();
                // The marker sits one unit along z from the player's position at launch and is
                // squashed to a 4 x 0.2 x 4 disc; it lasts 3 s, while each launched object lasts 5
                // s.
                objTrans.localScale = new Vector3(4, 0.2f, 4);
                Destroy(targetObj, 3f);

                GameObject spawnedObj = Instantiate(ObjToSpawn, spawnPoints[index].position, spawnPoints[index].rotation);
                Vector3 direction = (playerTrans.position - spawnedObj.GetComponent<Transform>().position).normalized;
                // Uses the default ForceMode.Force, applied once over a single physics step, so
                // the launch speed depends on both objectspeed and the body's mass.
                spawnedObj.GetComponent<Rigidbody>().AddForce(direction * objectspeed);

                if (spawnedObj != null)
                {
                    Destroy(spawnedObj, 5f);
                }
                // Objects in a burst come 2 s apart, so a stage 3 burst takes 6 s before the next
                // wait begins.
                yield return new WaitForSeconds(2f);
            }
        }
        // Starting a new coroutine lets this one end, and the cycle repeats whether or not
        // anything spawned.
        StartCoroutine(Spawning());
    }

    public void HitTheGround(Transform hitPosition)
    {
        GameObject explosion = Instantiate(explosionEffect, hitPosition.position, hitPosition.rotation);
        Destroy(explosion, 3f);
    }
}
