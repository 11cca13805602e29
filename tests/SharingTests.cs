/*
 * Plays one match past the tutorial and follows it to the game-over window, reading prompts and
 * posts from Launch's printed log and the Android alert.
 */
using UnityEngine;
using Xunit;

/// <summary>
/// Sharing and prompts around a match: the ad banner over the HUD, the review prompt after the
/// death scene and the tweet of the result.
/// </summary>
public class SharingTests
{
    [Fact]
    public void theBannerMovesTheHudDownTheReviewIsAskedAtTheResultsAndTweetPostsTheFilledMessage()
    {
        GameHost host = Launch.matchPastTutorial();
        GameModel model = GameFacade.instance.model;
        Assert.True(AdMobAndroid.hasBanner);
        // While the banner is shown, the HUD root sits at local y -0.15.
        Assert.Equal(-0.15f, host.find("topGUI").transform.localPosition.y);

        // Attack 0 is used until one zombie dies, then the wrestler stands still until dead; the
        // review line must not appear before the 6-second wait.
        Launch.strikeUntil(host, 0, () => model.countDiedZombies > 0);
        Launch.standStillUntilDead(host);
        Assert.Empty(Launch.printedLines("[review]"));
        host.wait(6);

        GameObject placard = host.find("gameoverWindow");
        Assert.NotNull(placard);
        Assert.Equal(new string[] { "[review] " + GameConstants.kAskForReviewTitle + ": " + GameConstants.kAskForReviewMessage }, Launch.printedLines("[review]"));

        // The first tweet posts one filled message and shows no alert; the second posts the same
        // text again and only then shows the success alert.
        host.click("btnTweet");
        string[] posts = Launch.printedLines("[post]");
        Assert.Equal("1", Launch.label(placard, "lblZombiesKilledCount"));
        Assert.Equal("El Tornado Azul", Launch.label(placard, "lblWrestlerName"));
        Assert.Single(posts);
        Assert.StartsWith("[post] I survived " + Launch.label(placard, "lblTimeSurvivedCount") + " in the ring and smashed 1 zombies as El Tornado Azul! http://play.google.com/store/apps/details?id=", posts[0]);
        Assert.EndsWith(".free", posts[0]);
        Assert.Null(EtceteraAndroid.currentAlert);

        host.click("btnTweet");
        Assert.Equal(new string[] { posts[0], posts[0] }, Launch.printedLines("[post]"));
        Assert.Equal("Twitter post was successfully sent", EtceteraAndroid.currentAlert.message);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }
}
