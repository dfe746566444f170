/// <summary>
/// One player skill with its cooldown, as PlayerData lists it and the save file holds it.
/// </summary>
[System.Serializable]
public class SkillData
{
    public string name;
    public float skillCooltime;
    public bool skillPurchase;
    public int skillDamage;
}
