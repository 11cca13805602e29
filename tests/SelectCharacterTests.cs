/*
 * Tests the character-select screen, opened from the menu's Play button, using one GameHost
 * throughout. Cards are read from the select controller's children and compared with
 * GameFacade.globalValues.players. The selection is moved with drags and taps and checked through
 * selectedCharacter, the sound controller's audio sources, the Android alert and the printed log.
 * Each step starts from the selection the previous swipe or tap left.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class SelectCharacterTests
{
    /// <summary>
    /// Screen point used as the middle of every swipe; each drag covers 150 units on either side of
    /// it.
    /// </summary>
    private static Vector2 centre = new Vector2(640, 500);

    /// <summary>
    /// Runs a second of frames; true when the menu-scroll sound played in one of them (a played
    /// sound's source lives until the sound controller's next update).
    /// </summary>
    private static bool secondHearingScroll(GameHost host)
    {
        // The check runs every frame and collects results with |=, so a scroll sound heard in any
        // of the 30 frames counts even if its source is gone later.
        bool heard = false;
        for (int i = 0; i < 30; i++)
        {
            host.frames(1);
            foreach (AudioSource source in GameFacade.soundController.GetComponents<AudioSource>())
            {
                heard |= null != source.clip && source.clip.name.EndsWith("MENU_SCROLL");
            }
        }
        return heard;
    }

    [Fact]
    public void cardsShowEveryWrestlerSwipeMovesTheSelectionLockedWrestlerAsksToBuyAndDoubleTapStartsTheMatch()
    {
        GameHost host = Launch.fromMenu("btnPlay");
        Assert.Equal("SelectCharacter", host.scene);

        List<PlayerMetadata> players = GameFacade.globalValues.players;
        List<GameObject> cards = new List<GameObject>();
        foreach (Transform child in host.find("selectCharactersController").transform)
        {
            cards.Add(child.gameObject);
        }
        // There is one card per player, in list order, so card i matches players[i]; only cards 0
        // and 1 have no active lock.
        Assert.Equal(players.Count, cards.Count);
        for (int i = 0; i < cards.Count; i++)
        {
            Assert.Equal(players[i].fullName, GameObjectUtils.childByName(cards[i], "lblName").GetComponent<tk2dTextMesh>().text);
            Assert.Equal(i >= 2, GameObjectUtils.childByName(cards[i], "lock").activeSelf);
        }

        // A right-to-left drag moves the selection from 0 to 1 and centres that card at world x 0,
        // to three decimals.
        host.drag(centre + new Vector2(150, 0), centre - new Vector2(150, 0));
        Assert.True(secondHearingScroll(host));
        Assert.Equal(1, GameFacade.globalValues.selectedCharacter);
        Assert.Equal(0f, cards[1].transform.position.x, 3);

        host.drag(centre + new Vector2(150, 0), centre - new Vector2(150, 0));
        host.wait(1);
        Assert.Equal(2, GameFacade.globalValues.selectedCharacter);
        // Wrestler 2 is locked, so Play opens the buy prompt; answering OK prints the store link
        // and keeps the scene.
        host.click("btnPlay");
        Assert.Equal("Available only in full version. Would you like to buy it now?", EtceteraAndroid.currentAlert.message);
        host.answer("OK");
        host.wait(1);
        Assert.Contains("[url] " + GameConstants.kGooglePlayFullversionUrl, Launch.printed.ToString());
        Assert.Equal("SelectCharacter", host.scene);

        host.drag(centre - new Vector2(150, 0), centre + new Vector2(150, 0));
        host.wait(1);
        host.tap(host.screenPointOf(cards[0]));
        host.wait(1);
        Assert.Equal(0, GameFacade.globalValues.selectedCharacter);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());

        // Two taps in a row on the selected card start the match, which goes through Loading and
        // then reaches Game.
        host.tap(host.screenPointOf(cards[0]));
        host.tap(host.screenPointOf(cards[0]));
        Assert.Equal("Loading", host.scene);
        host.wait(3);
        Assert.Equal("Game", host.scene);
    }
}
