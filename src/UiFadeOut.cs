/*
 * Shows a Text at its original color on each enable. After delay it fades out, then deactivates
 * the object once the fade has had duration seconds to finish.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

[RequireComponent(typeof(Text))]
public class UiFadeOut : MonoBehaviour {

	public float duration = 1f;
	private Text text;
	private Color originalColor;
	public float delay;
	public bool isFading;
	private Coroutine c;

	void Awake () {
		text = GetComponent<Text>();
		originalColor = text.color;
	}

	void OnEnable(){
		text.color = originalColor;
		// Stopping the earlier run restarts the delay instead of letting an older timer fade this
		// showing early.
		if(c != null)
			StopCoroutine (c);
		c = StartCoroutine(exitCountdown(delay));
	}

	public void Exit(){
		text.DOFade(0f, duration);
	}

	IEnumerator exitCountdown(float time){
		yield return new WaitForSeconds(time + 0.03f);
		Exit();
		// Waiting the fade length lets the tween finish before SetActive(false), so the next
		// enable starts from the restored color.
		yield return new WaitForSeconds(duration);
		gameObject.SetActive(false);
	}
}
