using System;
using System.IO;
using System.Reflection;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a fresh launch would: the game's process-wide values cleared, its own PlayerPrefs
/// folder, and the printed lines caught for the test to read.
/// </summary>
public static class Launch
{
    public static StringWriter printed;

    public static string newPrefsFolder()
    {
        return Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
    }

    public static GameHost game(string prefsFolder = null, string scene = "Splash", int width = 1280, int height = 800)
    {
        typeof(GameFacade).GetField("_globalValues", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ResolutionSelector).GetField("isChoice", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
        EtceteraAndroid.currentAlert = null;
        TwitterAndroid.logout();
        printed = new StringWriter();
        Console.SetOut(printed);
        GameHost host = new GameHost(width, height, prefsFolder ?? newPrefsFolder());
        host.start(scene);
        return host;
    }

    /// <summary>
    /// From Splash to the menu, then a click on a menu button and on to the scene it leads to.
    /// </summary>
    public static GameHost fromMenu(string button, string prefsFolder = null)
    {
        GameHost host = game(prefsFolder);
        host.wait(3);
        host.click(button);
        host.wait(3);
        return host;
    }

    /// <summary>
    /// From the menu through character select into a match with wrestler 0, past the scene's intro.
    /// </summary>
    public static GameHost match(string prefsFolder = null)
    {
        GameHost host = fromMenu("btnPlay", prefsFolder);
        host.click("btnPlay");
        host.wait(4);
        return host;
    }
}
