/*
 * Steers the game between main menu, overworld and level play by calling the spawn, UI, camera,
 * pause, audio and progress managers. Loads run in two steps: a start method raises a flag and
 * zeroes loadingForTime, then Update advances that timer, loads while the transition covers the
 * screen and later calls a finish method. Game over records results, picks an ad or a review
 * prompt and hands the numbers to the UI.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class GamePlayManager : Singleton<GamePlayManager> {
    enum state { mainMenu, overWorld, playing, paused }

	//Components

	public Player player;
	public SpawnManager spawnManager;
	public UIManager uiManager;
    public MainManager mainManager;
    public OverworldManager overworldManager;
    public PauseManager pauseManager;
    public UnlockManager unlockManager;
    public DailyChallengeManager dailyChallengeManager;
	public CameraFollow mainCamera;


	//Scripts

	private UIManager ui;

	//ControllObjects
	private state GameState;

    void Awake()
    {
        // Caps rendering at 60 frames per second and records the current screen resolution on
        // mainManager as its native one.
        Application.targetFrameRate = 60;
        mainManager.nativeResolution = Screen.currentResolution;        
    }

	void Start()
	{
		// ui must be cached before backToMain runs, because backToMain calls ui.setWindow.
		ui = Singleton<UIManager>.Instance;		
		backToMain();
        Singleton<HighscoreManager>.Instance.submitHighscoreResults();
	}

    //starting loading after the fade and DELAY
    bool isLoading, hasLoadedData, isLoadingLevel;
    /// <summary>
    /// Seconds since the current load sequence began; both the level and overworld sequences use
    /// it, and each start method resets it to zero.
    /// </summary>
    float loadingForTime;
    int levelToLoad; OverworldSectionLevel OSLevelToLoad;
    float storyTransitionFadeInDuration, storyTransitionFadeOutDuration;
    bool isLoadingOverworld;

	void Update(){
		if (isLoading) {
			loadingForTime += Time.deltaTime;
			// On the first frame past 1.1 s, loadLevel runs and sets hasLoadedData; the else-if
			// then waits for a later frame past 1.7 s to finish, so loading and finishing never
			// happen in the same frame.
			if (loadingForTime > 1.1f && !hasLoadedData) {
				loadLevel (levelToLoad);
			} else if (loadingForTime > 1.7f) {
				finishedLoadingLevel ();
			}
		}
		if (isLoadingOverworld) {
			loadingForTime += Time.deltaTime;
			// The overworld follows the same pattern: it loads after the fade-in duration and
			// finishes 2 s later, so with startOverworld() that is past 1 s and past 3 s.
			if (loadingForTime > storyTransitionFadeInDuration && !hasLoadedData) {
				loadOverworld ();
			} else if (loadingForTime > storyTransitionFadeInDuration + 2) {
				finishedLoadingOverworld ();
			}
		}
    }

	/// <summary>
	/// Pausing goes through pauseManager and refreshes spawnManager's pause values; unpausing
	/// starts the UI countdown transition and switches back to the in-game window.
	/// </summary>
	public void Pause(bool pause){
        //start/Stop the game
		if (pause) {            
            //Change uiSettings
            pauseManager.Pause();
            uiManager.setWindow(UIManager.UIState.pause);
            spawnManager.updatePauseWithValues();
        } else {
            //Change uiSettings
            uiManager.EnableCountdownTransition(3);
            uiManager.setWindow(UIManager.UIState.inGame);
		}
	}

	public void disablePause(){
		Pause (false);
	}

	//Player dies
    public void GameOver(int Distance, int AcquiredCurrency, List<Enemy> killedEnemies, int highestCombo, int totalCombo)
	{
        int dailyChallengeReward = 0;
        // A player counts as new when under 1 total distance is recorded and unlock 0 is still
        // locked; new players get neither an ad nor a review prompt.
        bool firstGame = false;
        //its the first game, don't show ad, don't show score, don't show review
        if(mainManager.totalDistance < 1 && !unlockManager.isUnlocked(0))
        {
            firstGame = true;
        }


        Log.l("Game over. Score: ", (int)spawnManager.score, "Currency picked up:" , AcquiredCurrency);
        
        // GameOverData stores the run and returns whether the player is trying to escape; when it
        // returns true, no ad is triggered.
        bool tryingToEscape = mainManager.GameOverData((int)spawnManager.score, Distance, AcquiredCurrency, killedEnemies, highestCombo, spawnManager.currentLevel.id, totalCombo);

        dailyChallengeReward = dailyChallengeManager.submitToChallenge((int)spawnManager.score, killedEnemies.Count, highestCombo);

        //submit to ad if not escaping or already won a price
        bool hasShownAd = false;
        if (!firstGame && tryingToEscape == false)
        {
            hasShownAd = Singleton<AdManager>.Instance.AdTrigger();
        }

        //submit to review if didnt show ad and not in first game
        if (!hasShownAd && !firstGame)
        {
            // The review prompt is asked only when no ad was shown and this is not the first game.
            NPBinding.Utility.RateMyApp.AskForReview();
        }

        Singleton<UIManager>.Instance.displayGameOverInfo((int)Singleton<SpawnManager>.Instance.score, AcquiredCurrency, dailyChallengeReward, hasShownAd , firstGame);

        Singleton<HighscoreManager>.Instance.submitHighscoreResults();
    }

    public void WinLevel(int Distance, int AcquiredCurrency, List<Enemy> killedEnemies)
    {
        mainManager.GameOverDataForStoryLevel(AcquiredCurrency, Distance, killedEnemies);
        Singleton<UIManager>.Instance.displayWinLevelInfo(AcquiredCurrency);
    }

    //player goes to Mainmenu
    public void ExitToMenuWithPrompt()
    {
        // backToMain is handed to the yes/no panel as its action rather than called here.
        uiManager.activatePanelYesNo(backToMain, "Exit", "Are you sure you want to exit to main menu?");
    }

    public void backToMain()
    {
        GameState = state.mainMenu;
        mainCamera.mainMenu();
        ui.setWindow(UIManager.UIState.mainMenu);      
        player.state = Player.playerState.NoControll;
        overworldManager.exitOverworld();
        pauseManager.Resume();
        Singleton<AudioManager>.Instance.PlayMusic((int)AudioManager.musics.mainTheme);
        Singleton<AudioManager>.Instance.PlaySoundUntilStop(11, 0.07f, 2.5f);
        // Sound 15 is the one loadLevel starts with PlaySoundUntilStop, so returning to the menu
        // stops it.
        Singleton<AudioManager>.Instance.StopSound(15);
	}

	public void startLevel (int level){
        //Load the game level N ,Set flag. LevelIsStarted.  
        isLoadingLevel = false;
		ui.EnableTransition ();
		// Arms the Update timeline; because isLoadingLevel was just cleared, loadLevel will use
		// spawnManager.loadLevel(level) once 1.1 s have passed.
		isLoading = true; hasLoadedData = false; loadingForTime = 0; levelToLoad = level;
    }

    public void startLevel(OverworldSectionLevel OS)
    {
        // A section with no extended level sections is refused: an error is logged, and no
        // transition or timer starts.
        if (OS.extendedLevelSectionList.Count > 0)
        {
            isLoadingLevel = true;
            ui.EnableTransition();
            // OSLevelToLoad stays set after loading, since loadLevel passes it to spawnManager and
            // completeCurrentLevel reads its ID to pick the next level.
            isLoading = true; hasLoadedData = false; loadingForTime = 0; levelToLoad = OS.associatedLevel; OSLevelToLoad = OS;
        }
        else
        {
            Debug.LogError("LOADING LEVEL WITHOUT LEVELSECTIONS");
        }
    }

    private void loadLevel(int level)
	{
        //enable game here
        GameState = state.playing;
        mainCamera.followPlayer();
        //Activate player
        player.Reset();
		//Generate the World.

        //if loading levelSection in overworld
        if (isLoadingLevel)
        {
            spawnManager.loadLevel(level, OSLevelToLoad);
        }
        //if loading a normal level
        else
        {
            spawnManager.loadLevel(level);
        }       
		hasLoadedData = true;
        Singleton<AudioManager>.Instance.PlayMusic(1);
        Singleton<AudioManager>.Instance.PlaySoundUntilStop(15 , 0.4f, 1.4f);

    }

    private void finishedLoadingLevel()
    {
        isLoading = false;
        ui.DisableTransition ();
        ui.setWindow(UIManager.UIState.inGame);
        pauseManager.Resume();
    }

	//Reset button just reloads level which you are in
	public void resetLevel(){
		//Activate player
		spawnManager.Reset();
		player.Reset();
        //enable game here
        GameState = state.playing;
		Singleton<UIManager> .Instance.setWindow (UIManager.UIState.inGame);

        //get rid of sounds (for example crunch/win sound or menu button sounds)
        Singleton<AudioManager>.Instance.StopUiSound(6);

    }

	public void startOverworld(bool isLoadingIntro){
		//start the OverworldSettings
        if (isLoadingIntro)
        {
            storyTransitionFadeInDuration = 2.7f;
            storyTransitionFadeOutDuration = 10;
        } else
        {
            storyTransitionFadeInDuration = 1;
            storyTransitionFadeOutDuration = 2;
        }
        storyTransitionFadeInDuration = 0.01f;
        storyTransitionFadeOutDuration = 0.01f; 

        ui.EnableStoryTransition(storyTransitionFadeOutDuration);
        isLoadingOverworld = true; hasLoadedData = false; loadingForTime = 0;
    }

    public void startOverworld()
    {   storyTransitionFadeInDuration = 1;
        storyTransitionFadeOutDuration = 2; 

        ui.EnableStoryTransition(storyTransitionFadeOutDuration);
        isLoadingOverworld = true; hasLoadedData = false; loadingForTime = 0;
    }

    private void loadOverworld(){
        GameState = state.overWorld;

        // A fade-out duration above 6 makes the camera follow the menu with true; startOverworld()
        // sets 2, which gives false.
        if (storyTransitionFadeOutDuration > 6)
        {
            mainCamera.followMenu(true);
        }
        else
        {
            mainCamera.followMenu(false);
        }
        
        overworldManager.enterOverworld();
        player.state = Player.playerState.NoControll;

        hasLoadedData = true;
    }
    private void finishedLoadingOverworld()
    {
        isLoadingOverworld = false;
        ui.DisableStoryTransition();
    }

    public bool isInOverworld()
    {
        // Returns true only when both the game state and the UI window are mainMenu.
        if (GameState == state.mainMenu && ui.state == UIManager.UIState.mainMenu)
        {
            return true;
        }
        return false;
    }

    //when finished level , start the next one
    public void completeCurrentLevel()
    {
        // Needs an earlier startLevel(OverworldSectionLevel) call so OSLevelToLoad is set; the
        // next story level is the entry at that section's ID plus one, started through the same
        // overload.
        startLevel(Singleton<SpawnManager>.Instance.storyLevels[OSLevelToLoad.ID + 1]);
    }
}
