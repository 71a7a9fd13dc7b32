// A level's first run with its tutorial, the pieces' mechanics, and the bomb and
// lightning effects on enemies.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays levels through GamePlayManager and checks the first-run tutorial, the moving parts of the
/// pieces and the bomb and lightning unlocks by stepping frames and reading component state. Until
/// steps single frames until a condition holds or its frame budget runs out, and most checks wait
/// on it instead of on fixed delays. Active finds the active instance of a component type.
/// PlayStoryLevel starts a story level by its index with an immune player, so enemies cannot end
/// the level. One test starts five story levels in turn within the same scene.
/// </summary>
public class MechanicsTests : GameTest
{
    /// <summary>
    /// The player is read through The on each use, so it follows the new scene that Restart builds.
    /// </summary>
    Player player => The<Player>();

    /// <summary>
    /// FindObjectsOfTypeAll also returns inactive objects, so only one that is active in the
    /// hierarchy is taken. The method returns null if none is.
    /// </summary>
    static T Active<T>() where T : Component =>
        Resources.FindObjectsOfTypeAll(typeof(T)).Cast<T>().FirstOrDefault(x => x.gameObject.activeInHierarchy);

    /// <summary>Plays a story level as its overworld section's play button does, with a player enemies leave alone.</summary>
    void PlayStoryLevel(int index)
    {
        // Takes the level from SpawnManager's storyLevels list by position.
        The<GamePlayManager>().startLevel(The<SpawnManager>().storyLevels[index]);
        Engine.Wait(2);
        player.isImmune = true;
    }

    /// <summary>Runs frames until the condition holds or the seconds are up.</summary>
    static bool Until(System.Func<bool> condition, float seconds)
    {
        // The budget is seconds × 60 frames, so 5 seconds allows 300. The condition is checked
        // once more after the loop, so the result reflects the last frame.
        for (int i = 0; i < seconds * 60 && !condition(); i++) Engine.Frame();
        return condition();
    }

    [Fact]
    public void ALevelsFirstRunPlaysItsTutorialAndTheNextDoesNot()
    {
        The<GamePlayManager>().startLevel(0);
        // Without CompletedLevelProgress the first run plays its tutorial, which is expected to
        // pause the game.
        Assert.True(Until(() => The<PauseManager>().isPaused, 5));
        Run("wait 2.5");
        Assert.Contains("Level 1: Tower Top.", Engine.ScreenText());
        CloseStory();

        Assert.True(Until(() => Engine.FindActive("Hint") != null, 5));
        Run("wait 0.5");
        Assert.Contains("Tap to leap to the other wall and attack!", Engine.ScreenText());
        // The hint's button must close the hint and start the attack it asks for.
        Run("click HintButton");
        Assert.Null(Engine.FindActive("Hint"));
        Assert.True(player.isAttacking);

        // The played-before flag is set during the run and survives Restart. The second start then
        // has no tutorial piece and no pause.
        Assert.True(Until(() => The<MainManager>().hasPlayedBefore(0), 5));
        EndRun();
        Restart();
        Assert.True(The<MainManager>().hasPlayedBefore(0));
        The<GamePlayManager>().startLevel(0);
        Run("wait 3");
        Assert.Null(Engine.FindActive("TutorialStoryPiece(Clone)"));
        Assert.False(The<PauseManager>().isPaused);
    }

    [Fact]
    public void ALeverOpensItsDoorsAndPlatformAndADoorOpensWhenSteppedOn()
    {
        PlayStoryLevel(0);
        Door gate = Active<Door>();
        Door sliding = Engine.FindActive("SlidingGate").GetComponent<Door>();
        MovablePlatform platform = Active<MovablePlatform>();
        bool shaken = false;
        // The gate's collider turns off once the lever is used, and the camera must move off its
        // rest position within half a second.
        Assert.True(Until(() => !gate.col.enabled, 3));
        // The |= keeps shaken true once any shaking frame is seen, so Until's final re-check
        // passes even if the camera has settled back.
        Assert.True(Until(() => shaken |= Camera.main.transform.localPosition != new Vector3(0, 0, -10), 0.5f));
        Run("wait 0.25");
        // These values are checked to one decimal place a quarter second in, while the parts are
        // still moving. The sliding door then goes on past 1.1.
        Assert.Equal(0.7f, gate.door.localRotation.z, 1);
        Assert.Equal(0.6f, sliding.door.localPosition.x, 1);
        Assert.Equal(0.4f, platform.door.localPosition.y, 1);
        Assert.True(Until(() => sliding.door.localPosition.x > 1.1f, 3));

        The<GamePlayManager>().resetLevel();
        Run("wait 0.5");
        // With the lever's collider off, the lever cannot be used. The gate must then open because
        // the player steps on it, and the platform stays at 0.
        Active<Lever>().GetComponent<Collider2D>().enabled = false;
        Assert.True(Until(() => !gate.col.enabled, 3));
        Assert.True(player.transform.position.y < gate.transform.position.y + 0.3f);
        Assert.Equal(0, platform.door.localPosition.y, 2);
    }

