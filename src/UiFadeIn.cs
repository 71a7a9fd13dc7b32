/*
 * Each time it is enabled, fades an Image from clear up to its starting alpha after delay; Exit
 * fades it out again.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class UiFadeIn : MonoBehaviour{

	public float duration = 1f;
	private Image bg;
	private Color originalColor;
	public float delay;

	void Awake () {
		bg = GetComponent<Image>();
		// The color is captured once in Awake, so every Enable fades back to this alpha rather
		// than the current one.
		originalColor = bg.color;
	}

	void OnEnable(){
		Enable ();
	}

	public void Enable(){
		// Killing first stops an Exit fade still running from fighting the new fade-in.
		bg.DOKill ();
		bg.color = new Color (originalColor.r, originalColor.g, originalColor.b, 0f);
		StartCoroutine(enterCountdown(delay));
	}

	IEnumerator enterCountdown(float time){
		yield return new WaitForSeconds(time + 0.03f);
		bg.DOFade(originalColor.a, duration);
	}

	public void Exit(){
		// Without an argument, Exit takes half the fade-in duration.
		bg.DOFade(0f, duration / 2);
	}

	public void Exit(float d){
		bg.DOFade(0f, d);
	}
}
