using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the game as a fresh launch would: the game's process-wide values cleared, its own PlayerPrefs
/// folder, and the printed lines caught for the test to read.
/// </summary>
public static class Launch
{
    public static StringWriter printed;

    /// <summary>
    /// Every sound clip the sound controller has held since the launch, once per source: a clip has
    /// no length, so its source is gone a frame after it plays.
    /// </summary>
    public static List<AudioSource> sounds = new List<AudioSource>();

    private static void collectSounds()
    {
        SoundController controller = GameFacade.globalValues.soundController;
        if (null == controller)
        {
            return;
        }
        sounds.AddRange(controller.GetComponents<AudioSource>().Where(source => null != source.clip && !sounds.Contains(source)));
    }

    public static int heard(string clipName)
    {
        collectSounds();
        return sounds.Count(source => source.clip.name == clipName);
    }

    public static string[] printedLines(string prefix)
    {
        return printed.ToString().Split('\n').Select(line => line.TrimEnd('\r')).Where(line => line.StartsWith(prefix)).ToArray();
    }

    public static string label(GameObject parent, string name)
    {
        return GameObjectUtils.recursiveChildByName(parent, name, true).GetComponent<tk2dTextMesh>().text;
    }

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
        sounds.Clear();
        Engine.beforeUpdate -= collectSounds;
        Engine.beforeUpdate += collectSounds;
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

    /// <summary>
    /// A match whose first tutorial overlay the player skips, as a returning player would have.
    /// </summary>
    public static GameHost matchPastTutorial(string prefsFolder = null)
    {
        GameHost host = match(prefsFolder);
        host.click("btnSkipTutorial");
        return host;
    }

    /// <summary>
    /// Picks the attack of the given index on the panel and taps the nearest zombie in the ring each
    /// time the attack is ready, until done() holds.
    /// </summary>
    public static void strikeUntil(GameHost host, int attackIndex, Func<bool> done, int tries = 300)
    {
        GameModel model = GameFacade.instance.model;
        for (int i = 0; i < tries && !done(); i++)
        {
            UnitProxy zombie = model.units.Where(unit => !unit.isPlayer && !unit.isOutOfRing && !unit.isDied)
                .OrderBy(unit => Vector3.Distance(unit.position, model.player.position)).FirstOrDefault();
            if (null == zombie || model.player.isBusy || model.player.attacks[attackIndex].respawnFactor < 1)
            {
                host.frames(3);
                continue;
            }
            if (model.player.selectedAttackIndex != attackIndex)
            {
                host.click("btnAttack" + (attackIndex + 1));
            }
            host.tap(host.screenPointOf(zombie.transform.gameObject));
            host.wait(0.5f);
        }
    }

    /// <summary>
    /// The wrestler stands still until the zombies have taken his lives.
    /// </summary>
    public static void standStillUntilDead(GameHost host)
    {
        for (int i = 0; i < 90 && !GameFacade.instance.model.player.isDied; i++)
        {
            host.wait(1);
        }
    }
}
