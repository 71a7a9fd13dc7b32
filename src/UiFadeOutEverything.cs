using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UiFadeOutEverything : MonoBehaviour{

	private CanvasGroup canvas;

	public float delay;
	public float fadeOutDuration;

	void Awake () {
		canvas = gameObject.AddComponent(typeof(CanvasGroup)) as CanvasGroup;
	}

	void OnEnable(){
		canvas.DOKill ();
		canvas.alpha = 1;
	}

	public void fadeOut(float duration){
		canvas.DOFade(0f, duration);
	}

	public void fadeOutWithDelay(float newDuration, float newDelay){
		fadeOutDuration = newDuration;
		StartCoroutine(enterCountdown(newDelay));
	}

	IEnumerator enterCountdown(float time){
		yield return new WaitForSeconds(time);
		fadeOut(fadeOutDuration);
	}
}
