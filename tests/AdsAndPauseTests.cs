/*
 * Plays the game through scripted clicks, waits and taps, then checks the screen text, the
 * captured log and live objects for the game-over ads and review requests, the rewarded ad that
 * doubles coins, the no-ads purchase both paid and unpaid, and pause with its resume countdown and
 * exit question. Most runs begin with StartReturningPlayersRun. UnityPurchasing.answersPaid picks
 * the store's answer before a purchase click.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

public class AdsAndPauseTests : GameTest
{
    /// <summary>
    /// Goes from the main menu to a running first level; each wait runs the engine for that many
    /// seconds.
    /// </summary>
    static readonly string[] playFirstLevel = { "click Play", "wait 1", "click Endless", "wait 1", "click Levels", "wait 2", "click PlayLevel", "wait 3" };

    // Starts an endless run of the first level as a player who has played it before.
    void StartReturningPlayersRun(int seed = 3)
    {
        // Seeded first, so the run's random choices repeat in every test.
        UnityEngine.Random.InitState(seed);
        The<MainManager>().totalDistance = 100;
        The<MainManager>().CompletedLevelProgress(0);
        Run(playFirstLevel);
    }

    // Ends the run with that many coins picked up; the game-over screen shows.
    void GameOver(int coins)
    {
        The<Player>().addCurrency(coins);
        The<Player>().removeHealth(1);
        // The 0.1-second wait lets the game react to the lethal hit before any check.
        Engine.Wait(0.1f);
    }

    static string Screen => Engine.ScreenText();
    static string TextOf(string name) => Engine.FindActive(name).GetComponent<Text>().text;
    /// <summary>
    /// Counts the occurrences of part in the log: "Review: a Review: b" splits into three pieces,
    /// giving 2.
    /// </summary>
    int Count(string part) => log.ToString().Split(part).Length - 1;
    /// <summary>
    /// FindObjectsOfTypeAll builds the array with T as its element type, so the cast holds; it
    /// returns inactive objects too, hence the filter.
    /// </summary>
    static T[] Active<T>() where T : Component => ((T[])Resources.FindObjectsOfTypeAll(typeof(T))).Where(c => c.gameObject.activeInHierarchy).ToArray();

    [Fact]
    public void EveryThirdGameOverAfterTheFirstShowsTheAdAfterItsCountdownTheOthersAskForAReview()
    {
        Run(playFirstLevel);
        The<Player>().removeHealth(1);
        Engine.Wait(0.1f);
        Assert.Contains("[Restart]", Screen);
        Assert.Equal(0, Count("Review:"));
        Run("click Menu", "wait 1");
        StartReturningPlayersRun();
        // Games 2 and 3 each log one review request, so the count reads 1, then 2.
        for (int game = 2; game <= 3; game++)
        {
            GameOver(1);
            Assert.Contains("[Restart]", Screen);
            Assert.Equal(game - 1, Count("Review:"));
            Run("click Restart", "wait 1");
        }
        // Game 4 gets the countdown in place of Restart: it reads 3, then 2 after 1.5 s, 1 after
        // another second, and the video comes half a second later, with no new review.
        GameOver(1);
        Assert.Contains("Ad in 3", Screen);
        Assert.DoesNotContain("[Restart]", Screen);
        Run("wait 1.5");
        Assert.Contains("Ad in 2", Screen);
        Run("wait 1");
        Assert.Contains("Ad in 1", Screen);
        Assert.Equal(0, Count("Ad: showing"));
        Run("wait 0.5");
        Assert.Equal(1, Count("Ad: showing video"));
        Assert.Contains("[Restart]", Screen);
        Assert.Equal(2, Count("Review:"));
    }

    [Fact]
    public void WatchingTheRewardedAdDoublesTheRunsCoins()
    {
        StartReturningPlayersRun();
        GameOver(4);
        // Currency before the bonus; afterwards it must grow by exactly the run's 4 coins and keep
        // them after Restart.
        int saved = The<MainManager>().getCurrency();
        Run("click DoubleCoins", "wait 1");
        Assert.Equal("+4", TextOf("WatchAdBonus"));
        Run("click WatchAdButton", "wait 3");
        Assert.Equal(1, Count("Ad: showing rewardedVideo"));
        Assert.Equal("8", TextOf("FinalCoins"));
        Restart();
        Assert.Equal(saved + 4, The<MainManager>().getCurrency());
    }

    [Fact]
    public void AnUnpaidNoAdsPurchaseTellsThePlayerAndTheAdGoesOn()
    {
        StartReturningPlayersRun();
        // Makes this very game over start the countdown.
        The<AdManager>().gamesBetweenAds = 1;
        GameOver(1);
        // With answersPaid false, the store declines a frame later and the countdown runs on:
        // still 3 about a second in, 2 at about two seconds, and the ad by about four.
        Run("wait 0.5", "click NoAdsGameOver", "wait 0.5");
        Assert.Contains("Store: purchase of noads not paid", log.ToString());
        Assert.Contains("Purchase failed", Screen);
        Assert.Contains("Ad in 3", Screen);
        Assert.Equal(0, Count("Ad: showing"));
        Run("wait 1");
        Assert.Contains("Ad in 2", Screen);
        Assert.Equal(0, Count("Ad: showing"));
        Run("wait 2");
        Assert.Equal(1, Count("Ad: showing video"));
        Assert.Contains("[Restart]", Screen);
        Restart();
        Assert.False(The<MainManager>().isAdsDisabled());
    }

    [Fact]
    public void APaidNoAdsPurchaseEndsTheCountdownWithoutAdAndNoLaterGameShowsOne()
    {
        StartReturningPlayersRun();
        The<AdManager>().gamesBetweenAds = 1;
        GameOver(1);
        // Set before the click, because the store reads answersPaid when the purchase starts.
        UnityPurchasing.answersPaid = true;
        Run("click NoAdsGameOver", "wait 4");
        Assert.True(The<MainManager>().isAdsDisabled());
        Assert.Contains("[Restart]", Screen);
        // With gamesBetweenAds still 1, this game over would count down if ads were still on.
        Run("click Restart", "wait 1");
        GameOver(1);
        Run("wait 4");
        Assert.DoesNotContain("Ad in", Screen);
        Assert.Equal(0, Count("Ad: showing"));
    }

    [Fact]
    public void PauseStopsTheRunAndResumeGoesOnAfterTheCountdown()
    {
        StartReturningPlayersRun();
        Run("tap", "wait 0.5", "tap", "wait 0.5");
        Transform player = The<Player>().transform;
        // A flying enemy two units below the player gives Active<Enemy> something to check.
        The<SpawnManager>().spawnPool.flyingEnemyPool.spawnSpecificGO(player.position - Vector3.up * 2, Quaternion.identity, Vector2.one, 0, 0);
        Run("wait 0.1", "click Pause", "wait 0.1");
        Vector3 at = player.position;
        Run("wait 2");
        Assert.Equal(at, player.position);
        Assert.True(The<PauseManager>().isPaused);
        Assert.True(The<Player>().pausableParticles.All(p => p.isPaused));
        Assert.NotEmpty(Active<Enemy>());
        Assert.All(Active<Enemy>(), e => Assert.True(e.paused));
        Assert.All(Active<floatingGameobject>(), f => Assert.True(f.paused));
        Assert.Equal(((int)The<SpawnManager>().score).ToString(), TextOf("PauseScore"));
        Assert.Equal(The<Player>().getCurrency().ToString(), TextOf("PauseCoins"));
        // Resume counts 3, 2, 1 a second apart while the player stays frozen; by 3.5 s play is
        // back and a tap moves the player.
        Run("click Resume", "wait 0.5");
        Assert.Equal("3", TextOf("CountdownNumber"));
        Run("wait 1");
        Assert.Equal("2", TextOf("CountdownNumber"));
        Run("wait 1");
        Assert.Equal("1", TextOf("CountdownNumber"));
        Assert.Equal(at, player.position);
        Run("wait 1");
        Assert.False(The<PauseManager>().isPaused);
        Assert.Equal(UIManager.UIState.inGame, The<UIManager>().state);
        Run("tap", "wait 0.5");
        Assert.NotEqual(at, player.position);
    }

    [Fact]
    public void MenuFromPauseAsksFirstNoKeepsTheRunPausedYesGoesToTheMainMenu()
    {
        StartReturningPlayersRun();
        Run("tap", "wait 0.5", "click Pause", "click MenuFromPause", "wait 1");
        Assert.Contains("Are you sure you want to exit to main menu?", Screen);
        Vector3 at = The<Player>().transform.position;
        // No keeps the run paused in place; Yes then goes to the main menu and clears the pause.
        Run("click No", "wait 1");
        Assert.DoesNotContain("Are you sure", Screen);
        Assert.Equal(UIManager.UIState.pause, The<UIManager>().state);
        Assert.True(The<PauseManager>().isPaused);
        Assert.Equal(at, The<Player>().transform.position);
        Run("click MenuFromPause", "wait 1", "click Yes", "wait 1");
        Assert.Equal(UIManager.UIState.mainMenu, The<UIManager>().state);
        Assert.Contains("[Play]", Screen);
        Assert.DoesNotContain("Are you sure", Screen);
        Assert.False(The<PauseManager>().isPaused);
    }
}
