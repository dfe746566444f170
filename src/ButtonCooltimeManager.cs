/*
 * Drives the radial fill of skill button images from per-skill cooldown timers, refilling each
 * image from empty to full as its remaining time counts down to zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonCooltimeManager : MonoBehaviour
{
    public float[] coolTime;
    public float[] leftTime;
    public Image[] btnImg;

    private void Start()
    {
        coolTime = new float[SaveManger.instance.PlayerSkillCooltime.Length];
        leftTime = new float[SaveManger.instance.PlayerSkillCooltime.Length];

        for (int i = 0; i < leftTime.Length; i++)
        {
            leftTime[i] = 0f;
        }

        // Only the first four skills are set, so PlayerSkillCooltime needs at least four entries.
        // Skills 2 and 3 lose half a second per IntelligenceLV: a 10 s cooldown at level 4 becomes
        // 10 - 4 * 0.5 = 8 s.
        coolTime[0] = SaveManger.instance.PlayerSkillCooltime[0];
        coolTime[1] = SaveManger.instance.PlayerSkillCooltime[1];
        coolTime[2] = SaveManger.instance.PlayerSkillCooltime[2] - SaveManger.instance.IntelligenceLV * 0.5f;
        coolTime[3] = SaveManger.instance.PlayerSkillCooltime[3] - SaveManger.instance.IntelligenceLV * 0.5f;
    }

    void Update()
    {
        for (int i = 0; i < coolTime.Length; i++)
        {
            if (leftTime[i] > 0)
            {
                leftTime[i] -= Time.deltaTime;
            }
            else
                leftTime[i] = 0;

            // Fill is the elapsed share: with coolTime 8 and 6 s left, res = 1 - 6/8 = 0.25, and
            // with nothing left it is 1, a full button.
            float res = 1 - (leftTime[i] / coolTime[i]);

            if (btnImg[i] != null)
            {
                btnImg[i].fillAmount = res;
            }
        }
    }
}
