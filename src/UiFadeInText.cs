/*
 * Fades a Text in after delay on each enable. isFading stays true until delay plus duration, plus
 * a small margin, has passed. forceEnable fades it in over half the duration and clears the flag
 * at once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Text))]
public class UiFadeInText : MonoBehaviour{

	public float duration = 1f;
	private Text text;
	private Color originalColor;
	public float delay;
	public bool isFading;

	void Awake () {
		text = GetComponent<Text>();
		originalColor = text.color;
	}

	void OnEnable(){
		text.DOKill ();
		// Only alpha is zeroed and the current RGB is kept; the fade target is the alpha recorded
		// in Awake.
		text.color = new Color (text.color.r, text.color.g, text.color.b, 0f);
		StartCoroutine(enterCountdown(delay));

		isFading = true;
		StartCoroutine (setIsFadingAfterFade (delay + duration));
	}

	public void forceEnable(){
		text.DOKill ();
		// Killing running tweens first lets this fade replace any fade already in progress.
		text.DOFade (originalColor.a, duration/2);
		isFading = false;
	}

	public void Exit(){
		// Exit takes half the fade-in duration.
		text.DOFade(0f, duration/2);
	}

	IEnumerator enterCountdown(float time){
		yield return new WaitForSeconds(time + 0.03f);
		text.DOFade(originalColor.a, duration);
	}

	IEnumerator setIsFadingAfterFade(float time){
		yield return new WaitForSeconds(time + 0.03f);
		isFading = false;
	}
}
