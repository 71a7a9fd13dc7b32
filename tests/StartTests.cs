/*
 * Checks that coins added before a restart survive it: the rebooted game opens on the main menu
 * showing Play and 120 coins, plays music and logs no error.
 */
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void BootsToTheMainMenuShowingTheSavedCoins()
    {
        The<MainManager>().addCurrency(120);
        Restart();
        Engine.Wait(2);

        Assert.Equal(UIManager.UIState.mainMenu, The<UIManager>().state);
        string screen = Engine.ScreenText();
        Assert.Contains("[Play]", screen);
        Assert.Contains("120", screen);
        Assert.True(The<AudioManager>().MusicAudioSources[0].isPlaying);
        Assert.DoesNotContain("ERROR", log.ToString());
    }
}
