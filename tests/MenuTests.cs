/*
 * Walks the menu from a fresh launch: mutes music, relaunches with the same PlayerPrefs folder to
 * check that the mute persists, opens and closes the settings panel, follows the Facebook link,
 * and plays through Loading to character select. Both launches share one folder, so the second
 * launch reads the volume the first one saved.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Alpha of a menu button's sprite, used to see the settings buttons fade in and out with the
    /// panel.
    /// </summary>
    private static float alphaOf(GameHost host, string name)
    {
        return host.find(name).GetComponent<tk2dSprite>().color.a;
    }

    [Fact]
    public void musicStaysMutedAfterRelaunchSettingsPanelOpensAndClosesLinksOpenAndPlayLeadsToCharacterSelect()
    {
        string prefs = Launch.newPrefsFolder();
        GameHost host = Launch.game(prefs);
        host.wait(3);
        host.click("btnMusic");
        Assert.Equal("new_LZ-19f", SpriteUtils.getSpriteName(host.find("btnMusic")));
        Assert.Equal(0f, PlayerPrefs.GetFloat("musicVolumeKey", -1));

        host = Launch.game(prefs);
        host.wait(3);
        Assert.Equal("Menu", host.scene);
        Assert.Equal(0f, GameFacade.soundController.GetComponent<AudioSource>().volume);
        Assert.Equal("new_LZ-19f", SpriteUtils.getSpriteName(host.find("btnMusic")));

        GameObject settingsPanel = null;
        // Several panel2 clones are live; the settings one is the clone placed at x 12.
        foreach (GameObject obj in Engine.liveObjects)
        {
            if (obj.name == "panel2(Clone)" && obj.transform.position.x == 12) settingsPanel = obj;
        }
        host.click("btnSettings");
        host.wait(0.5f);
        // Half a second in, the panel is open and the settings button has turned half a circle;
        // after 0.2 s more, all four settings buttons are opaque.
        Assert.Equal(1f, settingsPanel.transform.localScale.y);
        Assert.Equal(180f, host.find("btnSettings").transform.eulerAngles.z, 1);
        host.wait(0.2f);
        foreach (string button in new string[] { "btnSound", "btnMusic", "btnTutorial", "btnAbout" })
        {
            Assert.Equal(1f, alphaOf(host, button));
        }
        host.click("btnSettings");
        host.wait(0.5f);
        Assert.Equal(0f, settingsPanel.transform.localScale.y);
        Assert.Equal(0f, alphaOf(host, "btnSound"));

        string facebookUrl = PlistObject<string>.getValue("socialIntegration.kFacebookUrl");
        Assert.StartsWith("http", facebookUrl);
        host.click("btnFacebook");
        // Opening a link prints it with an [url] prefix, which the captured console lets the test
        // read.
        Assert.Contains("[url] " + facebookUrl, Launch.printed.ToString());

        host.click("btnPlay");
        // Play passes through the Loading scene before character select.
        Assert.Equal("Loading", host.scene);
        host.wait(3);
        Assert.Equal("SelectCharacter", host.scene);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }
}
