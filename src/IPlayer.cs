/// <summary>
/// Marks the scripts that belong to the hero.
/// </summary>
public interface IPlayer
{
}
