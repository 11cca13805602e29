/*
 * Plays full matches through the host from a fresh launch past the tutorial. The first test kills
 * one zombie, lets the zombies take the wrestler's lives, reads the results placard, and after
 * quitting reads the statistics saved in PlayerPrefs. The second clears the saved game with the
 * cheats button and expects the match to restart with the tutorial.
 */
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;

public class MatchTests
{
    [Fact]
    public void aKilledZombieCountsThenStandingStillEndsInTheResultsPlacardAndTheMatchIsSavedToStatistics()
    {
        GameHost host = Launch.matchPastTutorial();
        GameModel model = GameFacade.instance.model;
        // The waves go up to the config's highest index, {8, 8} zombies at a chance of {8, 25}.
        List<GenerationWave> waves = (List<GenerationWave>)typeof(EnemyGeneratorBehaviour).GetField("_waves", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(GameFacade.instance.gameController.enemyGenerator);
        // The wave list is read from the generator's private field by reflection.
        Assert.Equal(8, waves[waves.Count - 1].countZombies);
        Assert.Equal(25f, waves[waves.Count - 1].percentAppearBigZombie);

        Launch.strikeUntil(host, 0, () => model.countDiedZombies > 0);
        Assert.Equal("1", GameFacade.instance.view.lblCountDiedZombies.text);

        Launch.standStillUntilDead(host);
        // Six more seconds after death give the results placard time to show.
        host.wait(6);

        GameObject placard = host.find("gameoverWindow");
        string time = Launch.label(placard, "lblTimeSurvivedCount");
        string[] minutesAndSeconds = time.Split(':');
        // Worked: a label of 1:30 gives 90 seconds and an expected final score of 901, ten per
        // second plus one.
        int seconds = int.Parse(minutesAndSeconds[0]) * 60 + int.Parse(minutesAndSeconds[1]);
        Assert.Equal(GameFacade.instance.view.lblTimer.text, time);
        Assert.Equal("1", Launch.label(placard, "lblZombiesKilledCount"));
        Assert.Equal((seconds * 10 + 1).ToString(), Launch.label(placard, "lblFinalScoreCount"));
        Assert.Equal("LUCHA_MENU_2_Cm_63bpm_SHORT", GameFacade.soundController.GetComponent<AudioSource>().clip.name);

        host.click("btnQuit");
        host.wait(3);
        Assert.Equal("SelectCharacter", host.scene);
        // The saved players list is deserialized, and wrestler 0, the one played, must hold the
        // placard's time as best time and one zombie in total.
        PlayerMetadata wrestler = ((PlayerMetadata[])Serializer.deserializeObjectFromString(PlayerPrefs.GetString("players")))[0];
        wrestler.calculateStatistics();
        Assert.Equal(time, wrestler.strBestTime);
        Assert.Equal(1, wrestler.countTotalZombies);
    }

    [Fact]
    public void theCheatsClearButtonDeletesTheSavedGameAndTheMatchStartsAgainFromTheTutorial()
    {
        GameHost host = Launch.matchPastTutorial();
        // The button that the cheats show.
        GameFacade.instance.view.btnClearPlayerPrefs.SetActive(true);
        Assert.Equal(1, PlayerPrefs.GetInt("isUsedTutorial"));

        // The click is expected to reload the Game scene with the tutorial flag and the players
        // list removed, so the first tutorial overlay shows again.
        host.click("btnClearPlayerPrefs");
        host.wait(4);

        Assert.Equal("Game", host.scene);
        Assert.False(PlayerPrefs.HasKey("isUsedTutorial"));
        Assert.False(PlayerPrefs.HasKey("players"));
        Assert.NotNull(host.find("tutorial1(Clone)"));
    }
}
