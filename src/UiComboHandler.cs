/*
 * Displays the current combo. setCombo writes the count and the score multiplier and punches the
 * scale of the three elements with DOTween. Update reads the combo timer from Player every frame
 * to drive the slider. It also moves the font sizes: while textSizeCountdown is positive they grow
 * toward the goal sizes, and otherwise they ease back toward the original sizes one point per
 * frame.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class UiComboHandler : MonoBehaviour {

	public Text comboDescription;
	public Text comboMultiplier;
	public Slider timeLeftSlider;

	public int comboDescrOriginalFontSize;
	private int comboDescrGoalFontSize;
	public int comboMultOriginalFontSize;
	private int comboMultGoalFontSize;

	private float textSizeCountdown;

	public bool comboIsActive;

	// Use this for initialization
	void Start () {
		// Start and OnEnable both hard-code the base sizes, so values entered in the Inspector are
		// overwritten.
		comboDescrOriginalFontSize =58;
		comboMultOriginalFontSize = 42;
		comboDescrGoalFontSize = comboDescrOriginalFontSize;
		comboMultGoalFontSize = comboMultOriginalFontSize;
	}

	void OnEnable(){
		comboDescrOriginalFontSize =58;
		comboMultOriginalFontSize = 42;
		// Resetting here also clears comboIsActive, and the next line refills the slider each time
		// the object is enabled.
		resetFontSizes();
		timeLeftSlider.value = 1;

	}

	public void setCombo(int combo){
		comboIsActive = true;
		// Killing running tweens and restoring unit scale first stops punches from stacking when
		// combos arrive in quick succession.
		comboDescription.DOKill();
		comboMultiplier.DOKill();
		timeLeftSlider.DOKill();

		comboMultiplier.transform.localScale = Vector3.one;
		comboDescription.transform.localScale = Vector3.one;
		timeLeftSlider.transform.localScale = Vector3.one;

		comboDescription.text = combo + " COMBO";
		// Each combo step adds 0.1 to the multiplier, so a combo of 5 shows "Score x1.5".
		comboMultiplier.text = "Score x" + (combo * 0.1 + 1);

		comboMultiplier.transform.DOPunchScale (new Vector3 (0.15f, 0.15f, 0f), 0.3f, 10, 0.5f);
		comboDescription.transform.DOPunchScale (new Vector3 (0.45f, 0.45f, 0f), 0.25f, 10, 0.5f);
		timeLeftSlider.transform.DOPunchScale (new Vector3(0.1f, .1f, 0), 0.4f, 10, 0.5f);

	}

	public void updateSlider(float maxValue, float currentValue){
		// Gives the fraction of time left, so 1.5 of 3 seconds sets the slider to 0.5.
		timeLeftSlider.value = currentValue / maxValue;
	}

	public void resetFontSizes(){
		comboDescription.fontSize = comboDescrOriginalFontSize;
		comboMultiplier.fontSize = comboMultOriginalFontSize;
		comboIsActive = false;
	}

	/// <summary>
	/// Setting big gives 0.2 seconds of growth toward sizes 64 and 46; false ends that phase at
	/// once.
	/// </summary>
	private void toggleGoalFontSize(bool big){
		if(big){
			comboDescrGoalFontSize = 64;
			comboMultGoalFontSize = 46;
			textSizeCountdown = 0.2f;
		}
		else{
			textSizeCountdown = 0;
		}
	}

	void Update () {

		// While the countdown runs, the fonts grow by 2 per frame up to the goal. Once it reaches
		// zero they shrink by 1 per frame back to the originals.
		if (textSizeCountdown > 0) {
			textSizeCountdown -= Time.deltaTime;
			if (textSizeCountdown > 0) {
				if (comboDescription.fontSize < comboDescrGoalFontSize)
					comboDescription.fontSize += 2;
				if (comboMultiplier.fontSize < comboMultGoalFontSize)
					comboMultiplier.fontSize += 2;
			} 
		} else{
			if (comboDescription.fontSize > comboDescrOriginalFontSize)
				comboDescription.fontSize -= 1;
			if (comboMultiplier.fontSize > comboMultOriginalFontSize)
				comboMultiplier.fontSize -=1;
		}


		float comboTimer = Singleton<Player>.Instance.getComboTimer ();
		// A zero or negative timer empties the slider without calling updateSlider.
		if (comboTimer > 0) {
			updateSlider (Player.maxComboValue, comboTimer);
		} else {
			timeLeftSlider.value = 0;
		}

	}
}
