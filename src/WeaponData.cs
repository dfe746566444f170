/// <summary>
/// One weapon of the store's catalogue, as PlayerData lists it and the save file holds it.
/// </summary>
[System.Serializable]
public class WeaponData
{
    public string name;
    public bool weaponPurchase;
    public int weaponCost;
    public int weaponStrength;
    public int weaponWeight;
    public int weaponIntelligence;
    public int weaponLuck;
}
