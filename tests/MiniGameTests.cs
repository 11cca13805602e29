/*
 * Drives the swipe round of a match through the host. startRound reaches the round,
 * shownDirections reads the arrows as drag vectors and waits for the listen cue, and each test
 * then swipes and waits for the round's wrestler clone to go. Sounds are counted through
 * Launch.heard, and successes through the achievements event.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The swipe round: after enough kills the match shows four arrows, then takes the player's swipes.
/// </summary>
public class MiniGameTests
{
    /// <summary>
    /// Center of the default 1280x800 screen, where every swipe starts.
    /// </summary>
    private static readonly Vector2 kCenter = new Vector2(640, 400);

    private static GameModel model
    {
        get { return GameFacade.instance.model; }
    }

    /// <summary>
    /// From a match where the wrestler has taken a hit, strikes zombies with the infighting attack
    /// until the round starts.
    /// </summary>
    private static GameHost startRound()
    {
        GameHost host = Launch.matchPastTutorial();
        // Waits up to 30 s, in 60 half-second steps, for the wrestler to lose a life, so restored
        // lives can be seen.
        for (int i = 0; i < 60 && model.player.lives == model.playerMaxLives; i++)
        {
            host.wait(0.5f);
        }
        // Strikes with attack 1 for up to 600 tries until the round's wrestler clone appears.
        Launch.strikeUntil(host, 1, () => null != host.find("wrestlerMiniGame(Clone)"), 600);
        return host;
    }

    /// <summary>
    /// The directions shown, in order, as screen drags: an arrow turned 270 points right, 90 left,
    /// 180 down and 0 up.
    /// </summary>
    private static List<Vector2> shownDirections(GameHost host)
    {
        List<Vector2> directions = new List<Vector2>();
        foreach (GameObject arrow in Engine.liveObjects.Where(o => o.name == "miniGameArrow(Clone)"))
        {
            // Worked: a z of 270 turns up (0,1) into (1,0), which becomes a 200-pixel drag to the
            // right; rounding removes tiny float errors.
            Quaternion turn = Quaternion.Euler(0, 0, arrow.transform.eulerAngles.z);
            Vector3 direction = turn * Vector3.up;
            directions.Add(new Vector2(Mathf.Round(direction.x), Mathf.Round(direction.y)) * 200);
        }
        GameObject listen = host.find("lblMiniGameListen(Clone)");
        // Waits up to 300 frames for the listen label to become fully opaque, then two more
        // frames, before any swipe.
        for (int i = 0; i < 300 && listen.GetComponent<tk2dBaseSprite>().color.a < 1; i++)
        {
            host.frames(1);
        }
        host.frames(2);
        return directions;
    }

    private static void waitForTheEndOfTheRound(GameHost host)
    {
        for (int i = 0; i < 300 && null != host.find("wrestlerMiniGame(Clone)"); i++)
        {
            host.frames(1);
        }
    }

    [Fact]
    public void swipingTheFourShownArrowsInOrderRestoresTheLivesAndTheMatchGoesOn()
    {
        GameHost host = startRound();
        int successes = 0;
        GameFacade.instance.achivementsController.onSuccessefulMiniGame += () => successes++;
        // During the round the music is down at 0.2 and the effects camera draws above the HUD;
        // afterwards the volume is back at 0.5.
        Assert.Equal(0.2f, GameFacade.soundController.musicVolume);
        Assert.True(GameFacade.instance.view.camEffects.camera.depth > GameFacade.instance.view.camHud.camera.depth);

        List<Vector2> directions = shownDirections(host);
        int livesBefore = model.player.lives;
        // The first swipe is a mouse flick, released in the frame after the move: it counts once.
        Input.SetMouse(kCenter, true);
        host.frames(1);
        // The mouse moves with the button still held and is released a frame later.
        Input.SetMouse(kCenter + directions[0], true);
        host.frames(1);
        Input.SetMouse(kCenter + directions[0], false);
        host.frames(3);
        foreach (Vector2 direction in directions.Skip(1))
        {
            host.drag(kCenter, kCenter + direction);
        }
        // The round is still shown right after the last swipe and ends some frames later.
        Assert.NotNull(host.find("wrestlerMiniGame(Clone)"));
        AttackPanelController panel = GameFacade.instance.view.attackPanelController;
        // All four attack buttons stay shown, and each lock icon matches its attack's lock.
        Assert.Equal(new[] { 0, 1, 2, 3 }, Enumerable.Range(0, panel.attackButtons.Length).Where(i => panel.attackButtons[i].activeSelf));
        Assert.All(Enumerable.Range(0, 4), i => Assert.Equal(model.player.attacks[i].isLocked, GameObjectUtils.recursiveChildByName(panel.attackButtons[i], "lock", true).activeSelf));
        waitForTheEndOfTheRound(host);

        // Four distinct directions and one arrow sound per swipe, one win and no fail; the success
        // event fires once, lives are full again, and the round killed no zombie.
        Assert.Equal(4, directions.Distinct().Count());
        Assert.Equal(4, Launch.heard("minigame_arrow"));
        Assert.Equal(1, Launch.heard("minigame_win"));
        Assert.Equal(0, Launch.heard("minigame_fail"));
        Assert.Equal(1, successes);
        Assert.True(livesBefore < model.playerMaxLives);
        Assert.Equal(model.playerMaxLives, model.player.lives);
        Assert.Null(host.find("wrestlerMiniGame(Clone)"));
        Assert.NotNull(host.find("wrestlerModel"));
        Assert.Equal(0.5f, GameFacade.soundController.musicVolume);
        Assert.Equal(0, model.countDiedZombiesByMiniGame);
        float time = model.time;
        host.wait(1);
        // Match time moving again shows that the match has resumed.
        Assert.True(model.time > time);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }

    [Fact]
    public void aWrongSwipeFailsTheRoundAndTheLivesStayAsTheyWere()
    {
        GameHost host = startRound();
        int successes = 0;
        GameFacade.instance.achivementsController.onSuccessefulMiniGame += () => successes++;

        Vector2 first = shownDirections(host)[0];
        int livesBefore = model.player.lives;
        // Worked: (x, y) to (y, -x) turns the shown direction a quarter turn clockwise, so right
        // (200, 0) becomes down (0, -200), which can never match the shown direction.
        host.drag(kCenter, kCenter + new Vector2(first.y, -first.x));
        waitForTheEndOfTheRound(host);

        Assert.Equal(1, Launch.heard("minigame_fail"));
        Assert.Equal(0, Launch.heard("minigame_win"));
        Assert.Equal(0, successes);
        Assert.True(livesBefore < model.playerMaxLives);
        // A failed round leaves the lives unchanged but still restores the music volume.
        Assert.Equal(livesBefore, model.player.lives);
        Assert.Null(host.find("wrestlerMiniGame(Clone)"));
        Assert.Equal(0.5f, GameFacade.soundController.musicVolume);
    }
}
