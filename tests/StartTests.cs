using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void launchGoesThroughLoadingToTheMenuWithTheConfigParsedAndMenuMusic()
    {
        GameHost host = Launch.game();
        host.wait(3);

        Assert.Equal("Menu", host.scene);
        Assert.Contains("[scene] Splash", Launch.printed.ToString());
        Assert.Contains("[scene] Loading", Launch.printed.ToString());
        Assert.True(GameFacade.globalValues.isParsedModel);
        Assert.Equal("Tornado", GameConstants.kWrestlerNames[0]);
        AudioSource music = GameFacade.soundController.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);
        Assert.Equal("LUCHA_MENU_1_Am_90bpm_2", music.clip.name);
    }
}
