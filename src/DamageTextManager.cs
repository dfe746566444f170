/*
 * Shows the latest damage number on a canvas and hides it 1.5 s after the last call, setting an
 * optional animator's Play flag on show and off on hide.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class DamageTextManager : MonoBehaviour
{
    public static DamageTextManager instance;
    public Text DMGText;
    public GameObject DMGTextCanvas;
    public Animator DMGTextAnimator;

    void Awake()
    {
        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    public void DisplayDamageText(int damageToGive)
    {
        DMGTextCanvas.SetActive(true);

        // The animator is optional, and SetBool is skipped while it is inactive.
        if (DMGTextAnimator != null && DMGTextAnimator.isActiveAndEnabled)
        {
            DMGTextAnimator.SetBool("Play", true);
        }
        DMGText.text = string.Empty + damageToGive;
        // Each call restarts the timer, so the canvas hides 1.5 s after the newest number.
        StopCoroutine("DisableTextCanvas");
        StartCoroutine("DisableTextCanvas");
    }

    /// <summary>
    /// Started and stopped by name, which is what lets StopCoroutine with the same string cancel a
    /// pending hide.
    /// </summary>
    IEnumerator DisableTextCanvas()
    {
        yield return new WaitForSeconds(1.5f);

        if (DMGTextAnimator != null && DMGTextAnimator.isActiveAndEnabled)
        {
            DMGTextAnimator.SetBool("Play", false);
        }
        DMGTextCanvas.SetActive(false);
    }
}
