// The story overworld, its level sections and story levels, and the camp.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Enters the story overworld from the main menu and checks where the overworld player and camera
/// stand, which controls each section shows, and how a story level runs. Sections are indexed from
/// the camp at 0, and positions are compared against the x that getTotalDistanceToIndex gives for
/// each index. A level section shows its story before its controls, so CloseStory must come before
/// PlaySection. The camp test unlocks levels directly through MainManager and starts one by its
/// gate.
/// </summary>
public class OverworldTests : GameTest
{
    static OverworldManager Overworld => The<OverworldManager>();

    /// <summary>
    /// Seven seconds cover the move into the overworld before anything is read.
    /// </summary>
    void EnterOverworld() => Run("click Play", "wait 1", "click Story", "wait 7");

    [Fact]
    public void TheStoryButtonOpensTheOverworldAtTheStoryProgress()
    {
        Run("click Play", "wait 1");
        Assert.Contains("Chapter 1", Engine.ScreenText());
        Run("click Story", "wait 7");

        Assert.Equal(UIManager.UIState.overWorld, The<UIManager>().state);
        Assert.Contains("[NextSection]", Engine.ScreenText());
        // The saved story progress index is the section where the player and camera start.
        float section = Overworld.getTotalDistanceToIndex(The<MainManager>().getCurrentStoryProgress());
        Assert.Equal(section, Overworld.overworldPlayer.transform.position.x, 1);
        Assert.Equal(section, Camera.main.transform.position.x, 1);
    }

    [Fact]
    public void NextAndPreviousMoveBetweenSectionsAndALevelSectionTellsItsStoryFirst()
    {
        The<MainManager>().addCurrency(10);
        EnterOverworld();
        // The camp has no level: no Play, and nothing before it.
        string camp = Engine.ScreenText();
        Assert.DoesNotContain("[PlaySection]", camp);
        Assert.DoesNotContain("[PreviousSection]", camp);
        Assert.Equal(0, The<UIManager>().scrOverworldControl.currentLevel);

        // Moving to section 1 shows its chapter story first, with no Play button until the story
        // is closed.
        Run("click NextSection", "wait 3");
        Assert.Equal(1, The<UIManager>().scrOverworldControl.currentLevel);
        string story = Engine.ScreenText();
        Assert.Contains("Chapter one: the first descent.", story);
        Assert.DoesNotContain("[PlaySection]", story);
        Run("wait 4");
        // Four more seconds let the camera reach section 1's x, while the player has walked more
        // than half a unit past the camp.
        Assert.Equal(Overworld.getTotalDistanceToIndex(1), Camera.main.transform.position.x, 1);
        Assert.True(Overworld.overworldPlayer.transform.position.x > Overworld.getTotalDistanceToIndex(0) + 0.5f);

        CloseStory();
        string controls = Engine.ScreenText();
        Assert.Contains("[PlaySection]", controls);
        Assert.Contains("[OverworldStore]", controls);
        Assert.Contains("[NextSection]", controls);
        Run("click NextSection", "wait 1");
        // Section 2 shows no PlaySection button.
        Assert.Equal(2, The<UIManager>().scrOverworldControl.currentLevel);
        Assert.DoesNotContain("[PlaySection]", Engine.ScreenText());
    }

    [Fact]
    public void AStoryLevelPlaysItsOwnPiecesToItsWinAndContinuesWithTheNext()
    {
        EnterOverworld();
        Run("click NextSection", "wait 3");
        CloseStory();
        Run("click PlaySection", "wait 2.5");
        The<Player>().isImmune = true;
        SpawnManager spawn = The<SpawnManager>();
        Assert.Equal(SpawnManager.spawnerState.level, spawn.spawnState);
        Assert.Equal(UIManager.UIState.inGame, The<UIManager>().state);
        // Sorting the active pieces from top to bottom gives the level's layout, which must match
        // this list exactly, from start piece to win piece.
        string[] pieces = spawn.spawnPool.instantiatedGos.Where(s => s.gameObject.activeSelf).OrderByDescending(s => s.transform.position.y).Select(s => s.name).ToArray();
        Assert.Equal(new[] { "StartPiece(Clone)", "StraightPiece(Clone)", "LeverPiece(Clone)", "StraightPiece(Clone)", "WinPiece(Clone)" }, pieces);

        // Alternates left and right taps, at most 30 of them, until the win screen appears. The
        // immune player cannot die on the way.
        for (int i = 0; i < 30 && The<UIManager>().state != UIManager.UIState.winLevel; i++) Run(i % 2 == 0 ? "tap left" : "tap right", "wait 0.3");
        Run("wait 1");
        Assert.Contains("Level complete", Engine.ScreenText());
        Assert.True(The<Player>().getCurrency() > 0);
        // On a fresh save, the coins saved after the win equal the coins collected in the run.
        Assert.Equal(The<Player>().getCurrency(), The<MainManager>().getCurrency());
        Assert.Contains("[Continue]", Engine.ScreenText());

        // Continue starts the next story level, which is recognized by its ice ramp piece.
        Run("click Continue", "wait 2.5");
        Assert.Equal(UIManager.UIState.inGame, The<UIManager>().state);
        Assert.Contains(spawn.spawnPool.instantiatedGos, s => s.gameObject.activeSelf && s.name == "IceRampPiece(Clone)");
        Run("click Pause", "wait 1", "click MenuFromPause", "wait 1", "click Yes", "wait 1");
        Assert.Equal(UIManager.UIState.mainMenu, The<UIManager>().state);
    }

    [Fact]
    public void TheCampShowsAStageForEachUnlockedLevel()
    {
        CampProgressEnabler camp = The<MainManager>().camp;
        Assert.False(camp.firstLvl.activeSelf);
        // Unlocking level 1 shows the first stage and level 2 the second, while the third stays
        // hidden. Gate3 starts level id 2, just as Gate1 starts id 0 in RunTests.
        The<MainManager>().UnlockLevel(1, false, false);
        The<MainManager>().UnlockLevel(2, false, false);
        Assert.True(camp.firstLvl.activeSelf);
        Assert.True(camp.secondLvl.activeSelf);
        Assert.False(camp.thirdLvl.activeSelf);
        Run("click Gate3", "wait 2");
        Assert.Equal(2, The<SpawnManager>().currentLevel.id);
    }
}
