/*
 * Sets an Image to opaque white, then fades it to clear after delay; this runs on each enable and
 * on each Refresh.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Image))]
public class UiFadeOutOnEnable : MonoBehaviour {

	public float duration = .5f;
	private Image img;
	private Color startColor = Color.white;
	public float delay = 0.1f;

	private Coroutine c;

	void Awake () {
		img = GetComponent<Image>();
	}

	void OnEnable(){
		img = GetComponent<Image>();
		Refresh ();
	}

	public void Refresh(){
		// White replaces any tint set in the editor at every refresh.
		img.color = Color.white;
		// Stopping the previous coroutine makes a repeated Refresh restart the delay rather than
		// fade early.
		if(c != null)
			StopCoroutine (c);
		c = StartCoroutine (startFadeOut (delay));
	}

	private void fadeOut(){
		// Killing first lets a new fade replace one still running.
		img.DOKill ();
		img.DOFade (0, duration);
	}

	IEnumerator startFadeOut(float delay){
		yield return new WaitForSeconds(delay);
		fadeOut ();
	}
}
