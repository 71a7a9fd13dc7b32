// Level select, an endless run and its game over, and MainManager's score check.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays endless runs started by button or by StartRun, often spawning objects from the
/// SpawnManager pools onto the player. The tests then check level select, piece recycling, scoring,
/// pickups and the saved highscore. Pools are driven directly: spawnSpecificGO places an enemy or
/// collectable of a given kind at a point, and SpawnedAt finds the object placed there. Highscore
/// and coin checks use Restart to show that the game over's values were saved. The last test calls
/// GameOverData directly with scores that disagree.
/// </summary>
public class RunTests : GameTest
{
    Player player => The<Player>();

    /// <summary>Leaps and meets a flying enemy on the way, as a tap into an enemy does.</summary>
    void LeapIntoEnemy()
    {
        // The enemy appears 0.1 to the right of the player just after the tap, so the leap meets
        // it. Three calls in a row give a three-kill combo.
        Engine.Tap(true);
        The<SpawnManager>().spawnPool.flyingEnemyPool.spawnSpecificGO(player.transform.position + new Vector3(0.1f, 0), Quaternion.identity, Vector2.one, 0, 0);
        Engine.Wait(0.3f);
    }

    [Fact]
    public void LevelSelectShowsTheLevelsAndPlaysTheUnlockedOne()
    {
        Run("click Play", "wait 1", "click Endless", "wait 1", "click Levels", "wait 2");
        string first = Engine.ScreenText();
        Assert.Contains("Tower Top", first);
        Assert.Contains("Highscore", first);
        Assert.Contains("[PlayLevel]", first);

        // NextLevel moves to the second card, and its position is kept as the snap target.
        Run("click NextLevel", "wait 0.4");
        RectTransform levels = Engine.FindActive("LevelContainer").GetComponent<RectTransform>();
        Vector2 secondAt = levels.anchoredPosition;
        UiScrollSnap snap = Engine.FindActive("LevelScroll").GetComponent<UiScrollSnap>();
        // A drag of 150 to the left between the begin and end events must snap back to the second
        // card, checked to the nearest unit.
        snap.OnBeginDrag(null);
        levels.anchoredPosition += new Vector2(-150, 0);
        snap.OnEndDrag(null);
        Run("wait 2");
        Assert.Equal(secondAt.x, levels.anchoredPosition.x, 0);
        string second = Engine.ScreenText();
        Assert.Contains("Ice Halls", second);
        // Locked levels show the notes they need: 0/2 here, then 0/5 and 0/8 for the next two,
        // with the fourth page dot white.
        Assert.Contains("0/2", second);
        Assert.Contains("[BuyLevel]", second);
        Run("click NextLevel", "wait 1");
        Assert.Contains("0/5", Engine.ScreenText());
        Run("click NextLevel", "wait 1");
        Assert.Contains("0/8", Engine.ScreenText());
        Assert.Equal(Color.white, Engine.FindActive("Dot4").GetComponent<UnityEngine.UI.Image>().color);

        // Buying the fourth level (unlocklevel3) is not paid, so the purchase fails, is logged and
        // leaves the level locked.
        Run("click BuyLevel", "wait 1");
        Assert.Contains("Store: purchase of unlocklevel3 not paid", log.ToString());
        Assert.Contains("Purchase failed", Engine.ScreenText());
        Assert.False(The<MainManager>().isLevelUnlocked(3));

        // Dismisses the info box and steps back three cards to the first level before playing it.
        Run("wait 1", "click InfoOk", "click PreviousLevel", "wait 1", "click PreviousLevel", "wait 1", "click PreviousLevel", "wait 1", "click PlayLevel", "wait 3");
        Assert.Equal(UIManager.UIState.inGame, The<UIManager>().state);
        Assert.Equal(0, The<SpawnManager>().currentLevel.id);
    }

    [Fact]
    public void ACampGateStartsItsLevel()
    {
        Run("click Gate1", "wait 2");
        Assert.Equal(0, The<SpawnManager>().currentLevel.id);
        Assert.Equal(Player.playerState.Alive, player.state);
    }

