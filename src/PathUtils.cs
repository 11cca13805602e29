/// <summary>
/// Names taken from resource and file paths.
/// </summary>
public static class PathUtils
{
    /// <summary>
    /// The part after the last slash: "sounds/sound/hit" gives "hit".
    /// </summary>
    public static string getNameByPath(string path)
    {
        return path.Substring(path.LastIndexOf('/') + 1);
    }

    /// <summary>
    /// The name without folders and extension: "config/luchaZombie.plist" gives "luchaZombie".
    /// </summary>
    public static string getNameWithoutExtensionByPath(string path)
    {
        string name = getNameByPath(path);
        int dot = name.LastIndexOf('.');
        return dot < 0 ? name : name.Substring(0, dot);
    }
}
