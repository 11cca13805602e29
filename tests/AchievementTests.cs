/*
 * Plays matches through the game host and checks that achievements close when their rules are met.
 * A closed achievement shows a toast under the HUD camera, is saved to player prefs and is listed
 * as earned on the achievements screen. The helpers read the shared achievement list from
 * GameFacade.globalValues, kill zombies through GameFacade.dieUnit and move the match clock
 * directly. Some tests launch twice with one prefs folder, so the second launch sees what the
 * first saved. GameFacade's model is read again after a retry because the retry starts a new
 * match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class AchievementTests
{
    private static BaseAchivement achivement(string name)
    {
        // First throws if no achievement has the name. The returned entry is the live one, whose
        // isClosed the tests read after each step.
        return GameFacade.globalValues.achivements.First(a => a.name == name);
    }

    /// <summary>
    /// The names on the achievement toasts now under the HUD camera.
    /// </summary>
    private static List<string> toasts(GameHost host)
    {
        // Each toast is read from the text mesh on its lblText child, so the list holds
        // achievement names in hierarchy order.
        return GameObjectUtils.recursiveChildsByName(host.find("camHud"), "achivement(Clone)", true)
            .Select(t => GameObjectUtils.recursiveChildByName(t, "lblText", true).GetComponent<tk2dTextMesh>().text).ToList();
    }

    /// <summary>
    /// Kills every living zombie through the game, a second at a time, until the match counts the
    /// given number of kills; then lets the mini-game those kills bring run out.
    /// </summary>
    private static void killZombies(GameHost host, int count)
    {
        GameModel model = GameFacade.instance.model;
        // At most 60 rounds run. Each round kills only as many living zombies as the count still
        // lacks: with a count of 10 and 7 already dead, it kills at most 3, so its own kills never
        // push the total past the count.
        for (int i = 0; i < 60 && model.countDiedZombies < count; i++)
        {
            foreach (UnitProxy zombie in model.units.Where(u => !u.isPlayer && !u.isDied).Take(count - model.countDiedZombies).ToList())
            {
                GameFacade.instance.dieUnit(zombie);
            }
            host.wait(1);
        }
        for (int i = 0; i < 30 && null != host.find("wrestlerMiniGame(Clone)"); i++)
        {
            host.wait(1);
        }
    }

    /// <summary>
    /// Moves the match clock to just before the given second and lets the game run past it.
    /// </summary>
    private static void playUntilSecond(GameHost host, float second)
    {
        // Setting the clock to half a second before the target and then waiting 1.5 seconds
        // carries it past the target. For second 30 that means 29.5 and then about 31 at normal
        // speed; the assert proves the clock really moved past.
        GameFacade.instance.model.time = second - 0.5f;
        host.wait(1.5f);
        Assert.True(GameFacade.instance.model.time > second);
    }

    [Fact]
    public void aMissShowsTheToastIsSavedAndIsListedEarnedWithItsDescription()
    {
        string prefs = Launch.newPrefsFolder();
        GameHost host = Launch.matchPastTutorial(prefs);
        // Selecting attack 2 and tapping the bare ring floor is the miss that closes Air Shot.
        host.click("btnAttack2");
        host.tap(host.screenPointOf(host.find("ringFloor")));
        host.frames(5);

        Assert.Equal(new[] { "Air Shot" }, toasts(host));
        Assert.Equal(1, Launch.heard("achivements_show"));
        // The prefs string is deserialized to prove the achievement was saved and not only shown.
        BaseAchivement[] saved = (BaseAchivement[])Serializer.deserializeObjectFromString(PlayerPrefs.GetString("achivements"));
        Assert.Equal(new[] { "Air Shot" }, saved.Where(a => a.isClosed).Select(a => a.name));
        // The toast is gone after four seconds. The long wait then lets the match run on to its
        // game over window.
        host.wait(4);
        Assert.Empty(toasts(host));
        host.wait(40);
        Assert.NotNull(host.find("gameoverWindow"));

        // Launching again with the same prefs folder lets the achievements screen show the saved
        // Air Shot.
        host = Launch.fromMenu("btnGameCenter", prefs);
        Assert.Equal("Achivements", host.scene);
        List<GameObject> rows = new List<GameObject>();
        foreach (Transform row in host.find("panel").transform)
        {
            rows.Add(row.gameObject);
        }
        string[] names = rows.Select(r => GameObjectUtils.getText(GameObjectUtils.recursiveChildByName(r, "lblName", true))).ToArray();
        Assert.Equal(GameConstants.kAchivements.OrderBy(a => a.index).Select(a => a.name), names);
        // An earned row draws its name at full alpha, and every other row at 0.5.
        Assert.All(rows, r => Assert.Equal(names[rows.IndexOf(r)] == "Air Shot" ? 1f : 0.5f,
            GameObjectUtils.recursiveChildByName(r, "lblName", true).GetComponent<tk2dTextMesh>().color.a));
        Assert.Contains("\n", GameObjectUtils.getText(GameObjectUtils.recursiveChildByName(rows[4], "lblDescription", true)));

        // The fourth row is checked below to hold Air Shot's description. After the drag it must
        // still lie between 100 and 700 on screen so the tap reaches it.
        GameObject airShot = rows[3];
        host.drag(new Vector2(640, 150), new Vector2(640, 500));
        host.wait(1);
        Assert.InRange(host.screenPointOf(airShot).y, 100f, 700f);
        host.tap(host.screenPointOf(airShot));
        GameObject description = GameObjectUtils.recursiveChildByName(airShot, "lblDescription", true);
        Assert.True(description.activeSelf);
        Assert.Equal("Pick an attack and hit nothing but the canvas.", GameObjectUtils.getText(description));

        // A tap elsewhere hides the description again.
        host.tap(new Vector2(1200, 60));
        Assert.False(description.activeSelf);
        host.click("btnBack");
        host.wait(3);
        Assert.Equal("Menu", host.scene);
        Assert.DoesNotContain("[exception]", Launch.printed.ToString());
    }

    [Fact]
    public void timeRulesCloseWhenTheMatchClockReachesTheirSeconds()
    {
        GameHost host = Launch.matchPastTutorial();

        // At 30 seconds only Untouchable closes, and Survivor stays open until 60.
        playUntilSecond(host, 30);
        Assert.Equal(new[] { "Untouchable" }, toasts(host));
        Assert.False(achivement("Survivor").isClosed);

        playUntilSecond(host, 60);
        Assert.Contains("Survivor", toasts(host));
        Assert.True(achivement("Survivor").isClosed);
    }

    [Fact]
    public void cleanRingCountsOnlyTheKillsSinceTheLastAttack()
    {
        GameHost host = Launch.matchPastTutorial();
        host.wait(3);
        AchivementsController controller = GameFacade.instance.achivementsController;
        UnitProxy zombie = GameFacade.instance.model.units.First(u => u.isZombie);

        // Two kills come before the attack and one after it. Only the kill after the last attack
        // counts, so Clean Ring stays open.
        controller.fireKilledZombie(zombie);
        controller.fireKilledZombie(zombie);
        controller.fireAttackAction(GameFacade.instance.player.attacks[0]);
        controller.fireKilledZombie(zombie);
        controller.fireKillAllZombiesInRingAction();
        Assert.False(achivement("Clean Ring").isClosed);

        controller.fireKilledZombie(zombie);
        controller.fireKilledZombie(zombie);
        controller.fireKillAllZombiesInRingAction();
        // One frame lets the toast appear.
        host.frames(1);
        Assert.True(achivement("Clean Ring").isClosed);
        Assert.Contains("Clean Ring", toasts(host));
    }

    [Fact]
    public void tagTeamClosesOnceBothFreeWrestlersEnteredTheRing()
    {
        string prefs = Launch.newPrefsFolder();
        GameHost host = Launch.matchPastTutorial(prefs);
        Assert.False(achivement("Tag Team").isClosed);
        // The first match is played out and quit so the menu's character picker can be used.
        host.wait(40);
        host.click("btnQuit");
        host.wait(3);

        Vector2 centre = new Vector2(640, 500);
        // A leftward drag across the picker selects character 1. Entering a match with this second
        // free wrestler closes Tag Team.
        host.drag(centre + new Vector2(150, 0), centre - new Vector2(150, 0));
        host.wait(1);
        Assert.Equal(1, GameFacade.globalValues.selectedCharacter);
        host.click("btnPlay");
        host.wait(4);
        Assert.Equal("Game", host.scene);
        Assert.Contains("Tag Team", toasts(host));
        Assert.True(achivement("Tag Team").isClosed);
    }

    [Fact]
    public void aHitClosesTheNoDamageRulesForTheMatchOnlyWhileKillsStillCount()
    {
        GameHost host = Launch.matchPastTutorial();
        GameModel model = GameFacade.instance.model;
        // Waits up to 20 seconds for a zombie to hit the wrestler.
        for (int i = 0; i < 40 && model.player.lives == model.playerMaxLives; i++)
        {
            host.wait(0.5f);
        }
        Assert.True(model.player.lives < model.playerMaxLives);
        // After the hit, Zombie Smasher still closes on 10 kills, but Flawless and Untouchable
        // stay open for this match.
        killZombies(host, 10);
        Assert.True(achivement("Zombie Smasher").isClosed);
        Assert.False(achivement("Flawless").isClosed);
        playUntilSecond(host, 30);
        Assert.False(achivement("Untouchable").isClosed);

        host.click("btnPause");
        host.wait(1);
        // Retry starts a new match with full lives, so the no-damage rules can close in it.
        host.click("btnPauseRetry");
        host.answer(GameConstants.BUTTON_YES);
        host.wait(4);
        model = GameFacade.instance.model;
        killZombies(host, 5);
        Assert.Equal(model.playerMaxLives, model.player.lives);
        Assert.True(achivement("Flawless").isClosed);
        playUntilSecond(host, 30);
        Assert.True(achivement("Untouchable").isClosed);
    }
}
