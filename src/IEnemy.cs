/// <summary>
/// Marks the scripts that belong to a boss or its attacks.
/// </summary>
public interface IEnemy
{
}
