/*
 * Fades an object and all its children out through a CanvasGroup added in Awake. Enabling kills
 * running tweens and restores full alpha; fadeOutWithDelay waits, then fades over the stored
 * duration.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UiFadeOutEverything : MonoBehaviour{

	private CanvasGroup canvasGroup;

	public float delay;
	public float fadeOutDuration;

	void Awake () {
		canvasGroup = gameObject.AddComponent<CanvasGroup>();
	}

	void OnEnable(){
		canvasGroup.DOKill ();
		canvasGroup.alpha = 1;
	}

	public void fadeOut(float duration){
		canvasGroup.DOFade(0f, duration);
	}

	public void fadeOutWithDelay(float newDuration, float newDelay){
		// The duration is read only when the wait ends, so a second call before then also changes
		// the length of a pending fade.
		fadeOutDuration = newDuration;
		StartCoroutine(exitCountdown(newDelay));
	}

	IEnumerator exitCountdown(float time){
		yield return new WaitForSeconds(time);
		fadeOut(fadeOutDuration);
	}
}
