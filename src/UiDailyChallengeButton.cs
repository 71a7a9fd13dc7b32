/*
 * Shows daily challenge progress as "value/goal" from DailyChallengeManager. The display refreshes
 * on enable and after a click that obtains a new challenge.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiDailyChallengeButton : MonoBehaviour {

	public Text progressValue;
	public Text progressGoal;

	public RectTransform progressContainer;

	void OnEnable(){
		setChallengeProgress ();
	}

	public void setChallengeProgress(){
		// Below a total score of 750 the button deactivates itself, but the rest of the method
		// still runs.
		if (Singleton<MainManager>.Instance.totalScore < 750) {
			this.gameObject.SetActive (false);
		}
		
		// With no current challenge the progress area is hidden and nothing else is written.
		if (Singleton<DailyChallengeManager>.Instance.getCurrentChallenge () == null) {
			progressContainer.gameObject.SetActive (false);
			return;
		}
		setProgressValues ();
	}

	private void setProgressValues(){
		progressContainer.gameObject.SetActive (true);

		progressValue.text = Singleton<DailyChallengeManager>.Instance.getProgress ().ToString ();
		string goal = "/" + Singleton<DailyChallengeManager>.Instance.getCurrentChallenge ().completionValue;
		progressGoal.text = goal;
		// Container width is 74 plus 22 per character of the goal text, so "/10" gives 140.
		progressContainer.sizeDelta = new Vector2 (74 + goal.Length * 22, progressContainer.sizeDelta.y);

		Debug.Log ("Daily Challenge: " + Singleton<DailyChallengeManager>.Instance.getCurrentChallenge ().Description ());
	}


	public void onClick(){
		// Values are redrawn only when requestNewChallenge returns true.
		if (Singleton<DailyChallengeManager>.Instance.requestNewChallenge ())
			setProgressValues ();
	}
}
