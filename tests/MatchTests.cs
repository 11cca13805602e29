using UnityEngine;
using Xunit;

public class MatchTests
{
    private static string label(GameObject window, string name)
    {
        return GameObjectUtils.recursiveChildByName(window, name, true).GetComponent<tk2dTextMesh>().text;
    }

    [Fact]
    public void aKilledZombieCountsThenStandingStillEndsInTheResultsPlacardAndTheMatchIsSavedToStatistics()
    {
        GameHost host = Launch.match(Launch.newPrefsFolder());
        host.click("btnSkipTutorial");
        GameModel model = GameFacade.instance.model;

        // Drop kick (attack 1) on the first zombie inside the ring, each time the kick is ready.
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
        Assert.Equal("1", GameFacade.instance.view.lblCountDiedZombies.text);

        for (int i = 0; i < 90 && !model.player.isDied; i++)
        {
            host.wait(1);
        }
        host.wait(6);

        GameObject placard = host.find("gameoverWindow");
        string time = label(placard, "lblTimeSurvivedCount");
        string[] minutesAndSeconds = time.Split(':');
        int seconds = int.Parse(minutesAndSeconds[0]) * 60 + int.Parse(minutesAndSeconds[1]);
        Assert.Equal(GameFacade.instance.view.lblTimer.text, time);
        Assert.Equal("1", label(placard, "lblZombiesKilledCount"));
        Assert.Equal((seconds * 10 + 1).ToString(), label(placard, "lblFinalScoreCount"));
        Assert.Equal("LUCHA_MENU_2_Cm_63bpm_SHORT", GameFacade.soundController.GetComponent<AudioSource>().clip.name);

        host.click("btnQuit");
        host.wait(3);
        Assert.Equal("SelectCharacter", host.scene);
        PlayerMetadata wrestler = ((PlayerMetadata[])Serializer.deserializeObjectFromString(PlayerPrefs.GetString("players")))[0];
        wrestler.calculateStatistics();
        Assert.Equal(time, wrestler.strBestTime);
        Assert.Equal(1, wrestler.countTotalZombies);
    }
}
