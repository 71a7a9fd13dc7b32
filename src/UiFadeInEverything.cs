using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class UiFadeInEverything : MonoBehaviour{

	private CanvasGroup canvas;

	public float delay;
	public float fadeInDuration;
	public float fadeOutDuration;
	
	void Awake () {
		canvas = gameObject.AddComponent(typeof(CanvasGroup)) as CanvasGroup;
	}

	void OnEnable(){
		canvas.alpha = 0;
		StartCoroutine(enterCountdown(delay));
	}

	public void fadeIn(){
		canvas.DOFade(1, fadeInDuration);
	}
	
	public void fadeOut(){
		canvas.DOFade(0f, fadeOutDuration);
	}

	public void fadeOut(float duration){
		canvas.DOFade(0f, duration);
	}

	IEnumerator enterCountdown(float time){
		yield return new WaitForSeconds(time);
		fadeIn();
	}
}