    [Fact]
    public void AnEndlessRunStacksPiecesAsThePlayerFallsAndScoresTheDistance()
    {
        // Seed 5 fixes the pieces this run stacks.
        Random.InitState(5);
        StartRun(0);
        Engine.Tap(true);
        Engine.Wait(0.4f);
        Assert.True(player.transform.position.x > 0.4f);
        // Runs up to 40 half-second steps until the player is below -6. Each step closes any story
        // with NextStory and otherwise taps, alternating the tap's argument.
        for (int i = 0; i < 40 && player.transform.position.y > -6; i++)
        {
            if (!Engine.Click("NextStory")) Engine.Tap(i % 2 == 0);
            Engine.Wait(0.5f);
        }

        float y = player.transform.position.y;
        List<Section> active = The<SpawnManager>().spawnPool.instantiatedGos.Where(s => s.gameObject.activeSelf).ToList();
        // Recycling checks: some piece must be more than 3 below the player, every active piece
        // must be within 5 of the player, and the first piece made must already be inactive.
        Assert.Contains(active, s => s.transform.position.y < y - 3);
        Assert.All(active, s => Assert.True(s.transform.position.y > y - 5 && s.transform.position.y < y + 5));
        Assert.False(The<SpawnManager>().spawnPool.instantiatedGos.First().gameObject.activeSelf);
        // The score must be at least ten per unit fallen, less 2. For example, at y -8 it must be
        // 78 or more.
        Assert.True(The<SpawnManager>().score >= -y * 10 - 2);
        Assert.Equal(((int)The<SpawnManager>().score).ToString(), The<UIManager>().scrInGame.scoreText.text);

        Pool pool = The<SpawnManager>().spawnPool;
        // Asking for a second StartPiece while the first is in use must give a new active
        // instance, leaving two in the pool.
        pool.spawnSpecificGo("StartPiece", new Vector2(0, 50));
        Assert.True(pool.spawnSpecificGo("StartPiece", new Vector2(0, 60)).gameObject.activeSelf);
        Assert.Equal(2, pool.instantiatedGos.Count(s => s.name == "StartPiece(Clone)"));
        // Of 300 random sections, none may have both a negative balance and a negative x scale.
        // Each section is deactivated so the pool can reuse it.
        for (int i = 0; i < 300; i++)
        {
            Section s = pool.spawnRandomGo(new Vector2(0, 100), 200, 100);
            Assert.False(s.balance < 0 && s.transform.localScale.x < 0, "a section leaning left is mirrored");
            s.gameObject.SetActive(false);
        }
    }

