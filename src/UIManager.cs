/*
 * Switches the single active game screen, remembers the previous one and opens dialogs, reward
 * panels, transitions and overlays. setWindow hides every screen found at startup, stores the
 * current state as previous, then shows the requested one. Panel helpers activate a panel first
 * and configure it second. Game over values are cached so going back can rebuild that screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : Singleton<UIManager>
{
	public enum UIState {mainMenu,inGame,overWorld,gameOver,winLevel,pause,levelSelect,unlocks};

	public UiScrInGame scrInGame;
	public UiGameOverScreen scrGameOver;
	public UiWinLevelScreen scrWinLevel;
	public UiScrOverworldControl scrOverworldControl;	
	public UiScrStory scrStory;
	public UiScrMainMenu scrMainMenu;
	public UiScrPause scrPause;
	public UiLevelSelectionPanel scrLevelSelect;
	public UiScrUnlocks scrUnlocks;

	public UIYesNoPanel panelYesNo;
	public UIYesNoPanel panelInfo;
	public RewardPanel rewardPanel; // Used for level completion
	public UiPanel levelInfoPanel;
	public UiPanel storePanel;
	public UiPanel dailyChallengePanel;
	public UiWatchAdPanel rewardedAdPanel;
	public UIState state;
	public UIState previousScreenState;
	public UiTransition transitionScreen;
	public UiTransition transitionStoryScreen;
	public UiCountDownTransition transitionCountdown;
	public UiCoinOverlay coinOverlay;
	public ButtonAnimationsWithDelay noAdsOverlay;

	UiScreen[] allScreens;
	UiPanel[] allPanels;
	public bool windowIsOpen;

	/// <summary>
	/// Last game over results, reused by backToPreviousScreen.
	/// </summary>
	int GOScore;
	int GOCoins;
	int GOBonusCoins;

	void Start() 
	{
		state = UIState.inGame;

		// FindObjectsOfTypeAll also returns inactive objects, so screens and panels hidden at
		// start are included.
		allScreens = Resources.FindObjectsOfTypeAll(typeof(UiScreen)) as UiScreen[];
		allPanels = Resources.FindObjectsOfTypeAll(typeof(UiPanel)) as UiPanel[];

		transitionScreen.gameObject.SetActive(false);
		transitionStoryScreen.gameObject.SetActive(false);
		transitionCountdown.gameObject.SetActive(false);

		// The story transition is given goToOverworld as its finish action, so the overworld
		// follows it.
		transitionStoryScreen.setActionOnFinish(goToOverworld);
	}

	public void setWindow(UIState window)
	{
		closeAllScreens();
		// Recorded before a goTo method changes state. Going from inGame to pause leaves previous
		// as inGame.
		previousScreenState = state;

		switch (window)
		{
			case UIState.mainMenu:
				goToMainMenu();
				break;
			case UIState.inGame:
				goToStartGame();
				break;
			case UIState.gameOver:
				goToGameOver();
				break;
			case UIState.overWorld:
				goToOverworld();
				break;
			case UIState.winLevel:
				goToWinLevel();
				break;
			case UIState.pause:
				goToPause();
				break;
			case UIState.levelSelect:
				goToLevelSelect();
				break;
			case UIState.unlocks:
				goToUnlocks();
				break;
			default:
				goToMainMenu();
				break;
		}
	}

	void goToGameOver()
	{
		state = UIState.gameOver;
		scrGameOver.gameObject.SetActive(true);
	}

	void goToPause()
	{
		state = UIState.pause;
		scrPause.gameObject.SetActive(true);
	}

	void goToWinLevel()
	{
		state = UIState.winLevel;
		scrWinLevel.gameObject.SetActive(true);
	}

	void goToStartGame()
	{
		state = UIState.inGame;
		scrInGame.gameObject.SetActive(true);
	}

	void goToMainMenu()
	{
		state = UIState.mainMenu;
		scrMainMenu.gameObject.SetActive(true);
	}

	void goToOverworld()
	{
		state = UIState.overWorld;
		scrOverworldControl.gameObject.SetActive(true);
	}

	void goToLevelSelect()
	{
		state = UIState.levelSelect;
		scrLevelSelect.gameObject.SetActive(true);
	}

	void goToUnlocks()
	{
		state = UIState.unlocks;
		scrUnlocks.gameObject.SetActive(true);
	}

	public void displayLevelInfo(int level)
	{
		// Every panel closes first, so only the level info panel is open; screens stay as they
		// are.
		closeAllWindows ();
		levelInfoPanel.gameObject.SetActive (true);
	}

	public void displayGameOverInfo(int score, int coins, int bonusCoins, bool isShowingAd, bool isPurchaseTutorial)
	{
		GOScore = score;
		GOCoins = coins;
		GOBonusCoins = bonusCoins;

		// The screen is activated through setWindow before it is filled with the results.
		setWindow(UIState.gameOver);
		scrGameOver.setGameOver(score,coins,bonusCoins,isShowingAd,isPurchaseTutorial);
	}

	public void GameOverAdEnded()
	{
		// The ad result only reaches the game over screen while it is showing.
		if (scrGameOver.isActiveAndEnabled) {
			scrGameOver.AdFinishedShowing ();
		}
	}

	public void displayWinLevelInfo(int coins)
	{
		setWindow(UIState.winLevel);
		scrWinLevel.setGameOver(coins);
	}

	public void displayUnlocks()
	{
		setWindow(UIState.unlocks);
	}

	public void displayUnlocksWithTutorial()
	{
		setWindow (UIState.unlocks);
		scrUnlocks.displayTutorial (true);
	}

	/// <summary>
	/// Displays the YES or NO panel.
	/// Calls the delegate on YES
	/// Exists on cancel or NO
	/// </summary>
	/// <param name="y">Yes.</param>
	/// <param name="title">Title.</param>
	/// <param name="info">Info.</param>
	public void activatePanelYesNo(System.Action y, string title, string info)
	{
		// Activation comes before Initialize because UIYesNoPanel.OnEnable resets the text and the
		// no button to defaults.
		panelYesNo.gameObject.SetActive(true);
		panelYesNo.Initialize(y, title, info);
	}

	public void activatePanelYesNo(System.Action y, System.Action n, string title, string info)
	{
		panelYesNo.gameObject.SetActive(true);
		panelYesNo.Initialize(y, n, title, info);
	}


	/// <summary>
	/// Displays the info panel.
	/// Exits on NO
	/// </summary>
	/// <param name="title">Title.</param>
	/// <param name="info">Info.</param>
	public void activateInfoPanel(string title, string info)
	{
		panelInfo.gameObject.SetActive(true);
		panelInfo.Initialize(title, info);
	}


	public void activatePanelStore()
	{
		bool isAvailable = Singleton<IAPManager>.Instance.IsInitialized();
		// If purchasing is not ready, the store stays closed and only initialization starts; the
		// caller must open it again later.
		if (isAvailable) {
			storePanel.gameObject.SetActive (true);
		} else {
			Singleton<IAPManager>.instance.InitializePurchasing ();
		}
	}

	public void EnableTransition()
	{
		closeAllScreens();
		closeAllWindows();
		transitionScreen.gameObject.SetActive(true);
	}

	public void DisableTransition()
	{
		transitionScreen.Exit();
	}

	public void EnableStoryTransition(float fadeOutTime)
	{
		closeAllScreens();
		closeAllWindows();
		// The countdown is set before activation so it is already in place when the transition
		// enables.
		transitionStoryScreen.exitCountdownValue = fadeOutTime;
		transitionStoryScreen.gameObject.SetActive(true);
	}

	public void EnableCountdownTransition(float time)
	{
		// This does not close screens, so the countdown shows over the current view.
		transitionCountdown.gameObject.SetActive(true);
		transitionCountdown.setCountDownTime(time);
	}

	public void DisableStoryTransition()
	{
		transitionStoryScreen.Exit();
	}

	public void setCoinOverlay(bool enabled, bool instantTransition)
	{
		// Enabling always activates. Disabling acts only on an active overlay, either at once or
		// through ExitAndDisable.
		if (enabled) {
			coinOverlay.gameObject.SetActive(true);
		} else {
			if (coinOverlay.isActiveAndEnabled) {
				if (instantTransition) {
					coinOverlay.gameObject.SetActive (false);
				} else {
					coinOverlay.ExitAndDisable ();
				}
			}
		}
	}
		
	public void setNoAdsOverlay(bool enabled, bool instantTransition)
	{		
		bool isNoAds = Singleton<MainManager>.Instance.isAdsDisabled ();

		// A request to show is treated as hide when ads are disabled.
		if (enabled && !isNoAds) {
			noAdsOverlay.gameObject.SetActive(true);
		} else {
			if (noAdsOverlay.isActiveAndEnabled) {
				if (instantTransition) {
					noAdsOverlay.gameObject.SetActive (false);
				} else {
					noAdsOverlay.ExitAndDisable ();
				}
			}
		}
	}

	public void updateCoinOverlay()
	{
		if (coinOverlay.gameObject.activeInHierarchy) {
			coinOverlay.refresh ();
		}
	}	

	public void backToPreviousScreen()
	{
		// Game over is rebuilt from cached values with the ad and purchase tutorial flags off. Any
		// other state goes through setWindow, which swaps current and previous, so two calls
		// toggle between the same two screens.
		if (state != previousScreenState) {
			if (previousScreenState == UIState.gameOver) {
				displayGameOverInfo (GOScore, GOCoins, GOBonusCoins,false,false);
			} else {
				setWindow (previousScreenState);
			}
		}
	}

	public void displayLevelUnlock(LevelContainer level)
	{
		rewardPanel.gameObject.SetActive(true);
		rewardPanel.setUnlock(level);
	}

	public void displayLevelUnlockFromCollectable(LevelContainer level)
	{
		rewardPanel.gameObject.SetActive(true);
		rewardPanel.setUnlockLevelFromCollectables(level);
	}

	public void displayUnlock(Unlock u)
	{
		rewardPanel.gameObject.SetActive(true);
		rewardPanel.setUnlock(u);
	}

	public void displayCoinReward()
	{
		rewardPanel.gameObject.SetActive(true);
	}

	public void displayDailyChallengePanel()
	{
		closeAllWindows ();
		dailyChallengePanel.gameObject.SetActive (true);
	}

	public void displayRewardedAdPanel(int amountOfReward)
	{
		rewardedAdPanel.gameObject.SetActive (true);
		rewardedAdPanel.setUp (amountOfReward);
	}

	private void closeAllWindows()
	{
		// This includes the yes/no and info dialogs, since they carry a UiPanel.
		foreach(UiPanel panel in allPanels)
		{
			panel.gameObject.SetActive(false);
		}
		windowIsOpen = false;
	}

	private void closeAllScreens()
	{

		foreach (UiScreen screen in allScreens)
		{
			screen.gameObject.SetActive(false);
		}
		// The overworld control is also hidden explicitly, besides the screens found at startup.
		scrOverworldControl.gameObject.SetActive(false);
	}
}
