/*
 * Tests the in-match tutorial and the menu tutorial using new prefs folders, so each test starts
 * as a first run. The relaunch in the first test reuses what the first launch saved. Overlays are
 * found by their prefab clone names and closed with taps, buttons or Escape. The tutorial
 * controller's pause and used flags, together with the PlayerPrefs keys, show what each step left
 * behind.
 */
using UnityEngine;
using Xunit;

public class TutorialTests
{
    /// <summary>
    /// Advances one frame at a time for at most seconds / FRAME_TIME frames and stops early once
    /// the named object exists; returns null if it never appears.
    /// </summary>
    private static GameObject waitFor(GameHost host, string name, float seconds)
    {
        for (int i = 0; i < seconds / GameHost.FRAME_TIME && null == host.find(name); i++)
        {
            host.frames(1);
        }
        return host.find(name);
    }

    [Fact]
    public void firstMatchShowsTheOverlaysStepByStepPausedAndSkipEndsThemForGood()
    {
        string prefs = Launch.newPrefsFolder();
        GameHost host = Launch.match(prefs);
        Assert.NotNull(host.find("tutorial1(Clone)"));
        Assert.True(GameFacade.instance.tutorialController.isPaused);

        host.tap(host.screenPointOf(host.find("ringFloor")));
        host.wait(2);
        Assert.Null(host.find("tutorial1(Clone)"));
        Assert.False(GameFacade.instance.tutorialController.isPaused);

        Assert.NotNull(waitFor(host, "tutorial2(Clone)", 20));
        // While tutorial2 is shown, the zombie must stay in place for a whole second.
        Vector3 zombie = host.find("zombie(Clone)").transform.position;
        host.wait(1);
        Assert.Equal(zombie, host.find("zombie(Clone)").transform.position);

        host.click("btnAttack2");
        host.wait(1.5f);
        Assert.Null(host.find("tutorial2(Clone)"));
        Assert.NotNull(host.find("tutorial3(Clone)"));
        // Reaching tutorial3 stores its name under a key of the same name.
        Assert.Equal("tutorial3", PlayerPrefs.GetString("tutorial3"));

        host.click("btnSkipTutorial");
        host.wait(2);
        Assert.Null(host.find("tutorial3(Clone)"));
        Assert.False(GameFacade.instance.tutorialController.isPaused);
        // Skipping leaves the controller flag false and stores 1 under isUsedTutorial, so the
        // relaunch with the same folder shows no overlay and no pause.
        Assert.False(GameFacade.instance.tutorialController.isUsedTutorial);
        Assert.Equal(1, PlayerPrefs.GetInt("isUsedTutorial"));
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());

        host = Launch.match(prefs);
        Assert.False(GameFacade.instance.tutorialController.isUsedTutorial);
        Assert.Null(host.find("tutorial1(Clone)"));
        Assert.False(GameFacade.instance.tutorialController.isPaused);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }

    [Fact]
    public void theMenusTutorialShowsTheOverlaysInTurnGoesBackOnSkipOrEscapeAndLeavesTheMatchTutorial()
    {
        string prefs = Launch.newPrefsFolder();
        GameHost host = Launch.fromMenu("btnTutorial", prefs);
        Assert.Equal("Tutorial", host.scene);
        string[] names = GameConstants.kTutorialPrefabNames;
        Assert.Equal(10, names.Length);
        foreach (string name in names)
        {
            Assert.NotNull(host.find(name + "(Clone)"));
            // Only the last overlay carries the mini-game text.
            if ("tutorial10" == name)
            {
                Assert.Equal(GameConstants.kTutorialSceneMiniGameText, Launch.label(host.find(name + "(Clone)"), "TextMesh"));
                Assert.StartsWith("Kill 3 zombies", GameConstants.kTutorialSceneMiniGameText);
            }
            // A single tap removes the current overlay right away; after the tenth tap the scene
            // returns to Menu.
            host.tap(new Vector2(640, 400));
            Assert.Null(host.find(name + "(Clone)"));
        }
        host.wait(3);
        Assert.Equal("Menu", host.scene);

        host.click("btnTutorial");
        host.wait(3);
        host.click("btnSkipTutorial");
        host.wait(3);
        Assert.Equal("Menu", host.scene);
        host.click("btnTutorial");
        host.wait(3);
        host.key(KeyCode.Escape);
        host.wait(3);
        Assert.Equal("Menu", host.scene);
        // Finishing, skipping or escaping the menu tutorial writes neither key, so the next match
        // still opens with tutorial1.
        Assert.False(PlayerPrefs.HasKey("isUsedTutorial") || PlayerPrefs.HasKey("tutorial1"));

        host.click("btnPlay");
        host.wait(3);
        host.click("btnPlay");
        host.wait(4);
        Assert.NotNull(host.find("tutorial1(Clone)"));
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }
}
