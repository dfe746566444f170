/// <summary>
/// One boss of a stage, with its clear flags, as PlayerData lists it and the save file holds it.
/// </summary>
[System.Serializable]
public class EnemyData
{
    public string name;
    public int health;
    public int coinToDrop;
    public bool ifStagedCleared;
    public bool ifPerfectCleared;
}