    [Fact]
    public void CoinsKillsCombosHeartsAndPowerupsOfARun()
    {
        StartRun(0);
        player.isImmune = true;
        spawnPoolForObjects collectables = The<SpawnManager>().spawnPool.currencyPool;
        // A collectable of kind 0 counts as one coin.
        collectables.spawnSpecificGO(player.transform.position, Quaternion.identity, Vector2.one, 0, 0);
        Engine.Wait(0.3f);
        Assert.Equal(1, player.getCurrency());

        float before = The<SpawnManager>().score;
        LeapIntoEnemy();
        LeapIntoEnemy();
        LeapIntoEnemy();
        Engine.Wait(0.5f);
        Assert.Contains("3 COMBO", Engine.ScreenText());
        // Waits up to 4 seconds for the combo's log line, clicking NextStory in case a story has
        // come up.
        for (int i = 0; i < 40 && !log.ToString().Contains("GOT COMBO OF: 3"); i++)
        {
            Engine.Click("NextStory");
            Engine.Wait(0.1f);
        }
        Assert.Contains("+9!", Engine.ScreenText());
        // The three kills and the combo bonus must raise the score by more than 30 + 9 = 39.
        Assert.True(The<SpawnManager>().score - before > 30 + 9);

        // A collectable of kind 4 starts a DoubleCoins powerup, which shows 13 seconds left after
        // one second.
        collectables.spawnSpecificGO(player.transform.position, Quaternion.identity, Vector2.one, 0, 4);
        Engine.Wait(1);
        Assert.Contains("(DoubleCoins powerup)", Engine.ScreenText());
        Assert.Contains("13s", Engine.ScreenText());
        Engine.Wait(1);
        CloseStory();
        // disableCombo is expected to leave the combo grant text fully opaque.
        The<UIManager>().scrInGame.disableCombo(9);
        Assert.Equal(1f, The<UIManager>().scrInGame.comboGrant.GetComponent<UnityEngine.UI.Text>().color.a);

        Vector3 far = player.transform.position + new Vector3(0, 3);
        collectables.spawnSpecificGO(far, Quaternion.identity, Vector2.one, 0, 0);
        CollectableCurrency coin = SpawnedAt<CollectableCurrency>(collectables, far);
        // After a second, a floating coin must still be within 1.5 × floatStrength of where it was
        // placed.
        coin.floating = true;
        Engine.Wait(1);
        Assert.True((coin.transform.position - far).magnitude < coin.floatStrength * 1.5f);

        // Killing an enemy shows a death puff, which must be hidden within 0.4 seconds and end on
        // the sprite named "puff 3".
        player.killingEnemy(The<SpawnManager>().spawnPool.flyingEnemyPool.instantiatedGos[0].GetComponent<Enemy>(), true);
        GameObject puff = Engine.FindActive("EnemyDeath(Clone)");
        Engine.Wait(0.4f);
        Assert.False(puff.activeSelf);
        Assert.Equal("puff 3", puff.GetComponent<SpriteRenderer>().sprite.name);

        // With immunity off, an enemy spawned on the player must leave zero hearts and bring the
        // game over.
        player.isImmune = false;
        The<SpawnManager>().spawnPool.flyingEnemyPool.spawnSpecificGO(player.transform.position, Quaternion.identity, Vector2.one, 0, 0);
        Engine.Wait(0.2f);
        Assert.Equal(0, player.getHealth());
        Assert.Equal(UIManager.UIState.gameOver, The<UIManager>().state);
    }

    [Fact]
    public void AGameOverKeepsTheHighscoreAndCoinsAcrossRestarts()
    {
        StartRun(0);
        Engine.Wait(2);
        player.removeHealth(1);
        int score = (int)The<SpawnManager>().score;
        Engine.Wait(3);
        Assert.Contains("Game over", Engine.ScreenText());
        Assert.Contains(score.ToString(), Engine.ScreenText());
        Assert.DoesNotContain("Highscore not authenticated", log.ToString());
        // The first game over's score becomes level 0's highscore, with no authentication message
        // logged.
        Assert.Equal(score, The<MainManager>().getHighscore(0));
        Assert.Equal(5, The<MainManager>().getCurrency());

        Run("click Restart", "wait 2");
        Assert.Equal(Player.playerState.Alive, player.state);
        Assert.Equal(0, The<SpawnManager>().currentLevel.id);
        player.removeHealth(1);
        // The highscore after the second run is the larger of the two runs' scores.
        score = System.Math.Max(score, (int)The<SpawnManager>().score);
        Run("wait 2", "click Menu", "wait 1");
        Assert.Equal(UIManager.UIState.mainMenu, The<UIManager>().state);

        Restart();
        Assert.Equal(score, The<MainManager>().getHighscore(0));
        // After a restart, totalScore must be at least the saved highscore.
        Assert.True(The<MainManager>().totalScore >= score);
        Run("click Play", "wait 1", "click Endless", "wait 1", "click Levels", "wait 2");
        Assert.Contains(score.ToString(), Engine.ScreenText());
    }

    [Fact]
    public void AGameOverScoreThatDoesNotMatchTheRunIsNotSaved()
    {
        // The first two scores disagree (5000 and 100), so the game over is rejected and neither
        // the highscore nor the total score changes.
        The<MainManager>().GameOverData(5000, 100, 3, new List<Enemy>(), 0, 0, 0);
        Assert.Contains("Highscore not authenticated", log.ToString());
        Assert.Equal(0, The<MainManager>().getHighscore(0));
        Assert.Equal(0, The<MainManager>().totalScore);
    }
}
