// Upgrades: the upgrades screen, buying and equipping with coins, and what the worn
// upgrades and owned powerup unlocks change in the next run.
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests : GameTest
{
    /// <summary>
    /// Commands from the main menu to a running first level through the Endless and Levels screens,
    /// reused after restarts.
    /// </summary>
    static readonly string[] PlayFirstLevel = { "click Play", "wait 1", "click Endless", "wait 1", "click Levels", "wait 1", "click PlayLevel", "wait 2" };

    /// <summary>
    /// Splits the screen text into trimmed lines so assertions can match whole lines such as
    /// "(heart)" and count them.
    /// </summary>
    static string[] Screen() => Engine.ScreenText().Split('\n').Select(l => l.Trim()).ToArray();

    static UnlockManager Unlocks => The<UnlockManager>();

    static int Coins => The<MainManager>().getCurrency();

    [Fact]
    public void TheScreenListsEveryUnlockAndOpensWithItsTutorialAfterTheFirstGameOver()
    {
        The<MainManager>().addCurrency(400);
        Run("click Upgrades", "wait 1");
        string[] screen = Screen();
        // Before any purchase, twelve items show "(locked)".
        Assert.Equal(12, screen.Count(l => l == "(locked)"));
        Assert.Contains("(Lightning icon)", screen);
        Assert.Contains("One more heart in every run.", screen);
        Assert.Contains("[Buy]", screen);
        Assert.DoesNotContain("[Equip]", screen);

        // Selects the second item; with 400 coins it still offers no Buy button.
        Run("click UpgradeItem(Clone)#2", "wait 1");
        screen = Screen();
        Assert.Contains("Second Extra Heart", screen);
        Assert.Contains("300", screen);
        Assert.DoesNotContain("[Buy]", screen);

        Run("click BackFromUpgrades", "wait 1");
        Run(PlayFirstLevel);
        The<Player>().removeHealth(1);
        Run("wait 3");
        // After the first game over, the screen points to the upgrades, and GameOverUpgrades opens
        // them with their tutorial line.
        Assert.Contains("Spend your coins on upgrades!", Screen());
        Run("click GameOverUpgrades", "wait 1");
        Assert.Equal(UIManager.UIState.unlocks, The<UIManager>().state);
        Assert.Contains("Pick an upgrade and buy it with your coins.", Screen());
    }

    [Fact]
    public void BuyingTakesTheCostWearsTheUpgradeAndEverythingIsSaved()
    {
        The<MainManager>().addCurrency(300);
        // Item #4 costs 200: 300 coins minus the cost leaves the 100 asserted below.
        Run("click Upgrades", "wait 1", "click UpgradeItem(Clone)#4", "click Buy", "wait 0.8");
        // The coin overlay counts toward the new total over time, so 0.8 seconds in it shows a
        // value strictly between 100 and 300.
        int shown = int.Parse(The<UIManager>().coinOverlay.coinText.txt.text.text);
        Assert.InRange(shown, 101, 299);
        Assert.Equal(100, Coins);
        Assert.True(Unlocks.isUnlocked(3) && Unlocks.isUsed(3));
        string[] screen = Screen();
        Assert.Contains("New Upgrade", screen);
        Assert.Contains("You unlocked a new upgrade: Jump Boost", screen);
        Assert.Contains("(owned)", screen);
        Assert.Contains("Unequip", screen);
        Assert.DoesNotContain("[Buy]", screen);
        // Three more seconds let the count reach 100.
        Run("wait 3");
        Assert.Contains("100", Screen());

        // With the upgrade worn, the button toggles it off and its label returns to Equip.
        Run("click RewardClose", "click Equip", "wait 1");
        Assert.False(Unlocks.isUsed(3));
        Assert.Contains("Equip", Screen());

        // Ownership and the unequipped state must both come back from storage.
        Restart();
        Assert.Equal(100, Coins);
        Assert.True(Unlocks.isUnlocked(3));
        Assert.False(Unlocks.isUsed(3));

        Run("click Upgrades", "wait 1", "click UpgradeItem(Clone)#6", "wait 1");
        Assert.Contains("Bombs", Screen());
        Assert.DoesNotContain("[Buy]", Screen());
        // Calls buy directly, past the missing button, to show the purchase is refused: coins and
        // ownership stay unchanged.
        The<UIManager>().scrUnlocks.buySelected();
        Assert.Equal(100, Coins);
        Assert.False(Unlocks.isUnlocked(5));

        The<MainManager>().addCurrency(1000);
        The<MainManager>().CompletedLevelProgress(0);
        Run("click UpgradeItem(Clone)#1", "click Buy", "click RewardClose", "click BackFromUpgrades", "wait 1");
        Run(PlayFirstLevel);
        // Item #1 adds a heart, so the run starts with two.
        Assert.Equal(2, Screen().Count(l => l == "(heart)"));
        EndRun();
        // Taking the item off drops the next run back to one heart, and every in-game heart slot
        // must still exist.
        Run("click GameOverUpgrades", "wait 1", "click UpgradeItem(Clone)#1", "click Equip");
        NextRunLeap();
        Assert.Equal(1, Screen().Count(l => l == "(heart)"));
        Assert.All(The<UIManager>().scrInGame.hearts, h => Assert.True(h != null));
    }

    /// <summary>Leaves the upgrades screen for the game over, restarts the level and leaps off the wall; returns the leap's speed.</summary>
    static float NextRunLeap()
    {
        // The fixed seed makes the restarted level repeat, so leap speeds from separate runs can
        // be compared.
        Random.InitState(3);
        Run("click BackFromUpgrades", "wait 1", "click Restart", "wait 1", "tap", "wait 0.05");
        // Returns the magnitude of the horizontal speed, so leaps to either side compare alike.
        return Mathf.Abs(The<Player>().getVelocity().x);
    }

    /// <summary>The attacking player kills an enemy of the level's flying pool n times in a row.</summary>
    static void Kill(int n)
    {
        // Takes the first already created flying enemy and passes that same instance for every
        // kill.
        Enemy enemy = The<SpawnManager>().spawnPool.flyingEnemyPool.instantiatedGos[0].GetComponent<Enemy>();
        for (int i = 0; i < n; i++) The<Player>().killingEnemy(enemy, true);
    }

    /// <summary>Whether a hundred random spawns of the level's collectables pool bring that powerup.</summary>
    static bool Spawns(Powerup.powerUpType type)
    {
        spawnPoolForObjects pool = The<SpawnManager>().spawnPool.currencyPool;
        for (int i = 0; i < 100; i++) pool.spawnRandomGo(new Vector2(0, 100), Vector2.one, 100);
        // Matches by clone name built from the enum value; electrifying gives
        // "electrifyingPowerup(Clone)".
        bool found = pool.instantiatedGos.Any(o => o.gameObject.activeSelf && o.name == type + "Powerup(Clone)");
        // Despawns everything afterwards so the check leaves no collectables in the level.
        pool.despawnAll();
        return found;
    }

    [Fact]
    public void WornUpgradesAndOwnedPowerupsShowInTheNextRun()
    {
        The<MainManager>().CompletedLevelProgress(0);
        The<MainManager>().addCurrency(5000);
        Run(PlayFirstLevel);
        Assert.False(Spawns(Powerup.powerUpType.electrifying));
        The<Player>().removeHealth(1);
        Run("wait 3", "click GameOverUpgrades", "wait 1");
        // Buys items 1, 5, 6, 7, 8 and 12 one after another, closing each reward panel before the
        // next click.
        foreach (int i in new[] { 1, 5, 6, 7, 8, 12 }) Run("click UpgradeItem(Clone)#" + i, "click Buy", "click RewardClose");
        float plain = NextRunLeap();
        Assert.Equal(2, Screen().Count(l => l == "(heart)"));

        The<Player>().removeHealth(1);
        The<Player>().removeHealth(1);
        // Two damage points end the two-heart run; item 4 is then bought for the next run.
        Run("wait 3", "click GameOverUpgrades", "wait 1", "click UpgradeItem(Clone)#4", "click Buy", "click RewardClose");
        // The next leap must be more than 10% faster than the one measured before item 4, and a
        // bomb must be active.
        Assert.True(NextRunLeap() > plain * 1.1f);
        Assert.NotNull(Engine.FindActive("Bomb(Clone)"));

        The<Player>().removeHealth(1);
        Assert.Contains("(empty heart)", Screen());
        Kill(2);
        // After two kills, time runs at 0.15 of normal speed.
        Assert.Equal(0.15f, Time.timeScale);
        Run("wait 0.5");
        Assert.Contains("3 COMBO", Screen());
        The<SpawnManager>().spawnPool.currencyPool.spawnSpecificGO(The<Player>().transform.position, Quaternion.identity, Vector2.one, 0, 2);
        Run("wait 0.1");
        Kill(10);
        // Keeps clicking and waiting in small steps until health is back to 2, stopping after a
        // hundred rounds.
        for (int i = 0; i < 100 && The<Player>().getHealth() < 2; i++) Run("click NextStory", "wait 0.1");
        Assert.Equal(2, The<Player>().getHealth());
        Assert.Equal(2, Screen().Count(l => l == "(heart)"));
        // The electrifying powerup, which could not spawn at the start of this test, now appears
        // among random spawns.
        Assert.True(Spawns(Powerup.powerUpType.electrifying));
        Assert.DoesNotContain("ERROR", log.ToString());
    }

    [Fact]
    public void TheNextRunAfterALongFallPlacesItsPiecesFromTheTopAgain()
    {
        The<MainManager>().CompletedLevelProgress(0);
        Random.InitState(3);
        Run(PlayFirstLevel);
        // Taps to alternating sides until the player is below -7, at most thirty rounds.
        for (int i = 0; i < 30 && The<Player>().transform.position.y > -7; i++) Run("click NextStory", "tap", "wait 0.5", "tap left", "wait 0.5");
        Assert.True(The<Player>().transform.position.y < -6);
        EndRun();
        Run("click Restart");
        // After the restart, every active spawned piece sits above -6, so placement started from
        // the top again rather than from where the fall ended.
        Assert.All(The<SpawnManager>().spawnPool.instantiatedGos.Where(s => s.gameObject.activeSelf), s => Assert.True(s.transform.position.y > -6));
    }
}
