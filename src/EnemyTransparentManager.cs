/*
 * Swaps the enemy mesh between a transparent material and its original every half second,
 * following TransparentManager's global flag, and stops on game over or victory with the original
 * restored.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyTransparentManager : MonoBehaviour
{
    public Material transparentMaterial;
    public Material originalMaterial;
    public SkinnedMeshRenderer enemyMeshRenderer;
    public Material currentMaterial;

	void Start()
	{
		// Captured once at start so the original can be put back whenever the flag clears.
		originalMaterial = gameObject.GetComponent<SkinnedMeshRenderer>().material;
		currentMaterial = originalMaterial;
		StartCoroutine("ChangeMaterial");
	}

    IEnumerator ChangeMaterial()
    {
        if(TransparentManager.transparentActivation == true)
        {
            gameObject.GetComponent<SkinnedMeshRenderer>().material = transparentMaterial;
        }
        else
        {
            gameObject.GetComponent<SkinnedMeshRenderer>().material = originalMaterial;
        }
        
        yield return new WaitForSeconds(0.5f);

        // The coroutine reschedules itself instead of looping.
        if(GameSceneGM.gameover == false && GameSceneGM.victory == false)
        {
            StartCoroutine("ChangeMaterial");
        }
        else
        {
            gameObject.GetComponent<SkinnedMeshRenderer>().material = originalMaterial;
        }
    }
}
