/*
 * Drives the in-game HUD: score and coin text with punch animations, hearts, combo display, a
 * one-time hint and the powerup column. Coins count up by one per frame toward the total set by
 * setCurrency, and the coin text stays white for a few frames after each step. Flash durations are
 * counted in frames, not seconds. setMaxHealth builds the hearts list that setHealth fills.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UiScrInGame : UiScreen {

	public Text scoreText, coinText;

	/// <summary>
	/// Frames left before Update restores the original text color.
	/// </summary>
	private int scoreFlashCountdown, coinFlashCountdown;

	private Color scoreOriginalColor, currencyOriginalColor;

	public RectTransform fadeBG;

	private int health;

	public Fader healthDmgBG;

	/// <summary>
	/// setCurrency sets the target and Update moves the displayed count up by one per frame. For
	/// example, going from 0 to 30 takes 30 frames.
	/// </summary>
	private int shouldBeCoins, currentCoinsCount;

	public UiIngameHeart heartGO;

	public List<UiIngameHeart> hearts = new List<UiIngameHeart>();

	public UiComboHandler comboHandler;
	public UiComboGrantText comboGrant;

	public HorizontalLayoutGroup healthMeter;

	public CollectedNotesIngame collected;

	public UiHint hintWindow;
	private bool hintHasBeenTriggered;
	
	public UiPowerupColumn powerupOverlay;

	void Start()
	{
		scoreOriginalColor = scoreText.color;
		currencyOriginalColor = coinText.color;
		scoreFlashCountdown = 0;
		coinFlashCountdown = 0;

	}

	private void OnEnable () {
		// The flag is true in level mode; Reset only logs it.
		Reset(Singleton<SpawnManager>.Instance.spawnState == SpawnManager.spawnerState.level); 
		comboHandler.gameObject.SetActive(false);
		comboGrant.gameObject.SetActive(false);
		Singleton<UIManager>.Instance.setCoinOverlay(currencyIsVisible, true);
       Singleton<UIManager>.Instance.setCoinOverlay(currencyIsVisible, false);
       Singleton<UIManager>.Instance.setNoAdsOverlay(noAdsButtonIsVisible, false);
       collected.gameObject.SetActive(false);
	}

	public void collectedPickup() {
		collected.gameObject.SetActive(true);
	}

	/// <summary>
	/// HP from the previous call, compared with the new value to detect damage.
	/// </summary>
	private int lasthp = 0;

	/// <summary>
	/// The first hp hearts are filled and the rest emptied. For example, 5 hearts with hp 3 gives
	/// 1,1,1,0,0. A drop below lasthp flashes the damage overlay.
	/// </summary>
	public void setHealth(int hp) {
		int i = 0;
		foreach (var heart in hearts) {
			i++;
			if (i <= hp) {
				heart.setHeart(1);
			}else {
				heart.setHeart(0);
			}
		}
		if (hp < lasthp) {
			healthDmgBG.setFading(0.8f, 1);
		}

		lasthp = hp;
	}
	
	public void setMaxHealth(int hp) {
		health = hp;
		lasthp = health;
		Debug.Log("Setting max HP to: " + hp);
		int i = 0;
		// Destroys meter children past the hp-th. i ends as the original child count, which sets
		// how many hearts are added below. For example, 3 children and hp 5 adds 2 hearts.
		foreach (Transform child in healthMeter.transform) {
			i++;
			if (i > hp) {
				Destroy(child.gameObject);	
			}
		}
		
		Debug.Log("Keeping " + i + " hearts");
		if (i < hp) {
			for (int d = 0; d < hp-i; d++) {
				Debug.Log("Instantiation heart " + d);
				Instantiate(heartGO, Vector3.zero,Quaternion.identity, healthMeter.transform);
			}
		}
		
		hearts = new List<UiIngameHeart>();
		// Destroyed children still exist until the end of the frame and are returned here,
		// including inactive ones; the Count < hp cap keeps only the first hp of them.
		foreach (var item in healthMeter.transform.GetComponentsInChildren<UiIngameHeart>(true)) {
			if (hearts.Count < hp) hearts.Add(item);
		}

	}

	public void Reset(bool isLevel) {
		scoreText.text = "0";
		coinText.text = "0";
		hintWindow.gameObject.SetActive(false);
		hintHasBeenTriggered = false;
		healthDmgBG.disableOverlay();
		Debug.Log("Setting score text to: " + !isLevel);
		scoreText.gameObject.SetActive(true);
	}

	void Update () {
		if (scoreFlashCountdown > 0) {
			scoreFlashCountdown--;
		}
		else {
			scoreText.color  = scoreOriginalColor;
		}
		if (coinFlashCountdown > 0) {
			coinFlashCountdown--;
		}
		else {
			coinText.color  = currencyOriginalColor;
		}

		if (shouldBeCoins > currentCoinsCount) {
			currentCoinsCount++;
			updateCoins();
		}
	}

	public void setScore(int score) {
		scoreText.text = score.ToString();
	}

	public void setCurrency(int coins) {

		float punchScale = 0.3f;

		coinText.transform.localScale = Vector3.one;
		
		// Kills the previous punch so overlapping calls don't stack scale.
		coinText.transform.DOKill(false);
		coinText.transform.DOPunchScale(new Vector2(punchScale, punchScale), 0.3f, 10, 1f);

		// If the new total is below the displayed count, the count restarts from 0. For example,
		// showing 50 and then setCurrency(20) counts 1 to 20.
		if (currentCoinsCount > coins) {
			currentCoinsCount = 0;
		}
		
		shouldBeCoins = coins;
	}

	private void updateCoins() {
		coinText.text = currentCoinsCount.ToString();
		coinFlashCountdown = 5;
		coinText.color = Color.white;
	}

	public void setScoreFlash() {

		// Nothing runs while the score text is hidden.
		if (!scoreText.gameObject.activeInHierarchy) {
			return;
		}

		// ANIMATION	
		scoreText.transform.localScale = Vector3.one;
		scoreText.transform.DOKill(false);
		scoreText.transform.DOPunchScale(new Vector2(0.4f, 0.4f), 0.25f, 15, 0.8f);
		Debug.Log("Scoretext name: " + scoreText.gameObject.name);
		
		// Ten frames until Update resets the score color.
		scoreFlashCountdown = 10;
	}

	public void setCombo(int combo) {
		// Activates the combo handler the first time; if it is already active but its combo ended,
		// it re-enters its delayedEntry. The fade background then stretches to 1.5 in y over 0.5
		// s.
		if (!comboHandler.gameObject.activeInHierarchy) {
			comboHandler.gameObject.SetActive(true);
		}
		else if (!comboHandler.comboIsActive)
		{
			comboHandler.GetComponent<delayedEntry>().Enable();
		}
		comboHandler.setCombo(combo);

		fadeBG.transform.DOKill(false);
		fadeBG.transform.DOScaleY(1.5f, 0.5f);
	}

	public void disableCombo(int score) {
		comboHandler.resetFontSizes();
		comboHandler.GetComponent<delayedEntry>().Exit();
		// The grant text appears only for a positive combo score. The fade background shrinks back
		// to 1 over 0.8 s either way.
		if (score > 0) {
			comboGrant.gameObject.SetActive(true);
			comboGrant.setText(score.ToString());
		}

		fadeBG.transform.DOKill(false);
		fadeBG.transform.DOScaleY(1, 0.8f);
		
	}

	public void EnableHintWindow() {
		// The hint appears at most once until Reset clears the flag.
		if (!hintHasBeenTriggered) {
			hintWindow.gameObject.SetActive(true);
		}

		hintHasBeenTriggered = true;
	}

	public void DisableHintWindow() {
		
		hintWindow.gameObject.SetActive(false);
		// Closing the hint also makes the player attack.
		Singleton<Player>.Instance.Attack();
	}

	public void setPowerup(Powerup.powerUpType type, int duration) {
		powerupOverlay.setPowerupValue(type, duration);
	}
}
