/*
 * Fades an object and all its children through a CanvasGroup it adds in Awake. Enabling hides
 * everything, then fades it in after delay; fadeOut takes it back to clear.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UiFadeInEverything : MonoBehaviour{

	private CanvasGroup canvasGroup;

	public float delay;
	public float fadeInDuration;
	public float fadeOutDuration;
	
	void Awake () {
		canvasGroup = gameObject.AddComponent<CanvasGroup>();
	}

	void OnEnable(){
		// Alpha is zeroed before the delay starts, so the content stays hidden while it waits.
		canvasGroup.alpha = 0;
		StartCoroutine(enterCountdown(delay));
	}

	public void fadeIn(){
		canvasGroup.DOFade(1, fadeInDuration);
	}
	
	public void fadeOut(){
		canvasGroup.DOFade(0f, fadeOutDuration);
	}

	public void fadeOut(float duration){
		canvasGroup.DOFade(0f, duration);
	}

	IEnumerator enterCountdown(float time){
		yield return new WaitForSeconds(time);
		fadeIn();
	}
}
