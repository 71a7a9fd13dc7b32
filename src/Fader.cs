/*
 * Flashes a UI Image overlay: setFading snaps its alpha, a coroutine waits half the duration,
 * tweens alpha to zero over the other half, then disables the Image. Each new call, and
 * disableOverlay, stops the running coroutines and tween first.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;

public class Fader : MonoBehaviour
{
    public Image fadeBG;
    public float fadeOpacity;
    private Coroutine fadeCorr, exitCorr;
    private float fadeSpeed = 1;

    void Awake()
    {
        if (fadeBG == null)
        {
            fadeBG = gameObject.GetComponent<Image>();
        }
    }

    public void setFading(float amount)
    {
        setFading(amount, 1);
    }
    public void setFading(float amount, float duration)
    {
        // StartCoroutine cannot run on an inactive GameObject, so the request is dropped instead.
        if (!gameObject.activeInHierarchy)
        {
            return;
        }
        // Kills a fade tween still running from an earlier call so it cannot pull alpha away from
        // the new value.
        fadeBG.DOKill();
        fadeBG.enabled = true;
        fadeBG.color = new Color(fadeBG.color.r, fadeBG.color.g, fadeBG.color.b, amount);
        if (exitCorr != null)
        {
            StopCoroutine(exitCorr);
        }
		if(fadeCorr != null) {	
            StopCoroutine(fadeCorr);
        }
        // With the default duration of 1, alpha holds for 0.5 s, fades out over 0.5 s, and the
        // Image is disabled at 1.0 s.
        fadeCorr = StartCoroutine(fadeOutCountdown(duration * 0.5f, duration * 0.5f));
    }

    public void disableOverlay() {
        if (exitCorr != null) {
            StopCoroutine(exitCorr);
        }
		if(fadeCorr != null) {	
            StopCoroutine(fadeCorr);
        }
		if(fadeBG != null) {
            fadeBG.DOKill();
            fadeBG.enabled = false;
		}
	}

	// Update is called once per frame
	void Update () {
		
	}

	//trigger PauseActivity exit (lighten screen back to original state)
	IEnumerator fadeOutCountdown(float time, float duration){
		yield return new WaitForSeconds (time);
        fadeBG.DOFade(0, duration);
        exitCorr = StartCoroutine(exitCountdown(duration));
    }

	IEnumerator exitCountdown(float time){
		yield return new WaitForSeconds (time);
        fadeBG.enabled = false;
	}
}
