/*
 * Coin or gem pickup for an object pool that restarts two timers each time it is enabled. After a
 * random 4 to 6 seconds it starts homing toward the player while PlayerMovement.alive is true.
 * Fifteen seconds after being enabled it deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoinGemMovement : MonoBehaviour, IPooledObject
{
    public GameObject player;
    private Transform playerTrans;
    public Transform target;
    private bool activateHoming;

    public float followSpeed = 50f;
    public float rotateSpeed = 200f;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerTrans = player.GetComponent<Transform>();
        target = playerTrans;
    }

    private void OnEnable()
    {
        // Reset on every enable so that a pooled object reused from the pool drifts in place again
        // before homing; deactivation stops its coroutines, which is why both are restarted here.
        activateHoming = false;
        StartCoroutine("WaitForSomeTime");
        StartCoroutine("SetActiveFalseOverTime", 15.0f);
    }

    IEnumerator WaitForSomeTime()
    {
        // The float overload returns any value from 4 to 6, so homing begins well before the 15
        // second deactivation.
        float randomTime = Random.Range(4f, 6f);
        yield return new WaitForSeconds(randomTime);
        activateHoming = true;
    }

    IEnumerator SetActiveFalseOverTime(float time)
    {
        yield return new WaitForSeconds(time);
        this.gameObject.SetActive(false);
    }

    private void FixedUpdate()
    {
        if (activateHoming == true && PlayerMovement.alive == true)
        {
            // Inside FixedUpdate, Time.deltaTime returns the fixed step, so at 0.02 s the object
            // moves 50 * 0.02 = 1 unit per physics step and stops exactly on the target.
            var singleStep = followSpeed * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, target.position, singleStep);
        }
    }
}
