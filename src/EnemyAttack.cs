/*
 * Damages the player once on trigger contact, passing the direction from this object to the
 * player, then destroys itself; nothing happens while PlayerHealth.hitable is false.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour, IEnemy
{

    public GameObject player;   
    public PlayerHealth playerHealth;

    public int damageToGive = 1;

	void Awake()
	{
		player = GameObject.FindGameObjectWithTag("Player");
		playerHealth = player.GetComponent<PlayerHealth>();
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			if (PlayerHealth.hitable == true)
			{
				Vector3 hitDirection = other.transform.position - transform.position;
				hitDirection = hitDirection.normalized;

				playerHealth.Hit(damageToGive, hitDirection);
				Destroy(gameObject);
			}
		}
	}
}
