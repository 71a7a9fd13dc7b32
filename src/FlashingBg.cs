/*
 * Shows a sprite as a brief flash: setFlash fades alpha from zero up to amount, holds, fades back
 * to zero and then hides the renderer, with each phase a fixed share of duration. Restarting stops
 * the previous tween and both coroutines.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class FlashingBg : MonoBehaviour {
    private SpriteRenderer spriteRenderer;
    private Coroutine flashCorr, exitCorr;



	void Awake () {
        spriteRenderer = GetComponent<SpriteRenderer>();        
	}

    void OnEnable()
    {
        // Hidden each time the object is enabled; only setFlash shows it again.
        spriteRenderer.enabled = false;
    }
    public void setFlash(float amount, float duration)
    {
        spriteRenderer.enabled = true;
        spriteRenderer.color = new Color(spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, 0);
        spriteRenderer.DOKill();
        spriteRenderer.DOFade(amount, duration * 0.2f);
        if (flashCorr != null)
        {
            StopCoroutine(flashCorr);
        }
        flashCorr = StartCoroutine(flashCountdown(duration * 0.4f, duration * 0.4f));
        if (exitCorr != null)
        {
            StopCoroutine(exitCorr);
        }
        // For duration 1, it fades in over 0–0.2 s, holds until 0.4 s, fades out over 0.4–0.8 s,
        // and the renderer is disabled at 0.8 s.
        exitCorr = StartCoroutine(exitCountdown((duration * 0.4f) + (duration * 0.4F)));
    }

    IEnumerator exitCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        spriteRenderer.enabled = false;
    }

    IEnumerator flashCountdown(float time, float duration)
    {
        yield return new WaitForSeconds(time);
        spriteRenderer.DOFade(0, duration);
    }
}
