/// <summary>
/// Marks the game's unit proxies (the wrestler and the zombies).
/// </summary>
public interface IUnit
{
}
