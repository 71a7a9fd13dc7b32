/*
 * Main menu screen that opens three sub-panels: play mode, level selection and settings, each a
 * UiPanelExiter. Opening a panel hides a shared set of menu buttons, and returning to the menu
 * shows them again. Each activation deactivates all three panels and refreshes whether the daily
 * challenge button is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiScrMainMenu : UiScreen
{

	public UiPanelExiter playModeSelection;
	public UiPanelExiter levelSelection;
	public UiPanelExiter settings;

	public ButtonAnimationsWithDelay playBtn;

	public UiDailyChallengeButton challengeBtn;

	public List<ButtonAnimationsWithDelay> buttonsToHide = new List<ButtonAnimationsWithDelay>();

	protected override void SecondOnEnable()
	{
		playModeSelection.gameObject.SetActive(false);
		levelSelection.gameObject.SetActive(false);
		settings.gameObject.SetActive(false);
		setDailyChallenge();
	}

	void Update () {
				
	}
	
	public void returnToMainMenu()
	{
		// Only play mode and level selection are exited here; each one deactivates itself after
		// its own countdown.
		if (playModeSelection.gameObject.activeInHierarchy)
		{
			playModeSelection.Exit();

		}
		if (levelSelection.gameObject.activeInHierarchy)
		{
			levelSelection.Exit();
		}

		foreach (var button in buttonsToHide) {
			button.Enter();
		}
		
		Singleton<AudioManager>.Instance.PlayMusic((int)AudioManager.musics.mainTheme);
	}

	public void activatePlayModeSelection()
	{
		// If already enabled, force reacivation (in case it was closed)
		if (playModeSelection.gameObject.activeInHierarchy)
		{
			Debug.Log("Is set active");
			playModeSelection.ForceEnable();
		}
		else
		{
			playModeSelection.gameObject.SetActive(true);
		}
		
		foreach (var button in buttonsToHide) {
			button.Exit();
		}
	}

	public void activateLevelSelection()
	{

		// Play mode selection is exited first so it and level selection are not both showing.
		if (playModeSelection.gameObject.activeInHierarchy)
		{
			playModeSelection.Exit();			
		}
		
		// If already enabled, force reacivation (in case it was closed)
		if (levelSelection.gameObject.activeInHierarchy)
		{
			Debug.Log("Is set active");
			levelSelection.ForceEnable();
		}
		else
		{
			levelSelection.gameObject.SetActive(true);
		}
		
		foreach (var button in buttonsToHide) {
			button.Exit();
		}
	}

	public void activateSettings()
	{
		// If already enabled, force reacivation (in case it was closed)
		if (settings.gameObject.activeInHierarchy)
		{
			Debug.Log("Is set active");
			settings.ForceEnable();
		}
		else
		{
			settings.gameObject.SetActive(true);
		}
		
		foreach (var button in buttonsToHide) {
			button.Exit();
		}
	}

	public void setLevelSelect() {
		// Switches the UI manager to its levelSelect window rather than opening the levelSelection
		// panel.
		Singleton<UIManager>.Instance.setWindow(UIManager.UIState.levelSelect);
	}

	public void setDailyChallenge() {

		// The button is hidden only when there is no current challenge and a new one cannot be
		// requested.
		if (Singleton<DailyChallengeManager>.Instance.getCurrentChallenge() == null &&
		    !Singleton<DailyChallengeManager>.Instance.canRequestNewChallenge()) {
			challengeBtn.gameObject.SetActive(false);
		}else {
			challengeBtn.gameObject.SetActive(true);	
		}	
	}

	public void restorePurchases() {
		Singleton<IAPManager>.Instance.RestorePurchases();
	}

	public void openGameServices() {
		Singleton<HighscoreManager>.Instance.activateGameServices();
	}
}
