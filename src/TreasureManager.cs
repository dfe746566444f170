/*
 * Shows the treasure sprite for the current stage and uses DOTween to move it up to a height
 * chosen by stage over 2 seconds.
 */
using UnityEngine;
using DG.Tweening;

public class TreasureManager : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    public Sprite[] sprites;
    private int currentStage;

    private void Start()
    {
        this.currentStage = SaveManger.instance.CurrentStage;
        this.spriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        // Stages count from 1, so stage 1 shows sprites[0], and the array needs at least as many
        // sprites as stages.
        this.spriteRenderer.sprite = this.sprites[currentStage - 1];

        // Stages 1 to 4 each have their own target height; any other stage rises to 10.
        switch (this.currentStage)
        {
            case 1:
                transform.DOMoveY(6, 2f);
                break;
            case 2:
                transform.DOMoveY(8, 2f);
                break;
            case 3:
                transform.DOMoveY(10, 2f);
                break;
            case 4:
                transform.DOMoveY(6, 2f);
                break;
            default:
                transform.DOMoveY(10, 2f);
                break;
        }
    }
}
