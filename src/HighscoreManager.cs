/*
 * Reports to the game services. The local player signs in at Start. Each level's highscore goes to
 * that level's leaderboard, and each achievement in the list gets its progress toward its goal,
 * from a run's results (score, kills, combo, distance) or from what the player owns (notes, levels,
 * upgrades). activateHighscore and activateGameServices open the leaderboard and achievement views.
 */
using System.Collections.Generic;
using UnityEngine;

public class HighscoreManager : Singleton<HighscoreManager>
{
    public enum achievementType { score, kills, combo, distance, notes, levels, upgrades }

    [System.Serializable]
    public class Achievement
    {
        public string id;
        public achievementType type;
        public int goal = 1;
    }

    /// <summary>
    /// One leaderboard per level, in the order of SpawnManager.levels.
    /// </summary>
    public List<string> leaderboardIDs = new List<string>();
    public List<Achievement> achievements = new List<Achievement>();

    void Start()
    {
        NPBinding.GameServices.LocalUser.Authenticate((success, error) =>
        {
            if (!success)
            {
                Debug.Log("Signing in to the game services failed: " + error);
            }
        });
    }

    public void submitHighscoreResults()
    {
        for (int i = 0; i < leaderboardIDs.Count; i++)
        {
            NPBinding.GameServices.ReportScoreWithGlobalID(leaderboardIDs[i], Singleton<MainManager>.Instance.getHighscore(i), null);
        }
    }

    public void submitAchievements(int score, int kills, int combo, int distance)
    {
        reportProgress(achievementType.score, score);
        reportProgress(achievementType.kills, kills);
        reportProgress(achievementType.combo, combo);
        reportProgress(achievementType.distance, distance);
    }

    public void checkAchievements()
    {
        int unlockedLevels = 0;
        for (int i = 0; i < Singleton<SpawnManager>.Instance.levels.Count; i++)
        {
            if (Singleton<MainManager>.Instance.isLevelUnlocked(i))
            {
                unlockedLevels++;
            }
        }
        reportProgress(achievementType.notes, Singleton<MainManager>.Instance.getCollectedUnlockItemsProgress());
        reportProgress(achievementType.levels, unlockedLevels);
        reportProgress(achievementType.upgrades, Singleton<UnlockManager>.Instance.getUnlocks().Count);
    }

    void reportProgress(achievementType type, int value)
    {
        foreach (Achievement a in achievements)
        {
            if (a.type == type)
            {
                NPBinding.GameServices.ReportProgressWithGlobalID(a.id, Mathf.Min(100f, value * 100f / a.goal), null);
            }
        }
    }

    public void activateHighscore(int level)
    {
        NPBinding.GameServices.ShowLeaderboardUIWithGlobalID(leaderboardIDs[level], null);
    }

    public void activateGameServices()
    {
        NPBinding.GameServices.ShowAchievementsUI(null);
    }
}
