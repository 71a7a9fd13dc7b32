// The store and its purchases through the billing stand-in, and the leaderboards
// and achievements reported to the game-services stand-in, driven through the start's scene.
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class StoreAndServicesTests : GameTest
{
    /// <summary>
    /// Reads the progress last reported to the game-services binding for an achievement id, so
    /// tests can compare it with the percentage they expect.
    /// </summary>
    static double Reported(string id) => NPBinding.GameServices.GetReportedProgress(id);

    /// <summary>
    /// Walks from the main menu through Play, Endless and Levels to the level selection, waiting
    /// between clicks so each screen is up before the next click.
    /// </summary>
    static void OpenLevelSelect() => Run("wait 1", "click Play", "wait 1", "click Endless", "wait 1", "click Levels", "wait 2");

    /// <summary>Plays level 1 from the main menu until the player loses the last heart.</summary>
    void PlayLevelOneToGameOver()
    {
        // A fixed seed makes the level's random layout repeat on every run, so the hint and tap
        // steps below meet the same situation each time.
        Random.InitState(3);
        OpenLevelSelect();
        Run("click PlayLevel", "wait 3");
        // Advances at least two story pages, then keeps going while the story screen is still
        // open, stopping after ten clicks at most.
        for (int i = 0; i < 10 && (i < 2 || The<UIManager>().scrStory.gameObject.activeSelf); i++) Run("click NextStory", "wait 1");
        // Uses the hint and makes two taps so the run is under way; the loop below skips any story
        // pages this brings up.
        Run("click HintButton", "wait 1", "tap", "wait 1", "tap left", "wait 1");
        for (int i = 0; i < 10 && The<UIManager>().scrStory.gameObject.activeSelf; i++) Run("click NextStory", "wait 1");
        // One point of damage is expected to end the run here; the three-second wait gives the
        // game-over screen time to come up before the state is checked.
        The<Player>().removeHealth(1);
        Run("wait 3");
        Assert.Equal(UIManager.UIState.gameOver, The<UIManager>().state);
    }

    [Fact]
    public void StoreStaysClosedUntilPurchasingIsReadyThenListsTheCoinPacks()
    {
        // A tap on Store before the store has answered initialisation.
        Scene.Build(dataPath);
        Assert.False(The<IAPManager>().IsInitialized());
        // Asking for the store panel while purchasing is not initialised must leave the panel
        // hidden.
        The<UIManager>().activatePanelStore();
        Assert.False(The<UIManager>().storePanel.gameObject.activeSelf);
        // One second of engine time is enough for initialisation to complete, after which the
        // Store button opens the panel normally.
        Engine.Wait(1);
        Assert.True(The<IAPManager>().IsInitialized());

        Run("click Store", "wait 1");
        string screen = Engine.ScreenText();
        Assert.Contains("1,000", screen);
        Assert.Contains("5,000", screen);
        Assert.Contains("$0.99", screen);
        Assert.Contains("Unlock more upgrades!", screen);
    }

    [Fact]
    public void UnpaidPurchasesAndRestoreTellThePlayerAndChangeNothing()
    {
        // answersPaid is left unset, so every purchase in this test is answered as not paid;
        // BuyCoins#2 is the second coin button, logged below as coins.large.
        Run("click Store", "wait 1", "click BuyCoins#2", "wait 1.5");
        Assert.Contains("Purchase failed", Engine.ScreenText());
        // InfoOk closes each failure message before the next action, so the same failure path is
        // checked for ad removal, restore and level purchase in turn.
        Run("click InfoOk", "click StoreClose", "wait 1", "click RemoveAds", "wait 1.5");
        Assert.Contains("Purchase failed", Engine.ScreenText());
        Run("click InfoOk", "wait 1", "click Restore", "wait 1.5");
        Assert.Contains("Restore failed", Engine.ScreenText());
        Run("click InfoOk");
        OpenLevelSelect();
        Run("click NextLevel", "wait 1", "click BuyLevel", "wait 1.5");
        Assert.Contains("Purchase failed", Engine.ScreenText());

        string output = log.ToString();
        Assert.Contains("Store: purchase of coins.large not paid", output);
        Assert.Contains("Store: purchase of noads not paid", output);
        Assert.Contains("Store: purchase of unlocklevel1 not paid", output);
        // Restart reloads saved state, so these checks show that no failed purchase granted
        // anything.
        Restart();
        Assert.Equal(0, The<MainManager>().getCurrency());
        Assert.False(The<MainManager>().isAdsDisabled());
        Assert.False(The<MainManager>().isLevelUnlocked(1));
    }

    [Fact]
    public void PaidPurchasesAddCoinsDisableAdsAndUnlockTheLevel()
    {
        // From here on every purchase is answered as paid.
        UnityPurchasing.answersPaid = true;
        Run("click Store", "wait 1", "click BuyCoins#2", "wait 1");
        // Starting from zero coins, the second pack adds exactly 5000.
        Assert.Equal(5000, The<MainManager>().getCurrency());
        Assert.True(The<UIManager>().rewardPanel.gameObject.activeSelf);
        Run("click RewardClose", "click StoreClose", "wait 1", "click RemoveAds", "wait 1");
        Assert.True(The<MainManager>().isAdsDisabled());
        // With ads off, the RemoveAds button is no longer drawn on the menu.
        Assert.DoesNotContain("[RemoveAds]", Engine.ScreenText());
        OpenLevelSelect();
        Run("click NextLevel", "wait 1", "click BuyLevel", "wait 1");
        Assert.True(The<MainManager>().isLevelUnlocked(1));
        Assert.Contains("You unlocked a new level", Engine.ScreenText());

        // Restart reloads saved state, so all three grants must have been stored, not just applied
        // in memory.
        Restart();
        Assert.Equal(5000, The<MainManager>().getCurrency());
        Assert.True(The<MainManager>().isAdsDisabled());
        Assert.True(The<MainManager>().isLevelUnlocked(1));
    }

    [Fact]
    public void PaidNoAdsFromTheGameOverAdCountdownGivesTheScreenItsButtonsBack()
    {
        // One game between ads, so the game over after the restart is expected to carry the
        // NoAdsGameOver offer.
        The<AdManager>().gamesBetweenAds = 1;
        PlayLevelOneToGameOver();
        Run("wait 2", "click Restart");
        // Damages the player every half second until the run ends, giving up after twenty tries.
        for (int i = 0; i < 20 && The<UIManager>().state != UIManager.UIState.gameOver; i++)
        {
            Run("wait 0.5");
            The<Player>().removeHealth(1);
        }
        Assert.Contains("[NoAdsGameOver]", Engine.ScreenText());

        UnityPurchasing.answersPaid = true;
        // After buying ad removal from the game over, the offer must vanish, the Menu button must
        // return and no ad may have been shown.
        Run("click NoAdsGameOver", "wait 5");
        string screen = Engine.ScreenText();
        Assert.True(The<MainManager>().isAdsDisabled());
        Assert.DoesNotContain("[NoAdsGameOver]", screen);
        Assert.Contains("[Menu]", screen);
        Assert.DoesNotContain("Ad: showing", log.ToString());
    }

    [Fact]
    public void HighscoresAreReportedAtStartAndGameOverAndShownPerLevel()
    {
        PlayLevelOneToGameOver();
        // Level index 0 holds the highscore that is reported under leaderboard.level1.
        int highscore = The<MainManager>().getHighscore(0);
        Assert.True(highscore > 0);
        Assert.Equal(highscore, NPBinding.GameServices.GetReportedScore("leaderboard.level1"));

        // The same score is reported again after a restart, so start-up re-sends the saved
        // highscore.
        Restart();
        Assert.Equal(highscore, NPBinding.GameServices.GetReportedScore("leaderboard.level1"));
        OpenLevelSelect();
        Run("click LevelHighscore");
        Assert.Contains("Leaderboard leaderboard.level1: Local Player " + highscore, log.ToString());
    }

    [Fact]
    public void AchievementsAreReportedAfterGameOverAndGainsAndShown()
    {
        PlayLevelOneToGameOver();
        // Score progress is the highscore divided by ten, compared to three decimals; a highscore
        // of 250 would report 25.
        Assert.Equal(The<MainManager>().getHighscore(0) / 10.0, Reported("achievement.score"), 3);
        Assert.True(Reported("achievement.distance") > 0);

        The<MainManager>().addCurrency(100);
        Run("click Menu", "wait 2", "click Upgrades", "wait 1", "click UpgradeItem(Clone)", "click Buy");
        Assert.True(The<UnlockManager>().isUnlocked(0));
        // One of twelve upgrades bought reports 100 / 12 ≈ 8.333 percent.
        Assert.Equal(100.0 / 12, Reported("achievement.upgrades"), 3);
        Run("click BackFromUpgrades", "wait 1", "click GameServices");
        // The services view logs progress rounded down to a whole percent, so 8.333 appears as 8%.
        Assert.Contains("achievement.upgrades 8%", log.ToString());
        Assert.Contains("achievement.score " + System.Math.Floor(Reported("achievement.score")) + "%", log.ToString());
    }
}