    [Fact]
    public void RampsWallsTentaclesBulletsRisersAndBossesDoWhatTheirPiecesSay()
    {
        PlayStoryLevel(1);
        Tentacle tentacle = Active<Tentacle>();
        Assert.False(tentacle.anim.GetBool("Appeared"));
        // The tentacle's Appeared flag is expected only after the player passes 2 units per second
        // sideways.
        Assert.True(Until(() => player.getVelocity().x > 2, 3));
        Assert.True(Until(() => tentacle.anim.GetBool("Appeared"), 3));

        PlayStoryLevel(2);
        EnemyBullet bullet = Active<EnemyBullet>();
        EnemyMoveUp riser = Active<EnemyMoveUp>();
        float riserStart = riser.transform.position.y;
        // The bullet's hit effect must show, and then a tap must set the riser moving up by more
        // than 0.2.
        Assert.True(Until(() => bullet.hitEffects.gameObject.activeSelf, 5));
        Engine.Tap(true);
        Assert.True(Until(() => riser.transform.position.y > riserStart + 0.2f, 3));

        PlayStoryLevel(3);
        Boss boss = Active<Boss>();
        Run("wait 1");
        Assert.True(boss.bossMonster.activeSelf);
        // After one second the boss is expected at the player's height, checked to one decimal
        // place.
        Assert.Equal(player.transform.position.y, boss.transform.position.y, 1);

        PlayStoryLevel(4);
        Section ice = Engine.FindActive("IcePiece(Clone)").GetComponent<Section>(), goo = Engine.FindActive("GooPiece(Clone)").GetComponent<Section>();
        // Velocity is sampled once the player is below each wall piece. For example, with a
        // fallSpeed of 2, the fall on ice must be faster than 2.4 and the fall on goo slower than
        // 2.
        Assert.True(Until(() => player.transform.position.y < ice.transform.position.y - 0.8f, 3));
        float onIce = player.getVelocity().y;
        // The collision detector is queried with a zero vector to read the tag of the wall on the
        // left while the player is beside the ice.
        Assert.Equal("IceWall", player.collisionDetector.updateController(Vector3.zero).leftTag);
        Assert.True(Until(() => player.transform.position.y < goo.transform.position.y - 1.1f, 3));
        float onGoo = player.getVelocity().y;
        Assert.True(onIce < -1.2f * player.fallSpeed);
        Assert.True(onGoo > -player.fallSpeed);
    }

    [Fact]
    public void BombsAndLightningKillTheEnemiesAroundThePlayer()
    {
        The<MainManager>().addCurrency(500);
        // 500 coins pay for unlock 5. After that, a tap is expected to drop a Bomb(Clone) that
        // kills the enemy placed 0.4 below the player.
        The<UnlockManager>().buyUnlock(5);
        The<MainManager>().CompletedLevelProgress(0);
        The<GamePlayManager>().startLevel(0);
        Engine.Wait(2.5f);
        player.isImmune = true;
        spawnPoolForObjects flyers = The<SpawnManager>().spawnPool.flyingEnemyPool;
        Vector3 below = player.transform.position - new Vector3(0, 0.4f);
        flyers.spawnSpecificGO(below, Quaternion.identity, Vector2.one, 0, 0);
        Enemy near = SpawnedAt<Enemy>(flyers, below);
        Engine.Tap(true);
        Assert.NotNull(Engine.FindActive("Bomb(Clone)"));
        Assert.True(Until(() => !near.gameObject.activeSelf, 3));

        // The collectable of kind 6 spawned on the player is expected to electrify nearby enemies,
        // which shows as the background flash and the log line.
        The<SpawnManager>().spawnPool.currencyPool.spawnSpecificGO(player.transform.position, Quaternion.identity, Vector2.one, 0, 6);
        Run("wait 0.2");
        // The 0.8 offset points toward x = 0, so a player at x -1 gets the enemy at -0.2.
        Vector3 aside = player.transform.position + new Vector3(player.transform.position.x < 0 ? 0.8f : -0.8f, 0);
        flyers.spawnSpecificGO(aside, Quaternion.identity, Vector2.one, 0, 0);
        Enemy electrified = SpawnedAt<Enemy>(flyers, aside);
        Assert.True(Until(() => !electrified.gameObject.activeSelf, 1));
        Assert.True(player.flashBG.GetComponent<SpriteRenderer>().enabled);
        Assert.Contains("Trying to electrify enemy", log.ToString());
    }
}
