using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Sharing and prompts around a match: the ad banner over the HUD, the review prompt after the
/// death scene and the tweet of the result.
/// </summary>
public class SharingTests
{
    private static string label(GameObject window, string name)
    {
        return GameObjectUtils.recursiveChildByName(window, name, true).GetComponent<tk2dTextMesh>().text;
    }

    private static string[] printed(string prefix)
    {
        return Launch.printed.ToString().Split('\n').Select(line => line.TrimEnd('\r')).Where(line => line.StartsWith(prefix)).ToArray();
    }

    [Fact]
    public void theBannerMovesTheHudDownTheReviewIsAskedAtTheResultsAndTweetPostsTheFilledMessage()
    {
        GameHost host = Launch.match(Launch.newPrefsFolder());
        host.click("btnSkipTutorial");
        GameModel model = GameFacade.instance.model;
        Assert.True(AdMobAndroid.hasBanner);
        Assert.Equal(-0.15f, host.find("topGUI").transform.localPosition.y);

        for (int i = 0; i < 300 && model.countDiedZombies == 0; i++)
        {
            UnitProxy zombie = model.units.Find(unit => !unit.isPlayer && !unit.isOutOfRing && !unit.isDied);
            if (null == zombie || model.player.isBusy || model.player.attacks[0].respawnFactor < 1)
            {
                host.frames(3);
                continue;
            }
            if (model.player.selectedAttackIndex != 0)
            {
                host.click("btnAttack1");
            }
            host.tap(host.screenPointOf(zombie.transform.gameObject));
            host.wait(0.5f);
        }
        for (int i = 0; i < 90 && !model.player.isDied; i++)
        {
            host.wait(1);
        }
        Assert.Empty(printed("[review]"));
        host.wait(6);

        GameObject placard = host.find("gameoverWindow");
        Assert.NotNull(placard);
        Assert.Equal(new string[] { "[review] " + GameConstants.kAskForReviewTitle + ": " + GameConstants.kAskForReviewMessage }, printed("[review]"));

        host.click("btnTweet");
        string[] posts = printed("[post]");
        Assert.Equal("1", label(placard, "lblZombiesKilledCount"));
        Assert.Equal("El Tornado Azul", label(placard, "lblWrestlerName"));
        Assert.Single(posts);
        Assert.StartsWith("[post] I survived " + label(placard, "lblTimeSurvivedCount") + " in the ring and smashed 1 zombies as El Tornado Azul! http://play.google.com/store/apps/details?id=", posts[0]);
        Assert.EndsWith(".free", posts[0]);
        Assert.Null(EtceteraAndroid.currentAlert);

        host.click("btnTweet");
        Assert.Equal(new string[] { posts[0], posts[0] }, printed("[post]"));
        Assert.Equal("Twitter post was successfully sent", EtceteraAndroid.currentAlert.message);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }
}
