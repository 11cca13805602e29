/*
 * Adds two matches for the first wrestler and saves the prefs. Then it opens the Statisticks scene
 * from the menu, reads each row's text labels and goes back with Back.
 */
using UnityEngine;
using Xunit;

public class StatisticsTests
{
    private static string label(Transform row, string name)
    {
        return row.Find(name).GetComponent<tk2dTextMesh>().text;
    }

    [Fact]
    public void statisticsShowEachWrestlersBestAverageAndTotalFromTheSavedMatchesThenBackGoesToTheMenu()
    {
        GameHost host = Launch.game();
        host.wait(3);
        PlayerMetadata wrestler = GameFacade.globalValues.players[0];
        // Worked figures: best is 65.7 s, shown as 1:05, with 40 zombies; average is (65.7+30)/2 =
        // 47.85 s, shown as 0:47, with (40+7)/2 = 23.5 zombies, shown as 23; total is 95.7 s,
        // shown as 1:35, with 47 zombies. So times and averages are truncated.
        wrestler.addMatch(65.7f, 40);
        wrestler.addMatch(30f, 7);
        GameFacade.globalValues.savePlayerPrefs();

        host.click("btnStatisticks");
        host.wait(3);

        Assert.Equal("Statisticks", host.scene);
        Transform panel = host.find("panel").transform;
        // There is one row per wrestler name; a wrestler with no saved matches shows zeros.
        Assert.Equal(GameConstants.kWrestlerNames.Length, panel.childCount);
        Transform first = panel.GetChild(0);
        Assert.Equal("mask_1", first.Find("icon").GetComponent<tk2dSprite>().spriteName);
        Assert.Equal(new[] { "1:05", "40", "0:47", "23", "1:35", "47" }, new[] {
            label(first, "lblBestTime"), label(first, "lblBestZombies"), label(first, "lblAvgTime"),
            label(first, "lblAvgZombies"), label(first, "lblTotalTime"), label(first, "lblTotalZombies") });
        Transform second = panel.GetChild(1);
        Assert.Equal("0:00", label(second, "lblBestTime"));
        Assert.Equal("0", label(second, "lblTotalZombies"));

        host.click("btnBack");
        host.wait(3);
        Assert.Equal("Menu", host.scene);
    }
}
