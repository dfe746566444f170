/*
 * Falling hazard that damages the player on contact and reports its landing to the spawning
 * manager. The manager and the player are looked up by tag in Awake, so both tagged objects must
 * exist before this object is created.
 */
using UnityEngine;

public class FallingObject : MonoBehaviour
{
    public GameObject player;
    public PlayerHealth playerHealth;
    public int damageToGive;

    public GameObject gameManager;
    public FallingObjectSpawningManager objectSpawningManager;
    
    private void Awake()
    {
        gameManager = GameObject.FindGameObjectWithTag("GameSceneGM");
        objectSpawningManager = gameManager.GetComponent<FallingObjectSpawningManager>();

        player = GameObject.FindGameObjectWithTag("Player");
        playerHealth = player.GetComponent<PlayerHealth>();
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            // Get the diretcion to affect Player
            Vector3 originToPlayer = other.transform.position - transform.position;
            // Normalizing leaves only the direction, so the distance at impact does not change
            // what Hit receives.
            originToPlayer = originToPlayer.normalized;
            playerHealth.Hit(damageToGive, originToPlayer);
        }

        // This check is separate from the player check, so each trigger contact is tested against
        // both tags.
        if (other.gameObject.tag == "Island")
        {
            objectSpawningManager.HitTheGround(transform);
            // The object lingers 0.2 seconds after it has notified the manager.
            Destroy(this.gameObject, 0.2f);
        }
    }
}
