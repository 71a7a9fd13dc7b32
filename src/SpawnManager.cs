/*
 * Runs a level. loadLevel sets the level's pool and backdrop and starts a run; Reset starts the
 * same run again. As the player falls, pieces are stacked down the tower below the player: a
 * level's tutorial pieces first on its first run, the piece of a lost note once a run when the
 * distance reaches it, random pieces from the pool otherwise, or only a story level's fixed
 * pieces. The score is the distance fallen times ten (times the player's score multiplier), plus
 * the kill score of each enemy and the combo bonuses, the same sum MainManager checks at game over.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SpawnManager : Singleton<SpawnManager>
{
    public enum spawnerState { endless, level }

    public List<LevelContainer> levels = new List<LevelContainer>();
    public List<OverworldSectionLevel> storyLevels = new List<OverworldSectionLevel>();

    public LevelContainer currentLevel;
    public Pool spawnPool;
    public spawnerState spawnState;
    public float score;

    /// <summary>
    /// Pieces are placed until they reach this far below the player.
    /// </summary>
    public float spawnDistanceBelowPlayer = 4f;
    /// <summary>
    /// The first piece starts this far above the player's start.
    /// </summary>
    public float firstPieceAbovePlayer = 0.5f;
    public int scorePerKillValue = 10;

    private OverworldSectionLevel storyLevel;
    private List<OverworldSectionLevel.extendedLevelSection> fixedPieces = new List<OverworldSectionLevel.extendedLevelSection>();
    private List<int> notesSpawned = new List<int>();
    private float nextPieceY;
    private float lastPlayerY;
    private int spawnedSections;

    //an endless run of a level
    public void loadLevel(int level)
    {
        storyLevel = null;
        spawnState = spawnerState.endless;
        setLevel(level);
        Reset();
    }

    //a story level: its own pieces in order, nothing random
    public void loadLevel(int level, OverworldSectionLevel OS)
    {
        storyLevel = OS;
        spawnState = spawnerState.level;
        setLevel(level);
        Reset();
    }

    void setLevel(int level)
    {
        currentLevel = levels[level];
        spawnPool = currentLevel.spawnPool;
        foreach (LevelContainer l in levels)
        {
            l.Backdrop.SetActive(l == currentLevel);
        }
    }

    public void Reset()
    {
        foreach (LevelContainer l in levels)
        {
            l.spawnPool.despawnAll();
        }
        Player player = Singleton<Player>.Instance;
        score = 0;
        spawnedSections = 0;
        notesSpawned.Clear();
        lastPlayerY = player.startPosition.y;
        nextPieceY = player.startPosition.y + firstPieceAbovePlayer;
        fixedPieces = new List<OverworldSectionLevel.extendedLevelSection>();

        if (storyLevel != null)
        {
            fixedPieces.AddRange(storyLevel.extendedLevelSectionList);
        }
        else
        {
            // The first piece of the pool is the start piece.
            place(spawnPool.spawnSpecificGo(0, new Vector2(0, nextPieceY), 0, false, false, false, false, 0, 0));
            if (!Singleton<MainManager>.Instance.hasPlayedBefore(currentLevel.id))
            {
                fixedPieces.AddRange(currentLevel.StartTutorial.extendedLevelSectionList);
            }
        }
        spawnPieces(player.startPosition.y);
    }

    void Update()
    {
        if (currentLevel == null)
        {
            return;
        }
        Player player = Singleton<Player>.Instance;
        if (player.state != Player.playerState.NoControll)
        {
            score += (lastPlayerY - player.transform.position.y) * 10f * player.playerScoreMultiplier();
            Singleton<UIManager>.Instance.scrInGame.setScore((int)score);
        }
        lastPlayerY = player.transform.position.y;
        spawnPieces(lastPlayerY);
    }

    //places pieces down to spawnDistanceBelowPlayer below playerY
    void spawnPieces(float playerY)
    {
        Player player = Singleton<Player>.Instance;
        while (nextPieceY > playerY - spawnDistanceBelowPlayer)
        {
            Vector2 pos = new Vector2(0, nextPieceY);
            if (fixedPieces.Count > 0)
            {
                OverworldSectionLevel.extendedLevelSection s = fixedPieces[0];
                fixedPieces.RemoveAt(0);
                place(spawnPool.spawnSpecificGo(s.id, pos, s.forcedProgress, s.flipped, s.currencySpawn, s.flyingEnemySpawn, s.wallEnemySpawn, s.flyingEnemySpawnIndex, s.wallEnemySpawnIndex));
            }
            else if (storyLevel != null)
            {
                return;
            }
            else
            {
                float progress = (player.startPosition.y - nextPieceY) * 10f;
                OverworldSectionLevel note = currentLevel.StoryParts.FirstOrDefault(x => progress >= x.progressRequirement
                    && !notesSpawned.Contains(x.spawnablePieceForStory)
                    && !Singleton<MainManager>.Instance.isCollectableUnlockTaken(x.spawnablePieceForStory)
                    && notePiece(x.spawnablePieceForStory) >= 0);
                if (note != null)
                {
                    notesSpawned.Add(note.spawnablePieceForStory);
                    place(spawnPool.spawnSpecificGo(notePiece(note.spawnablePieceForStory), pos, progress));
                }
                else
                {
                    place(spawnPool.spawnRandomGo(pos, progress, spawnedSections));
                }
            }
        }
    }

    //index in the pool of the piece that holds the note with that ID
    int notePiece(int noteID)
    {
        return spawnPool.gosToSpawn.FindIndex(s => s.GetComponentsInChildren<CollectableLevelUnlocker>(true).Any(c => c.ID == noteID));
    }

    void place(Section section)
    {
        nextPieceY -= section.length;
        spawnedSections++;
    }

    public int getScoreFromEnemyValueLevel(int valueLevel)
    {
        return valueLevel * scorePerKillValue;
    }

    public void addKill(int valueLevel)
    {
        score += getScoreFromEnemyValueLevel(valueLevel);
        Singleton<UIManager>.Instance.scrInGame.setScoreFlash();
    }

    public void addBonusKillScore(int valueLevel)
    {
        score += getScoreFromEnemyValueLevel(valueLevel);
    }

    //the combo's bonus: the kill scores of its enemies times combo x 0.1, as the HUD shows
    public int addComboScore(int combo, List<Enemy> enemies)
    {
        int bonus = (int)(enemies.Sum(e => getScoreFromEnemyValueLevel(e.killValueLevel)) * combo * 0.1f);
        score += bonus;
        return bonus;
    }

    public void updatePauseWithValues()
    {
        Singleton<UIManager>.Instance.scrPause.setValues((int)score, Singleton<Player>.Instance.getCurrency());
    }

    public void displayLevelStory(bool showHint)
    {
        Singleton<PauseManager>.Instance.Pause();
        UiScrStory story = Singleton<UIManager>.Instance.scrStory;
        story.gameObject.SetActive(true);
        story.Initialize(currentLevel.id + 1, currentLevel.StartTutorial.entryText, showHint);
    }

    public void completeTutorial()
    {
        Singleton<MainManager>.Instance.CompletedLevelProgress(currentLevel.id);
    }
}
