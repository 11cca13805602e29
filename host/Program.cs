using System;
using System.IO;

/// <summary>
/// The start: runs the game from the Splash scene and takes one command a line on standard input.
/// Options: --size WIDTHxHEIGHT (default 1280x800, an Android tablet), --prefs FOLDER.
/// </summary>
public static class Program
{
    public static void Main(string[] args)
    {
        int width = 1280;
        int height = 800;
        string prefs = Path.Combine(Path.GetTempPath(), "game-prefs");
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--size")
            {
                string[] size = args[i + 1].Split('x');
                width = int.Parse(size[0]);
                height = int.Parse(size[1]);
            }
            else if (args[i] == "--prefs")
            {
                prefs = Path.GetFullPath(args[i + 1]);
            }
        }
        Console.WriteLine("[host] screen " + width + "x" + height + ", PlayerPrefs in " + prefs);
        GameHost host = new GameHost(width, height, prefs);
        host.start();
        string line;
        while (null != (line = Console.ReadLine()) && host.command(line, Console.Out))
        {
        }
    }
}
