// The daily challenge and the settings and saved data, driven through the start's scene as a
// player would.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Drives the daily challenge, the settings screen and the save file through button commands and
/// MainManager calls. Each test checks screen text, the console log and saved values, and uses
/// Restart to show that each saved value survives a scene rebuilt on the same save folder. The
/// challenge tests first raise the total score with a game over of 800, because the challenge
/// button is expected only after that. Some of them also seed a saved challenge, whose target shows
/// as 5000. PlayRun is the shared way to reach a game over: it fixes the random seed, starts level
/// 1 from the level select and removes a heart.
/// </summary>
public class ChallengeAndSettingsTests : GameTest
{
    /// <summary>An endless run of level 1, tutorial done, ended by a lost heart at the game over.</summary>
    void PlayRun()
    {
        // Marks level 0 as completed so the run starts without its first-run tutorial, as StartRun
        // in the base class does.
        The<MainManager>().CompletedLevelProgress(0);
        // Seeding the random generator makes the run play out the same way on each call.
        UnityEngine.Random.InitState(1);
        Run("click Play", "wait 1", "click Endless", "wait 1", "click Levels", "wait 2", "click PlayLevel", "wait 3", "tap", "wait 3");
        // Losing one heart ends the run, and the three-second wait lets the game over screen come
        // up before callers read it.
        The<Player>().removeHealth(1);
        Run("wait 3");
    }

    /// <summary>
    /// Both score arguments are 800. RunTests shows that a game over whose first two scores
    /// disagree (5000 and 100) is logged as not authenticated and saves nothing, so here they must
    /// match for the total to count.
    /// </summary>
    static void ReachTotalScore() => The<MainManager>().GameOverData(800, 800, 0, new List<Enemy>(), 0, 0, 0);

    [Fact]
    public void AChallengeIsOfferedAt750PointsAndMayBeAskedForOnce20Hours()
    {
        // On a fresh save, before any score is saved, the challenge button is absent from the
        // menu.
        Assert.DoesNotContain("[DailyChallenge]", Engine.ScreenText());
        ReachTotalScore();
        Restart();
        Run("click DailyChallenge", "wait 1");
        Assert.Contains("Get a reward for taking a daily challenge!", Engine.ScreenText());
        Assert.Contains("Get a daily challenge", Engine.ScreenText());

        // Seed 3 fixes which challenge is drawn, but the test still reads it back through
        // getCurrentChallenge rather than assuming its text, target or reward.
        UnityEngine.Random.InitState(3);
        Run("click NewChallenge", "wait 1");
        DailyChallengeManager.DailyChallenge c = The<DailyChallengeManager>().getCurrentChallenge();
        string screen = Engine.ScreenText();
        Assert.Contains(c.Description(), screen);
        Assert.Contains("0 / " + c.completionValue, screen);
        Assert.Contains(c.reward.ToString(), screen);
        Assert.DoesNotContain("[NewChallenge]", screen);
        // The request stamps the last challenge date with the current time, so the stamp must be
        // under an hour old here.
        Assert.True((DateTime.Now - The<MainManager>().getLastChallengeDate()).TotalHours < 1);
        // Asking again right away must be refused and logged.
        Assert.False(The<DailyChallengeManager>().requestNewChallenge());
        Assert.Contains("New challenge not accepted", log.ToString());

        // The drawn challenge is saved, so after a rebuilt scene its description is unchanged.
        Restart();
        Assert.Equal(c.Description(), The<DailyChallengeManager>().getCurrentChallenge().Description());
        // Moving the stamp 21 hours back puts it past the wait, so the screen should offer a new
        // request again.
        The<MainManager>().setTimeForChallenge(DateTime.Now.AddHours(-21));
        Run("click DailyChallenge", "wait 1");
        Assert.Contains("Request new challenge", Engine.ScreenText());
    }

    [Fact]
    public void GameOversAddToTheChallengeAndCompletingItPaysItsReward()
    {
        ReachTotalScore();
        // Seeds a saved challenge, with false as its last argument, that the screen shows with a
        // target of 5000. Restart makes the manager load it from the save.
        The<MainManager>().saveCurrentChallenge(2, 1, 0, false);
        Restart();
        PlayRun();
        // The score is read before the next Restart, while this run's SpawnManager still holds it.
        int score = (int)The<SpawnManager>().score;
        Assert.True(score > 0);
        Assert.Contains("[GameOverChallenge]", Engine.ScreenText());
        Assert.Contains("/5000", Engine.ScreenText());
        Restart();
        Run("click DailyChallenge", "wait 1");
        // Progress is the run's score carried through a restart, shown as "score / 5000".
        Assert.Contains(score + " / 5000", Engine.ScreenText());

        // Progress of 4999 out of 5000 leaves one point, so any run scoring above zero completes
        // the challenge.
        The<MainManager>().saveCurrentChallengeProgress(4999);
        Restart();
        int coins = The<MainManager>().getCurrency();
        PlayRun();
        Assert.Contains("+50", Engine.ScreenText());
        Assert.Contains("Daily challenge complete!", Engine.ScreenText());
        // Expected coins are the total before the run plus the 50 reward plus the run's own coins.
        // For example, 10 before and 3 picked up gives 63.
        coins += 50 + The<Player>().getCurrency();
        Assert.Equal(coins, The<MainManager>().getCurrency());
        Restart();
        // A completed challenge is cleared from the save, and the paid coins stay.
        Assert.Null(The<DailyChallengeManager>().getCurrentChallenge());
        Assert.Equal(coins, The<MainManager>().getCurrency());
    }

