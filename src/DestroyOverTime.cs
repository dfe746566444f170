using System.Collections;
using UnityEngine;

public class DestroyOverTime : MonoBehaviour
{
    public float destroyTime;

    // Start is called before the first frame update
    void Start()
    {
        // Starts by name with one argument; the name has to match the coroutine below.
        StartCoroutine("Destroy", destroyTime);
    }
    public IEnumerator Destroy(float destroyTime)
    {
        yield return new WaitForSeconds(destroyTime);
        // Inside the class this resolves to Object.Destroy, not this coroutine, because the
        // argument is a GameObject.
        Destroy(gameObject);
    }
}
