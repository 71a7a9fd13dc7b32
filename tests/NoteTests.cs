// Lost notes found in runs, their story, and the levels they unlock.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Finds lost notes by playing endless runs of level 1 with an immune player, leaping whenever the
/// player is grounded, until a note object appears. The first test touches note 0, reads its story
/// through to the end, and checks that after a restart the next run offers note 1. The second test
/// submits two notes up front and checks that the game over unlocks the next level. Both tests rely
/// on the saved note progress surviving Restart.
/// </summary>
public class NoteTests : GameTest
{
    Player player => The<Player>();

    /// <summary>Plays on, leaping off ledges, until a note's piece has come, and returns its note.</summary>
    CollectableLevelUnlocker NextNote()
    {
        CollectableLevelUnlocker note = null;
        // Stops after 900 steps or when the player dies, returning null in that case. Each
        // grounded step taps with true when the player is on the left half.
        for (int i = 0; i < 900 && note == null && player.state == Player.playerState.Alive; i++)
        {
            if (player.isGrounded) Engine.Tap(player.transform.position.x < 0);
            else Engine.Frame();
            note = Object.FindObjectOfType<CollectableLevelUnlocker>();
        }
        return note;
    }

    [Fact]
    public void TouchingANoteSavesItAndTellsItsStory()
    {
        StartRun(0);
        player.isImmune = true;
        Assert.Equal(0, NextNote().ID);
        // Plays on, for at most 300 steps, until touching the note pauses the game.
        for (int i = 0; i < 300 && !The<PauseManager>().isPaused; i++)
        {
            if (player.isGrounded) Engine.Tap(player.transform.position.x < 0);
            else Engine.Frame();
        }

        Assert.True(The<MainManager>().isCollectableUnlockTaken(0));
        Engine.Wait(1.5f);
        string screen = Engine.ScreenText();
        // "1/2" counts one of the two notes the next level needs; level select shows 0/2 for that
        // level on a fresh save.
        Assert.Contains("1/2", screen);
        Assert.Contains("Lost Note 1", screen);
        Engine.Wait(1.5f);
        Assert.Contains("Lost note 1.", Engine.ScreenText());

        string seen = "";
        for (int i = 0; i < 10 && The<UIManager>().scrStory.gameObject.activeSelf; i++)
        {
            Run("click NextStory", "wait 1");
            seen += Engine.ScreenText();
        }
        Assert.Contains("Someone fell here before you.", seen);
        Assert.Contains("They left this behind.", seen);
        Assert.False(The<UIManager>().scrStory.gameObject.activeSelf);
        Assert.False(The<PauseManager>().isPaused);
        float y = player.transform.position.y;
        Engine.Wait(0.5f);
        // The player moving again after the story shows that the run has resumed.
        Assert.NotEqual(y, player.transform.position.y);

        player.removeHealth(1);
        Engine.Wait(2);
        Restart();
        Assert.True(The<MainManager>().isCollectableUnlockTaken(0));
        StartRun(0);
        player.isImmune = true;
        // Note 0 is saved as taken, so the next run's note is note 1.
        Assert.Equal(1, NextNote().ID);
    }

    [Fact]
    public void EnoughNotesUnlockTheNextLevelAtTheGameOver()
    {
        // Two notes are enough for the second level, so losing a heart right away should bring the
        // unlock at the game over.
        The<MainManager>().SubmitLevelProgress(0);
        The<MainManager>().SubmitLevelProgress(1);
        StartRun(0);
        player.removeHealth(1);
        Engine.Wait(1);
        string screen = Engine.ScreenText();
        Assert.Contains("New Level", screen);
        Assert.Contains("You unlocked a new level: Ice Halls", screen);
        Assert.True(The<MainManager>().isLevelUnlocked(1));

        Run("click RewardPlay", "wait 3");
        Assert.Equal(1, The<SpawnManager>().currentLevel.id);
        Assert.Equal(UIManager.UIState.inGame, The<UIManager>().state);

        Run("click Pause", "wait 1", "click MenuFromPause", "wait 1", "click Yes", "wait 1");
        Run("click Play", "wait 1", "click Endless", "wait 1", "click Levels", "wait 2", "click NextLevel", "wait 1");
        Assert.Contains("[PlayLevel]", Engine.ScreenText());
        Run("click NextLevel", "wait 1");
        // The two submitted notes also count toward the third level, which shows 2/5.
        Assert.Contains("2/5", Engine.ScreenText());
    }
}
