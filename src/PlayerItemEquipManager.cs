/*
 * Shows only the weapon model at the saved current weapon index, and shows the crown only when the
 * first four stage-cleared flags are all true.
 */
using UnityEngine;

public class PlayerItemEquipManager : MonoBehaviour , IPlayer
{
    public GameObject[] weapon;
    public GameObject crown;

    void Start()
    {
        foreach(GameObject weapons in weapon)
        {
            weapons.SetActive(false);
        }

        weapon[SaveManger.instance.CurrentWeaponIndex].SetActive(true);

        if (SaveManger.instance.IfStagedCleared[0] && SaveManger.instance.IfStagedCleared[1] && SaveManger.instance.IfStagedCleared[2] && SaveManger.instance.IfStagedCleared[3])
        {
            crown.SetActive(true);
        }

        else
        {
            crown.SetActive(false);
        }



    }

}
