/*
 * Uses the same hover, press and release offsets as ButtonAnimations, but uses rect, startPos and
 * busy inherited from delayedEntry. No movement is started while busy. Press and hover also
 * require the button to be interactable, so a locked button does not react.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonAnimationsWithDelay : delayedEntry,
IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    Image buttonImage;
    Animator buttonAnimator;
    UnityEngine.UI.Button button;

	public void Awake(){
        rect = gameObject.GetComponent<RectTransform>();

        startPos = rect.anchoredPosition;
        button = GetComponent<UnityEngine.UI.Button>();
        buttonImage = GetComponent<Image>();
        buttonAnimator = GetComponent<Animator>();
    }

    public void OnPointerDown(PointerEventData data)
    {
        // Interactable is checked only for press and hover. Release and exit can still return a
        // button that became non-interactable to rest.
        if (!busy && button.interactable)
        {
            Pressed();
        }
    }

    public void OnPointerUp(PointerEventData data)
    {
        if (!busy)
            Normal();
        // The click sound plays even while busy or when the button is not interactable.
        Singleton<AudioManager>.Instance.PlayUiSound(0);
    }

    public void OnPointerEnter(PointerEventData data)
    {
        if (!busy && button.interactable)
        {
            Highlighted();
        }
    }

    public void OnPointerExit(PointerEventData data)
    {
        if (!busy)
            Normal();
    }

    public void Normal()
    {
        rect.DOKill();
        rect.DOAnchorPosY(startPos.y, .2f);
    }

    public void Highlighted()
    {
        rect.DOKill();
        rect.DOAnchorPosY(startPos.y + 5, .1f);
    }

    public void Pressed()
    {
        rect.DOKill();
        rect.DOAnchorPosY(startPos.y - 20, .2f);
    }

    public void Disabled()
    {
        buttonImage.color = Color.gray;
    }
}
