/*
 * Animates a UI button vertically with DOTween, relative to a rest position captured in Awake. It
 * moves up 5 on hover, down 20 on press, and back to rest on release or exit. Every release also
 * plays UI sound 0. Each state first kills running tweens on the rect so only one tween moves it
 * at a time.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class ButtonAnimations : MonoBehaviour,
IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{
    Image buttonImage;
    Animator buttonAnimator;
    UnityEngine.UI.Button button;
    RectTransform rect;

    Vector2 startPos;

	public void Awake(){
        rect = gameObject.GetComponent<RectTransform>();

        startPos = rect.anchoredPosition;
        button = GetComponent<UnityEngine.UI.Button>();
        buttonImage = GetComponent<Image>();
        buttonAnimator = GetComponent<Animator>();
    }

    public void OnPointerDown(PointerEventData data)
    {
        Pressed();
    }

    public void OnPointerUp(PointerEventData data)
    {
        Normal();
        Singleton<AudioManager>.Instance.PlayUiSound(0);
    }

    public void OnPointerEnter(PointerEventData data)
    {
        Highlighted();
    }

    public void OnPointerExit(PointerEventData data)
    {
        Normal();
    }

    public void Normal()
    {
        // Without DOKill, a press tween and a return tween could run together and leave the button
        // off its rest height.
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
        transform.DOLocalMoveY(startPos.y - 20, .2f);
        rect.DOAnchorPosY(startPos.y - 20, .2f);
    }

    public void Disabled()
    {
        buttonImage.color = Color.gray;
    }

    /// <summary>
    /// Recapture the rest position if layout moves the button after Awake. Otherwise the animations
    /// return it to the old spot.
    /// </summary>
    public void setStartPos()
    {
        startPos = rect.anchoredPosition;
    }
    public void setStartPos(Vector2 pos)
    {
        startPos = pos;
    }
}
