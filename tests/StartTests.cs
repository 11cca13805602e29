/*
 * Launches the game and, after three seconds, expects the Menu scene with the Splash and Loading
 * scenes logged, the config parsed and the menu music playing.
 */
using System.Globalization;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void launchGoesThroughLoadingToTheMenuWithTheConfigParsedAndMenuMusic()
    {
        // A device whose locale writes decimals with a comma reads the config's vectors the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // The old culture is restored in finally, so later tests don't run under de-DE.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            GameHost host = Launch.game();
            host.wait(3);

            Assert.Equal("Menu", host.scene);
            Assert.Contains("[scene] Splash", Launch.printed.ToString());
            Assert.Contains("[scene] Loading", Launch.printed.ToString());
            Assert.True(GameFacade.globalValues.isParsedModel);
            Assert.Equal("Tornado", GameConstants.kWrestlerNames[0]);
            // The x value of 1.2 in the zombie's speed is the decimal checked under the comma
            // culture.
            Assert.Equal(new Vector2(1.2f, 1), ((UnitMetadata)PlistObject<UnitMetadata>.getHashValue("units")["zombie"]).vSpeed);
            AudioSource music = GameFacade.soundController.GetComponent<AudioSource>();
            Assert.True(music.isPlaying);
            Assert.Equal("LUCHA_MENU_1_Am_90bpm_2", music.clip.name);
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
    }
}
