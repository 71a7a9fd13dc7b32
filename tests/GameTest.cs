// Base of the tests: each test builds the start's scene on fresh save data in a folder of its own,
// with the console captured, and drives it with the start's commands or the handlers buttons call.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "tower-test-" + Guid.NewGuid().ToString("N"));
    protected readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    protected GameTest()
    {
        Console.SetOut(log);
        UnityEngine.Random.InitState(1);
        Scene.Build(dataPath);
        Engine.Wait(1);
    }

    /// <summary>Builds the scene again on the same save data, as a second start would.</summary>
    protected void Restart()
    {
        Scene.Build(dataPath);
        Engine.Wait(1);
    }

    protected static void Run(params string[] commands)
    {
        foreach (string c in commands) Engine.Command(c);
    }

    protected static T The<T>() where T : MonoBehaviour => Singleton<T>.Instance;

    /// <summary>The component of the pool's active object that spawnSpecificGO placed at pos.</summary>
    protected static T SpawnedAt<T>(spawnPoolForObjects pool, Vector3 pos) where T : Component =>
        pool.instantiatedGos.Select(o => o.GetComponent<T>()).First(c => c.gameObject.activeSelf && c.transform.position == pos);

    /// <summary>Starts an endless run of the level as its play button does, past the level's first-run tutorial.</summary>
    protected static void StartRun(int level)
    {
        The<MainManager>().CompletedLevelProgress(level);
        The<GamePlayManager>().startLevel(level);
        Engine.Wait(2.5f);
    }

    /// <summary>Reads a story on screen to its end, as its Next button does.</summary>
    protected static void CloseStory()
    {
        for (int i = 0; i < 10 && The<UIManager>().scrStory.gameObject.activeSelf; i++) Run("click NextStory", "wait 1");
    }

    /// <summary>Ends the run: the player loses every heart left, and the game over comes.</summary>
    protected static void EndRun()
    {
        CloseStory();
        while (The<Player>().getHealth() > 0 && The<Player>().state == Player.playerState.Alive) The<Player>().removeHealth(1);
        Engine.Wait(3);
    }

    public void Dispose()
    {
        Console.SetOut(console);
        Engine.Reset(dataPath);
        if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
    }
}