    [Fact]
    public void ASingleRoundChallengeKeepsItsBestRunAcrossARestart()
    {
        // Same challenge as above but with true as its last argument. Here progress must equal
        // this one run's score and survive a restart.
        The<MainManager>().saveCurrentChallenge(2, 1, 0, true);
        Restart();
        PlayRun();
        int score = (int)The<SpawnManager>().score;
        Assert.True(score > 0);
        Assert.Equal(score, The<DailyChallengeManager>().getProgress());
        Restart();
        Assert.Equal(score, The<DailyChallengeManager>().getProgress());
    }

    [Fact]
    public void SavedSettingsAreShownKeptAndApplied()
    {
        AudioManager audio = The<AudioManager>();
        Run("click Settings", "wait 1");
        Assert.Contains("[Music: on]", Engine.ScreenText());
        // Defaults on a fresh save: music on, 60 frames per second, and the sound source at index
        // 11 playing.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(audio.SoundAudioSources[11].isPlaying);

        // Toggles music, sound and battery saver in one save. The save button is expected to be
        // gone once the settings screen is left.
        Run("click Music", "click Sound", "click BatterySaver", "click SaveSettings", "wait 1", "click BackFromSettings", "wait 1");
        Assert.DoesNotContain("[SaveSettings]", Engine.ScreenText());
        Assert.True(audio.MusicAudioSources[0].mute);
        Assert.Equal(0, audio.SoundAudioSources[11].volume);
        // With sound off, playing the attack sound must not raise the play count of source 2.
        int played = audio.SoundAudioSources[2].timesPlayed;
        audio.PlaySound(AudioManager.SoundType.Attack);
        Assert.Equal(played, audio.SoundAudioSources[2].timesPlayed);
        // Battery saver is expected to drop the frame rate to 30 and the screen width to 270, a
        // quarter of the 1080 restored at the end.
        Assert.Equal((30, 270), (Application.targetFrameRate, Screen.width));

        // After a rebuilt scene the toggles show as saved, and the battery saver is applied again
        // on load, not only at the moment of saving.
        Restart();
        Run("click Settings", "wait 1");
        string screen = Engine.ScreenText();
        Assert.Contains("[Music: off]", screen);
        Assert.Contains("[Sound: off]", screen);
        Assert.Contains("[BatterySaver: on]", screen);
        Assert.Equal((30, 270), (Application.targetFrameRate, Screen.width));
        // Turning music and battery saver back off must unmute and restart the music and restore
        // 60 fps and a width of 1080. Sound is left off.
        Run("click Music", "click BatterySaver", "click SaveSettings", "wait 1");
        Assert.False(The<AudioManager>().MusicAudioSources[0].mute);
        Assert.True(The<AudioManager>().MusicAudioSources[0].isPlaying);
        Assert.Equal((60, 1080), (Application.targetFrameRate, Screen.width));
    }

    [Fact]
    public void ResettingAfterYesGivesANewPlayersProgress()
    {
        // Builds up every kind of progress first: total score, coins, a highscore, two notes, a
        // level unlock, a purchased unlock and a challenge, so the reset has something to clear in
        // each.
        ReachTotalScore();
        MainManager main = The<MainManager>();
        main.addCurrency(500);
        main.setHighscore(0, 300);
        main.SubmitLevelProgress(0);
        main.SubmitLevelProgress(1);
        main.checkForLevelUnlock();
        The<UnlockManager>().buyUnlock(0);
        main.saveCurrentChallenge(2, 1, 0, false);
        Restart();
        int coins = The<MainManager>().getCurrency();
        Run("click Settings", "wait 1", "click ResetData", "wait 1");
        Assert.Contains("Delete all saved progress?", Engine.ScreenText());
        // Choosing No must leave the coins, the unlock and level 1 as they were.
        Run("click No", "wait 1");
        Assert.Equal(coins, The<MainManager>().getCurrency());
        Assert.True(The<UnlockManager>().isUnlocked(0) && The<MainManager>().isLevelUnlocked(1));
        Run("click ResetData", "wait 1", "click Yes", "wait 1");
        Assert.DoesNotContain("Delete all saved progress?", Engine.ScreenText());
        // After Yes the dialog closes and the seeded challenge's 5000 target is gone.
        Assert.DoesNotContain("/5000", Engine.ScreenText());

        // Two passes: the first checks the state right after the reset, and the second checks it
        // after a rebuilt scene, which shows that the reset reached the save file.
        for (int i = 0; i < 2; i++)
        {
            // The manager is fetched again on each pass because Restart builds a new scene with
            // new manager instances.
            main = The<MainManager>();
            Assert.Equal(0, main.getCurrency());
            Assert.Equal(0, main.getHighscore(0));
            Assert.Equal(0, main.getCollectedUnlockItemsProgress());
            Assert.True(main.isLevelUnlocked(0));
            Assert.False(main.isLevelUnlocked(1));
            Assert.False(The<UnlockManager>().isUnlocked(0));
            Assert.Null(The<DailyChallengeManager>().getCurrentChallenge());
            Restart();
        }
    }

    [Fact]
    public void AValueChangedByHandInTheSaveFileLoadsAsZero()
    {
        The<MainManager>().addCurrency(120);
        // The short wait lets the added coins reach playerprefs.txt before the file is read and
        // edited.
        Engine.Wait(0.1f);
        string file = Path.Combine(dataPath, "playerprefs.txt");
        // Edits only the currency line by hand and leaves everything else in the file unchanged.
        File.WriteAllText(file, File.ReadAllText(file).Replace("i currency 120", "i currency 9999"));
        Restart();
        // The mismatch is expected to load the value as 0 and log the hash message rather than
        // accept 9999.
        Assert.Equal(0, The<MainManager>().getCurrency());
        Assert.Contains("HASH INCORRECT!!", log.ToString());
    }
}
