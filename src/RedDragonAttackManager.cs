/*
 * Damages the player when they enter this object's trigger collider, passing the damage amount and
 * a unit push direction.
 */
using UnityEngine;

public class RedDragonAttackManager : MonoBehaviour
{

    private GameObject player;
    private PlayerHealth playerHealth;
    public int damageToGive = 1;

    private void Awake()
    {
        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<PlayerHealth>();
    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag=="Player")
        {

            // The direction runs from this object to the player and is normalized, so only its
            // heading reaches Hit.
            Vector3 directionToPlayer = other.transform.position - transform.position;
            directionToPlayer = directionToPlayer.normalized;

            playerHealth.Hit(damageToGive, directionToPlayer);
        }
    }
}
