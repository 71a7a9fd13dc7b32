/*
 * Shows a 3-2-1 countdown that spans countDownTime. Update lowers the displayed number each frame,
 * while a coroutine waits out the full time, resumes play through PauseManager and then disables
 * the object.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UiCountDownTransition : MonoBehaviour {

	public Text countDownText;
	public float countDownTime = 1;
	private int countDownValue =3;
	private float realCountDownValue = 3;
	private Coroutine resume;
	public UiFadeOutEverything BG;


	void OnEnable(){
		countDownValue = 3;
		realCountDownValue = 3;
		resume = StartCoroutine (resumeCountdown (countDownTime));
	}

	/// <summary>
	/// Restarts the countdown with a new length. The background waits 30% of that length, then
	/// fades out over the remaining 70%.
	/// </summary>
	public void setCountDownTime(float value){
		countDownValue = 3;
		realCountDownValue = 3;
		StopCoroutine (resume);
		countDownTime = value;
		resume = StartCoroutine (resumeCountdown (countDownTime));
		BG.fadeOutWithDelay (value * 0.7f, value * 0.3f);

	}
		
	
	// Update is called once per frame
	void Update () {
		countDownText.text = countDownValue.ToString ();
		// Scaling by 3/countDownTime makes the value fall from 3 to 0 over exactly countDownTime;
		// with 1.5 seconds it drops by 2 per second.
		realCountDownValue -= Time.deltaTime * 3 / countDownTime;
		countDownValue = Mathf.CeilToInt (realCountDownValue);
	}

	IEnumerator resumeCountdown(float time){
		yield return new WaitForSeconds(time);
		Singleton<PauseManager>.Instance.Resume ();
		this.gameObject.SetActive (false);
	}
}
