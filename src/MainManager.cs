/*
 * Keeps the player's saved game state in one singleton: highscores, currency, level and
 * collectable unlocks, tutorial flags, upgrades, settings, running totals and the daily challenge.
 * Awake builds the PlayerPrefs key arrays from the levels in SpawnManager and the unlocks in
 * UnlockManager, and Start then loads every value into the fields, so key building must come
 * first. Each stored integer or flag is written beside an MD5 hash of its value and key, and
 * loading gives 0 or false when that hash is missing or does not match. Game-over, unlock and
 * purchase methods change the fields, save through saveAllData or narrower helpers, and notify
 * UIManager, HighscoreManager and Analytics.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using UnityEngine.Analytics;

public class MainManager : Singleton <MainManager> {

    /// <summary>
    /// Best score per level, indexed by position in SpawnManager.levels; setHighscoreKeys resizes
    /// it to the level count in Awake.
    /// </summary>
    private int[] highscores = new int[4];
    private int Currency;
    /// <summary>
    /// One int per level, 1 meaning unlocked and 0 locked; also resized to the level count in
    /// Awake.
    /// </summary>
    private int[] unlockedLevels = new int[4];
    /// <summary>
    /// Sized to UnlockManager's unlock count in Awake, index-aligned with unlockedUpgradesKeys and
    /// equippedUpgradesKeys.
    /// </summary>
    private int[] unlockedUpgrades = new int[12];
    private bool[] equippedUpgrades = new bool[12];
    /// <summary>
    /// Ten collectable flags laid out by level: indexes 0 to 1, 2 to 4, 5 to 7 and 8 to 9, as
    /// sliced in getCollectableTakenForLevel.
    /// </summary>
    private bool[] progressLevelUnlocks = new bool[10];
    private bool[] hasPlayedLevelTutorial = new bool[4];


    private int StoryProgress;
    public int totalKilledEnemies;
    public int totalScore;
    public int totalDistance;


    public bool settingMusic = true;
    public bool settingSound = true;
    public bool settingBattery = false;
    public bool adsDisabled = false;



	private string currencyKey = "currency";
    private string storyProgressKey = "storyProgress";
    private string levelProgressKey = "levelProgress";

    private string totalEnemyKillKey = "enemyKills";
    private string totalDistanceKey = "totalDistance";
    private string totalScoreKey = "totalScore";

    private string settingMusicKey = "settingMusicKey";
    private string settingSoundKey = "settingSoundKey";
    private string settingBatteryKey = "settingBatteryKey";
    private string noAdsKey = "noAdsKey";

    private string challengeYearKey = "challengeYearKey";
    private string challengeMonthKey = "challengeMonthKey";
    private string challengeDayKey = "challengeDayKey";
    private string challengeHourKey = "challengeHourKey";
    private string challengeValueKey = "challengeValueKey";
    private string challengeTypeKey = "challengeTypeKey";
    private string challengeCompletionKey = "challengeCompletionKey";
    private string challengeIsSingleKey = "isSingleCompletionKey";

    
    /// <summary>
    /// Built in Awake; each key array lines up index for index with its value array, and the array
    /// saveValue overloads write nothing when the lengths differ.
    /// </summary>
    private string[] levelKeys;
    private string[] unlockedLevelKeys;
    private string[] unlockedUpgradesKeys;
    private string[] equippedUpgradesKeys;
    private string[] progressLevelUnlocksKeys;
    private string[] hasPlayedLevelTutorialKeys;


    /// <summary>
    /// Shared by hashValue for every hashed save and load.
    /// </summary>
    private UTF8Encoding ue = new UTF8Encoding();
    private MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();

    public CampProgressEnabler camp;
    public Resolution nativeResolution;

    public bool hasPlayedBefore(int level){
        return hasPlayedLevelTutorial[level];
    }


    public bool isLevelUnlocked(int id){
        return unlockedLevels[id] == 1;
    }

    public bool isAdsDisabled(){
        return adsDisabled;
    }

    /// <summary>
    /// Maps StoryProgress to a chapter: below 5 gives 1, 5 to 10 gives 2, 11 to 17 gives 3, 18 or
    /// more gives 4; for example 12 gives chapter 3.
    /// </summary>
    public int getCurrentChapter(){
        if(StoryProgress < 5)
            return 1;
        if(StoryProgress < 11)
            return 2;
        if(StoryProgress < 18)
            return 3;
        return 4;
    }



    /// <summary>
    /// Returns the index of the first collectable not yet taken; when all ten are taken it returns
    /// 0, the same as when none is.
    /// </summary>
    public int getCurrentStoryProgress(){
        for (int i = 0; i < progressLevelUnlocks.Length; i++)
        {
            if (!progressLevelUnlocks[i])
                return i;
        }

        return 0;
    }

    public int getCollectedUnlockItemsProgress()
    {
        int collectedCount = 0;

        foreach (bool progressItem in progressLevelUnlocks)
        {
            if (progressItem)
                collectedCount++;
        }

        return collectedCount;
    }

    public bool isCollectableUnlockTaken(int id)
    {
        return progressLevelUnlocks[id];
    }

    /// <summary>
    /// Slices the shared flag array by level: level 1 gets indexes 2, 3 and 4, level 3 gets 8 and
    /// 9; unknown ids get an empty array.
    /// </summary>
    public bool[] getCollectableTakenForLevel(int id)
    {
        switch (id)
        {
            case 0:
            return progressLevelUnlocks.Take(2).ToArray();
            case 1:
            return progressLevelUnlocks.Skip(2).Take(3).ToArray();
            case 2:
            return progressLevelUnlocks.Skip(5).Take(3).ToArray();
            case 3:
            return progressLevelUnlocks.Skip(8).Take(2).ToArray();
            default:
                return new bool[0];
        }
    }

    /// <summary>
    /// Collectables needed to unlock a level, equal to the count held by the levels before it: 2,
    /// then 2 + 3 = 5, then 5 + 3 = 8; unknown ids need 0.
    /// </summary>
    public float getCollectedUnlockLevelRequirement(int id)
    {
        switch (id)
        {
            case 0:
                return 0;
            case 1:
                return 2;
            case 2:
                return 5;
            case 3:
                return 8;
            default:
                return 0;
        }
    }

    public int getCurrency(){
        return Currency;
    }

    /// <summary>
    /// Ignores zero and negative amounts; positive ones are saved at once through changeCurrency.
    /// </summary>
    public void addCurrency(int c){
        if (c > 0) 
        {
            changeCurrency(c);
        }
    }


    public void addCurrencyAsReward(int c){
        if (c > 0) 
        {
            changeCurrency(c);
        }

        
    }

    /// <summary>
    /// Spends only when the amount is positive and fully covered; asking for 30 with a balance of
    /// 25 returns false and leaves the balance unchanged.
    /// </summary>
    public bool removeCurrency(int c){
        if (c > 0 && Currency >= c) 
        {
            changeCurrency(-c);
            return true;
        }
        else
            return false;
    }

    /// <summary>
    /// Every balance change is written to PlayerPrefs straight away and the coin overlay refreshed,
    /// so callers need no separate save.
    /// </summary>
    private void changeCurrency(int c){
        Currency += c;
        saveCurrency(Currency);
        UIManager.Instance.updateCoinOverlay();
    }

    /// <summary>
    /// Saves first, then applies battery mode; saveSettings also pushes the audio flags to
    /// AudioManager.
    /// </summary>
    public void setSettings(bool m, bool s, bool b){
        settingMusic = m;
        settingSound = s;
        settingBattery = b;
       
        saveSettings();
        setBatterySaver();
    }

    public void disableAds(){
        adsDisabled = true;
        saveSettings();
        UIManager.Instance.setNoAdsOverlay(false, false);
    }

    /// <summary>
    /// Returns the field arrays themselves, so writes through the result change this manager's
    /// state.
    /// </summary>
    public int[] getUnlocks(){
        return unlockedUpgrades;
    }
    
    public bool[] getEquippedUnlocks(){
        return equippedUpgrades;
    }



    /// <summary>
    /// Rebuilds the stored challenge time at hour precision from four separate ints, read without
    /// the hash check; DateTime.MinValue when no year was ever stored.
    /// </summary>
    public DateTime getLastChallengeDate(){
        if (PlayerPrefs.HasKey(challengeYearKey)) 
        {
            return new DateTime(PlayerPrefs.GetInt(challengeYearKey), PlayerPrefs.GetInt(challengeMonthKey), PlayerPrefs.GetInt(challengeDayKey), PlayerPrefs.GetInt(challengeHourKey), 0, 0);
        }
        else
        {
            return DateTime.MinValue;
        }
    }

    /// <summary>
    /// Marks the collectable taken in memory only; it reaches PlayerPrefs on the next saveAllData,
    /// such as at game over.
    /// </summary>
    public void SubmitLevelProgress(int secretID){
        progressLevelUnlocks[secretID] = true;
        HighscoreManager.Instance.checkAchievements();
    }

    public void CompletedLevelProgress(int levelID){
        hasPlayedLevelTutorial[levelID] = true;
    }

    /// <summary>
    /// Unlocks each of levels 1 to 3 whose requirement is met and that is still locked, with the
    /// collectable popup; with 5 taken, levels 1 and 2 unlock. Returns whether any did.
    /// </summary>
    public bool checkForLevelUnlock(){
        bool foundUnlock = false;
        int progress = getCollectedUnlockItemsProgress();

        if (getCollectedUnlockLevelRequirement(1) <= progress && !(isLevelUnlocked(1))) 
        {
            UnlockLevel(1, false, true);
            foundUnlock = true;
        }
        if (getCollectedUnlockLevelRequirement(2) <= progress && !(isLevelUnlocked(2))) 
        {
            UnlockLevel(2, false, true);
            foundUnlock = true;
        }
        if (getCollectedUnlockLevelRequirement(3) <= progress && !(isLevelUnlocked(3))) 
        {
            UnlockLevel(3, false, true);
            foundUnlock = true;
        }

        return foundUnlock;
    }

    /// <summary>
    /// Level 0 is unlocked without a popup; levels 1, 2 and 3 follow at StoryProgress 11, 18 and
    /// 25.
    /// </summary>
    private void updateLevelProgressFromStoryProgress(bool fromLoading){

        UnlockLevel(0, true, false);
        
        if(StoryProgress >= 11)
        UnlockLevel(1, fromLoading, false);

        if(StoryProgress >= 18)
        UnlockLevel(2, fromLoading, false);

        if(StoryProgress >= 25)
        UnlockLevel(3, fromLoading, false);
    }

    /// <summary>
    /// Acts only while the level is still 0. Level 0 during loading just gets its flag; every other
    /// unlock shows a popup, sends an analytics event, saves everything and rechecks achievements.
    /// </summary>
    public void UnlockLevel(int levelID, bool fromLoading, bool fromCollectable){
        if(unlockedLevels[levelID] == 0){
            unlockedLevels[levelID] = 1;
            if(!(levelID == 0 && fromLoading)){
                if (fromCollectable)
                {
                    UIManager.Instance.displayLevelUnlockFromCollectable(SpawnManager.Instance.levels[levelID]);
                }
                else
                {
                    UIManager.Instance.displayLevelUnlock(SpawnManager.Instance.levels[levelID]);
                }

                var customDataForAnalytic = new Dictionary<string, object>();

                customDataForAnalytic.Add("Level index", levelID);
                customDataForAnalytic.Add("Total score for unlock", totalScore);


                Analytics.CustomEvent("UnlockedNewLevel", customDataForAnalytic);

                saveAllData();
                HighscoreManager.Instance.checkAchievements();
            }
        }else if (unlockedLevels[levelID] != 1)
            unlockedLevels[levelID] = 0;
    }


    /// <summary>
    /// Replaces both arrays with what UnlockManager returns; saveUpgrades calls this before
    /// writing.
    /// </summary>
    public void setUpgradesStatus(){
        unlockedUpgrades = UnlockManager.Instance.getUnlockedUpgrades();
        equippedUpgrades = UnlockManager.Instance.getUsedUpgrades();
    }

    /// <summary>
    /// Applies a finished run. A player with no recorded distance earns at least 5 coins. When
    /// Score passes authenticateHighscore, coins, best score, totals and achievements update;
    /// otherwise only an analytics event is sent. Either way collectable unlocks are checked and
    /// all data saved, and the result tells whether a level unlocked.
    /// </summary>
    public bool GameOverData(int Score, int Distance, int AcquiredCurrency, List<Enemy> killedEnemies, int highestCombo, int levelID, int totalCombo){

        if (totalDistance < 1 && AcquiredCurrency < 5)
            AcquiredCurrency = 5;

        // Same expected-score sum that authenticateHighscore builds, computed here for the log
        // line.
        float score = Distance + totalCombo;

        foreach (Enemy enemy in killedEnemies)
            score += SpawnManager.Instance.getScoreFromEnemyValueLevel(enemy.killValueLevel);
        
        Debug.Log("Score submitted with total score of: " + score + ". Of that, this is totalCombo: " + totalCombo);
        
        if(authenticateHighscore(killedEnemies, Score, Distance, totalCombo)){
            addCurrency(AcquiredCurrency);

            if(highscores[levelID] < Score)
                highscores[levelID] = Score;
            
            totalDistance += Distance;
            totalKilledEnemies += killedEnemies.Count;
            Debug.Log("Adding score to total: " + Score);
            totalScore += Score;
            Debug.Log("Total is now: " + totalScore);
            
            // Achievement distance is scaled by 0.2 and truncated, so 123 becomes 24.
            HighscoreManager.Instance.submitAchievements(Score, killedEnemies.Count, highestCombo, (int) (Distance*0.2f));
        }else{
            Debug.LogError("Highscore not authenticated");
              var customDataForAnalytic = new Dictionary<string, object>();

                customDataForAnalytic.Add("Level", levelID);
                customDataForAnalytic.Add("Score", Score);
                customDataForAnalytic.Add("Killed Enemies", killedEnemies.Count);
                customDataForAnalytic.Add("Total Combo", totalCombo);
                customDataForAnalytic.Add("Distance", Distance);

            Analytics.CustomEvent("GameOverNotAuthenticated", customDataForAnalytic);
        }

       
        
        bool campUpgradeBool = checkForLevelUnlock();

        saveAllData();

        
        var customDataForAnalytic1 = new Dictionary<string, object>();

                customDataForAnalytic1.Add("Level", levelID);
                customDataForAnalytic1.Add("Score", Score);
                customDataForAnalytic1.Add("Killed Enemies", killedEnemies.Count);
                customDataForAnalytic1.Add("Highest Combo", highestCombo);


        Analytics.CustomEvent("GameOver", customDataForAnalytic1);
        return campUpgradeBool;
    }


    /// <summary>
    /// Story runs skip score checks and highscores; only coins, distance and kill count are added
    /// before saving.
    /// </summary>
    public void GameOverDataForStoryLevel(int AcquiredCurrency, int Distance, List<Enemy> killedEnemies){
        addCurrency(AcquiredCurrency);
        totalDistance += Distance;
        totalKilledEnemies += killedEnemies.Count;

        saveAllData();
    }

    /// <summary>
    /// Accepts Score when it is within 10 percent of distance plus total combo plus each killed
    /// enemy's score value, or differs from that sum by less than 10. Distance 100, combo 20 and
    /// enemy values 30 give 150: Score 160 (ratio about 1.07) passes, Score 200 (ratio 1.33, gap
    /// 50) fails.
    /// </summary>
    private bool authenticateHighscore(List<Enemy> killedEnemies, int Score, int Distance, int totalCombo){
        float score = Distance + totalCombo;

        foreach (Enemy enemy in killedEnemies)
            score += SpawnManager.Instance.getScoreFromEnemyValueLevel(enemy.killValueLevel);


        // Int divided by float gives float division; with an expected score of 0 the ratio is
        // infinite and only the gap test can pass.
        float ratio = Mathf.Abs(Score/score);

        if((ratio < 1.1f && ratio > 0.9f) || Mathf.Abs(Score - score) < 10){
            return true;
        }else{
            return false;
        }
    }

    public void setHighscore(int index, int hs){

        if(index < highscores.Length)
            highscores[index] = hs;

        saveAllData();
    }

    /// <summary>
    /// Indexes at or past the level count return 0.
    /// </summary>
    public int getHighscore(int index){
        if(index < highscores.Length){
            return highscores[index];
        }else{
            return 0;
        }
    }


    /// <summary>
    /// Only year, month, day and hour are kept; minutes and seconds are dropped.
    /// </summary>
    public void setTimeForChallenge(DateTime time){
        Debug.Log("SETTING TIME FOR TAKING DAILY CHALLENGE TO: " + time);
        saveValue(time.Year, challengeYearKey);
        saveValue(time.Month, challengeMonthKey);
        saveValue(time.Day, challengeDayKey);
        saveValue(time.Hour, challengeHourKey);
    }

    public void saveCurrentChallenge(int val, int type, int completion, bool isSingle){
        saveChallenge(val, type, completion, isSingle);
    }

    public void saveCurrentChallengeProgress(int c){
        saveValue(c, challengeCompletionKey);
    }

    /// <summary>
    /// Writing type 0 clears the stored challenge, since loadChallenge treats type 0 as none. Time
    /// to complete is the absolute duration since the stored challenge time.
    /// </summary>
    public void completeCurrentChallenge(){
        saveChallenge(0, 0, 0, false);
        var customDataForAnalytic = new Dictionary<string, object>();

        customDataForAnalytic.Add("TimeToComplete", DateTime.Now.Subtract(getLastChallengeDate()).Duration());


        Analytics.CustomEvent("CompletedDailyChallenge", customDataForAnalytic);
    }



    /// <summary>
    /// Key arrays must exist before Start calls loadAllData, and building them needs the
    /// SpawnManager and UnlockManager instances here.
    /// </summary>
    private void Awake(){
        setHighscoreKeys();
        setLevelUnlockKeys();
        setUpgradeKeys();
    }

	// Use this for initialization
	private void Start ()
    {
        loadAllData();
    }

    /// <summary>
    /// Keys use each level's id rather than its list position, so a saved best score follows the
    /// level id.
    /// </summary>
    private void setHighscoreKeys(){
        highscores = new int[SpawnManager.Instance.levels.Count];
        levelKeys = new string[SpawnManager.Instance.levels.Count];
        int aIndex = 0;
        foreach (LevelContainer l in SpawnManager.Instance.levels)
        {
            levelKeys[aIndex] = "levelKey" + l.id;
            Debug.Log("Setting key to: " + levelKeys[aIndex]);
            aIndex++;
        }
    }

    private void saveHighscores(int[] hsls){
        saveValue(hsls, levelKeys);
    }

    private void loadHighscores(){
        loadValue(ref highscores, levelKeys);
    }

    private void saveCurrency(int c){
        saveValue(c, currencyKey);
    }

    private void loadCurrency(){
        loadValue(ref Currency, currencyKey);
        UIManager.Instance.updateCoinOverlay();
    }

    private void saveChallenge(int v, int t, int c, bool s){
        saveValue(v, challengeValueKey);
        saveValue(t, challengeTypeKey);
        saveValue(c, challengeCompletionKey);
        saveValue(s, challengeIsSingleKey);
    }

    /// <summary>
    /// Reads into temporaries and passes them to DailyChallengeManager only when the type is
    /// nonzero.
    /// </summary>
    private void loadChallenge(){
        int tempValue = 0;
        int tempType = 0;
        int tempCompletion = 0;
        bool tempIsSingle = false;

        loadValue(ref tempValue, challengeValueKey);
        loadValue(ref tempType, challengeTypeKey);
        loadValue(ref tempCompletion, challengeCompletionKey);
        loadValue(ref tempIsSingle, challengeIsSingleKey);
        if (tempType == 0)
            return;

        DailyChallengeManager.Instance.loadChallenge(tempValue, tempType, tempCompletion, tempIsSingle);
    }

    /// <summary>
    /// Distance goes through the hashed saveValue; kill and score totals are written as plain ints
    /// with no hash.
    /// </summary>
    private void saveStats(){
        saveValue(totalDistance, totalDistanceKey);
        PlayerPrefs.SetInt(totalEnemyKillKey, totalKilledEnemies);
        PlayerPrefs.SetInt(totalScoreKey, totalScore);
    }

    /// <summary>
    /// Kill and score totals are read without a hash, kept only when the stored value is larger
    /// than the current field, and otherwise set to 0.
    /// </summary>
    private void loadStats(){
        loadValue(ref totalDistance, totalDistanceKey);

        if(PlayerPrefs.HasKey(totalEnemyKillKey) && PlayerPrefs.GetInt(totalEnemyKillKey) > totalKilledEnemies)
            totalKilledEnemies = PlayerPrefs.GetInt(totalEnemyKillKey);
        else
            totalKilledEnemies = 0;

        if (PlayerPrefs.HasKey(totalScoreKey) && PlayerPrefs.GetInt(totalScoreKey) > totalScore)
            totalScore = PlayerPrefs.GetInt(totalScoreKey);
        else
            totalScore = 0;
       
    }


    /// <summary>
    /// Level unlock keys follow level ids; collectable and tutorial keys are fixed at 10 and 4 and
    /// numbered by index.
    /// </summary>
    private void setLevelUnlockKeys(){
        unlockedLevels = new int[SpawnManager.Instance.levels.Count];
        unlockedLevelKeys = new string[SpawnManager.Instance.levels.Count];
        int aIndex = 0;
        foreach (LevelContainer l in SpawnManager.Instance.levels)
        {
            unlockedLevelKeys[aIndex] = l.id.ToString() + "Unlocked";
            aIndex++;
        }

        progressLevelUnlocks = new bool[10];
        progressLevelUnlocksKeys = new string[progressLevelUnlocks.Length];
        int bIndex = 0;

        foreach (bool progressItem in progressLevelUnlocks)
        {
            progressLevelUnlocksKeys[bIndex] = "progressItemCollect" + bIndex;
            bIndex++;
        }
        
        hasPlayedLevelTutorial = new bool[4];
        hasPlayedLevelTutorialKeys = new string[hasPlayedLevelTutorial.Length];
        int cIndex = 0;

        foreach (bool tutorialCompletion in hasPlayedLevelTutorial)
        {
            hasPlayedLevelTutorialKeys[cIndex] = "hasPlayedTutorial" + cIndex;
            cIndex++;
        }

    }

    private void saveProgress(int[] ul, bool[] pl, bool[] tl, int sp){
        saveValue(ul, unlockedLevelKeys);
        saveValue(pl, progressLevelUnlocksKeys);
        saveValue(tl, hasPlayedLevelTutorialKeys);
    }

    /// <summary>
    /// Level 0 is forced unlocked after loading, so it stays playable with no save or a failed
    /// hash.
    /// </summary>
    private void loadProgress(){


        loadValue(ref StoryProgress, storyProgressKey);
        loadValue(ref unlockedLevels, unlockedLevelKeys);
        Debug.Log("Unlocked levels are now: " + unlockedLevels[1]);
        loadValue(ref progressLevelUnlocks, progressLevelUnlocksKeys);
        loadValue(ref hasPlayedLevelTutorial, hasPlayedLevelTutorialKeys);
        unlockedLevels[0] = 1;


    }

    /// <summary>
    /// Keys use each unlock's id, and all four arrays share the unlock count so the equal-length
    /// check in the array saveValue passes.
    /// </summary>
    private void setUpgradeKeys(){
        int numUPs =  UnlockManager.Instance.unlocks.Count;
        unlockedUpgrades = new int[numUPs];
        unlockedUpgradesKeys = new string[numUPs];
        equippedUpgrades = new bool[numUPs];
        equippedUpgradesKeys = new string[numUPs];
        int index = 0;
        foreach (Unlock u in UnlockManager.Instance.unlocks)
        {

            unlockedUpgradesKeys[index] = u.id.ToString() + "UnlockedUpgrade";
            equippedUpgradesKeys[index] = u.id.ToString() + "EquippedUpgrade";
            index++;
        }
    }

    /// <summary>
    /// Refreshes the fields from UnlockManager first, then writes the given arrays, which may
    /// differ, as with the zero arrays from resetAllSavedData.
    /// </summary>
    public void saveUpgrades(int[] unlocked, bool[] equipped){
        setUpgradesStatus();
        saveValue(unlocked, unlockedUpgradesKeys);
        saveValue(equipped, equippedUpgradesKeys);
    }

    /// <summary>
    /// UnlockManager.loadUpgrades runs only after both arrays are filled.
    /// </summary>
    private void loadUpgrades(){
        loadValue(ref unlockedUpgrades, unlockedUpgradesKeys);
        loadValue(ref equippedUpgrades, equippedUpgradesKeys);
        UnlockManager.Instance.loadUpgrades();
    }

    public void saveSettings(){
        saveValue(settingMusic, settingMusicKey);
        saveValue(settingSound, settingSoundKey);
        saveValue(settingBattery, settingBatteryKey);
        saveValue(adsDisabled,noAdsKey);
        AudioManager.Instance.setAudio(settingSound, settingMusic);
    }

    /// <summary>
    /// Music and sound default to on when never saved; battery and no-ads fall back to false
    /// through loadValue.
    /// </summary>
    private void loadSettings(){
        if(!PlayerPrefs.HasKey(settingMusicKey))
            settingMusic = true;
        else
            loadValue(ref settingMusic, settingMusicKey);

        if(!PlayerPrefs.HasKey(settingSoundKey))
            settingSound = true;
        else
            loadValue(ref settingSound, settingSoundKey);
        
        
        loadValue(ref settingBattery, settingBatteryKey);
        loadValue(ref adsDisabled, noAdsKey);


        AudioManager.Instance.setAudio(settingSound, settingMusic);

        setBatterySaver();
    }

    /// <summary>
    /// Battery saving on: 30 fps, half resolution below 1000 pixels wide, quarter otherwise
    /// (1920x1080 gives 480x270). Off: 60 fps, half resolution above 1100 pixels wide (960x540 for
    /// 1920x1080), native size otherwise.
    /// </summary>
    private void setBatterySaver(){
        if(settingBattery){
            Application.targetFrameRate = 30;
            
            
            if(nativeResolution.width < 1000)
                Screen.SetResolution(nativeResolution.width/2, nativeResolution.height/2, true, 30);
            else
                Screen.SetResolution(nativeResolution.width/4, nativeResolution.height/4, true, 30);
            
        }else{
            Application.targetFrameRate = 60;

            if(nativeResolution.width > 1100)
                Screen.SetResolution(nativeResolution.width/2, nativeResolution.height/2, true, 60);
            else
                Screen.SetResolution(nativeResolution.width, nativeResolution.height, true, 60);

            
            
            
        }
    }

    //SAVE GAMES

    private void saveValue(int value, string key){
        
        // Writes only when the key is new, the value changed, or a nonzero value has no hash yet;
        // the hash goes under the key plus md5, before the value.
        if(PlayerPrefs.HasKey(key)){
            if(PlayerPrefs.GetInt(key) != value || (value != 0 && !PlayerPrefs.HasKey(key + "md5"))){
                PlayerPrefs.SetString(key + "md5", hashValue(value, key));
                PlayerPrefs.SetInt(key, value);
            }
        }else{
            PlayerPrefs.SetString(key + "md5", hashValue(value, key));
            PlayerPrefs.SetInt(key, value);
        }
    }

    private void saveValue(bool value, string key){
       saveValue(value ? 1 : 0, key);
    }

    /// <summary>
    /// Arrays of different length are skipped entirely, writing nothing.
    /// </summary>
    private void saveValue(int[] values, string[] keys){
        if(values.Length == keys.Length){
            for (int i = 0; i < values.Length; i++)
            {
                saveValue(values[i], keys[i]);
            }
        }
    }
    private void saveValue(bool[] values, string[] keys){
        if(values.Length == keys.Length){
            for (int i = 0; i < values.Length; i++)
            {
                saveValue(values[i], keys[i]);
            }
        }
    }


    //LOAD GAMES

    private void loadValue(ref int reference, string key){
        
        // A value loads only when it and its hash both exist and the stored hash matches one
        // recomputed from value and key; otherwise the result is 0.
        if(PlayerPrefs.HasKey(key) && PlayerPrefs.HasKey(key + "md5")){
            int tempVal = PlayerPrefs.GetInt(key);
            if(hashValue(tempVal, key) == PlayerPrefs.GetString(key + "md5")){
                reference = PlayerPrefs.GetInt(key);
                Debug.Log("HASH Correct! Loading value + " + reference + " to key: " + key);
            }else{
                reference = 0;
                Debug.Log("HASH INCORRECT!!");
            }
        }else{
            reference = 0;
        }
    }

    private void loadValue(ref bool reference, string key){
      
        if(PlayerPrefs.HasKey(key) && PlayerPrefs.HasKey(key + "md5")){
            int tempVal = PlayerPrefs.GetInt(key);
            if(hashValue(tempVal, key) == PlayerPrefs.GetString(key + "md5")){
                // Any nonzero stored int reads as true; a missing or mismatched hash gives false.
                reference = tempVal != 0;
            }else{
                reference = false;
            }
        }else{
            reference = false;
        }
    }

    /// <summary>
    /// Walks the value array's length, so the key array must be at least as long.
    /// </summary>
    private void loadValue(ref int[] reference, string[] key){
        for (int i = 0; i < reference.Length; i++) 
        {
            loadValue(ref reference[i], key[i]);

            if(i < 4 && key[i] == unlockedLevelKeys[i])
                Debug.Log("Loading unlock status for level: " + i + ", result: " + PlayerPrefs.GetInt(key[i]));
        }


    }

    private void loadValue(ref bool[] reference, string[] key){
        for (int i = 0; i < reference.Length; i++) 
        {
            loadValue(ref reference[i], key[i]);
        }

    }

    //HASHING
    private string hashValue(int value, string key){
            // The key is part of the hashed text, so a value and hash copied under another key
            // fail the check.
            byte[] hashThis = ue.GetBytes("valueIs" + value.ToString() + "superSecretBlend" + key);

     
        byte[] hash = md5.ComputeHash(hashThis);
        string hashString = string.Empty;
        // Each byte becomes two lowercase hex digits, giving 32 characters for the 16-byte MD5
        // digest, so the padding below changes nothing.
        for(int i = 0; i < hash.Length; i++){
            hashString += System.Convert.ToString(hash[i], 16).PadLeft(2, '0');
        }

        return hashString.PadLeft(32, '0');
    }


    /// <summary>
    /// Writes every saved group, then lets the camp, when assigned, refresh its level.
    /// </summary>
    private void saveAllData(){
        saveHighscores(highscores);
        saveCurrency(Currency);
        saveProgress(unlockedLevels, progressLevelUnlocks, hasPlayedLevelTutorial, StoryProgress);
        saveUpgrades(unlockedUpgrades, equippedUpgrades);
        saveSettings();
        saveStats();
        if(camp != null)
        camp.setCampLevel();
    }

    /// <summary>
    /// Currency, upgrades, settings and challenge loading also update UIManager, UnlockManager,
    /// AudioManager and DailyChallengeManager; the camp refreshes last.
    /// </summary>
    private void loadAllData(){
        loadHighscores();
        loadCurrency();
        loadProgress();
        loadUpgrades();
        loadSettings();
        loadChallenge();
        loadStats();

        if(camp != null)
            camp.setCampLevel();
    }

    /// <summary>
    /// Zeroes highscores, currency, progress and upgrades and clears the challenge, then reloads so
    /// the fields match storage and level 0 is unlocked again; settings and stats are not reset.
    /// </summary>
    public void resetAllSavedData(){
        saveHighscores(new int[highscores.Length]);
        saveCurrency(0);
        saveProgress(new int[unlockedLevels.Length], new bool[progressLevelUnlocks.Length], new bool[hasPlayedLevelTutorial.Length], 0);
        saveUpgrades(new int[unlockedUpgrades.Length], new bool[equippedUpgrades.Length]);

        completeCurrentChallenge();
        DailyChallengeManager.Instance.currentChallenge = null;
        setTimeForChallenge(DateTime.MinValue);
        loadAllData();
    }
}
