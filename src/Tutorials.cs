/// <summary>
/// The tutorial overlays. Each name is both the PlayerPrefs key saved once it was shown and the
/// prefab name under "tutorial/".
/// </summary>
public enum Tutorials
{
    none,
    tutorial1,
    tutorial2,
    tutorial3,
    tutorial4,
    tutorial5,
    tutorial6,
    tutorial7,
    tutorial8,
    tutorial9,
    tutorial10
}
