/*
 * Deactivates the object this script resolves in Start whenever its trigger collider touches an
 * object tagged DeathZone.
 */
using UnityEngine;

public class CoinGemCollider : MonoBehaviour
{
    private GameObject coinGem;
    
    void Start()
    {
        coinGem = this.gameObject.GetComponentInParent<Transform>().gameObject;
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "DeathZone")
        {
            coinGem.SetActive(false);
        }
    }
}
