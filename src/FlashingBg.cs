using UnityEngine;
using System.Collections;
using DG.Tweening;

[RequireComponent(typeof(SpriteRenderer))]
public class FlashingBg : MonoBehaviour {
    private SpriteRenderer sprite;
    private Coroutine flashCorr, exitCorr;



	void Awake () {
        sprite = GetComponent<SpriteRenderer>();        
	}

    void OnEnable()
    {
        sprite.enabled = false;
    }
    public void setFlash(float amount, float duration)
    {
        sprite.enabled = true;
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
        sprite.DOKill();
        sprite.DOFade(amount, duration * 0.2f);
        if (flashCorr != null)
        {
            StopCoroutine(flashCorr);
        }
        flashCorr = StartCoroutine(flashCountdown(duration * 0.4f, duration * 0.4f));
        if (exitCorr != null)
        {
            StopCoroutine(exitCorr);
        }
        exitCorr = StartCoroutine(exitCountdown((duration * 0.4f) + (duration * 0.4F)));
    }

    IEnumerator exitCountdown(float time)
    {
        yield return new WaitForSeconds(time);
        sprite.enabled = false;
    }

    IEnumerator flashCountdown(float time, float duration)
    {
        yield return new WaitForSeconds(time);
        sprite.DOFade(0, duration);
    }
}
