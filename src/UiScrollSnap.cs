/*
 * Snaps a horizontal ScrollRect's content to whole pages. setUp must run before Update divides by
 * the page width, which is the UIManager's rect width times the scroll group's child width
 * multiplier plus its spacing. Each frame the content x is rounded to a page boundary. Once no
 * drag or scrollForDuration cooldown is active, the content lerps there at a rate that grows over
 * time, and the page index goes to the level selection panel.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(ScrollRect))]
public class UiScrollSnap : MonoBehaviour, IBeginDragHandler, IEndDragHandler {

    public RectTransform scrollContent;
    public UiLevelSelectionPanel levelSelectionPanel;
    public UiHorizontalScrollGroup scrollGroup;

    private float screenWidthMultiplier = 1.0f;
    private float screenWidth;
    public float snappedItem = 0f;

    public bool isScrolling = false;

    private float lastXPos = 99999f;
    private float spacing = 0f;

    [Range(0f, 1f)]
    public float smoothening;

    public float timeEasingFactor;
    public float timeToScrollStart;

    public float timeSinceScrolling = 0f;

    private float scrollCooldownTimer = 0f;


    private void Start() {
        
    }

    public void setUp() {
        spacing = scrollGroup.spacing;
        screenWidthMultiplier = scrollGroup.childWidthMultiplier;
        screenWidth = Singleton<UIManager>.Instance.GetComponent<RectTransform>().rect.width * screenWidthMultiplier + spacing;
    }

    public void OnBeginDrag(PointerEventData data) {
        isScrolling = true;
    }

    public void OnEndDrag(PointerEventData data) {
        // The timer must start above zero because it grows by a multiple of itself; at 0 only the
        // timeEasingFactor term would advance it.
        timeSinceScrolling = 0.01f;
        isScrolling = false;
    }

    public void scrollForDuration(float duration) {
        scrollCooldownTimer = duration;
    }

    private void Update() {
        // While the cooldown set by scrollForDuration runs, snapping is suspended as if the user
        // were dragging.
        if(scrollCooldownTimer > 0) {
            isScrolling = true;
            scrollCooldownTimer -= Time.deltaTime;
            if (scrollCooldownTimer <= 0) isScrolling = false;
        }
        if (isScrolling || !isScrolling) {
            // The timer grows by its own value times 3 per second plus a linear term, and stops
            // growing past 1 plus timeToScrollStart; this caps the lerp factor near smoothening.
            if (timeSinceScrolling < 1f + timeToScrollStart) { timeSinceScrolling += timeSinceScrolling * Time.deltaTime * 3f + timeEasingFactor * Time.deltaTime; }

            //get modulo of current pos with screen width -> if >width/2 then remove the remainder and screenwidth (to overshoot) else remove the remainder only
            if (Mathf.Abs(scrollContent.anchoredPosition.x % screenWidth) > screenWidth / 2) { snappedItem = scrollContent.anchoredPosition.x - (screenWidth + scrollContent.anchoredPosition.x % screenWidth); } else { snappedItem = scrollContent.anchoredPosition.x - (scrollContent.anchoredPosition.x % screenWidth); }

            // Snapping waits until timeToScrollStart has passed and nothing is scrolling; the lerp
            // factor rises as the timer grows.
            if (timeSinceScrolling > timeToScrollStart && !isScrolling) {
                scrollContent.anchoredPosition = new Vector2(Mathf.Lerp(scrollContent.anchoredPosition.x, snappedItem, smoothening * (timeSinceScrolling - timeToScrollStart)), scrollContent.anchoredPosition.y);
            }
            // With a page width of 1000 and x = -1600, the remainder -600 is over half a page, so
            // snappedItem is -1600 - 400 = -2000, index 2. At x = -1400 the result is -1000, index
            // 1.
            levelSelectionPanel.setIndex(Mathf.RoundToInt(Mathf.Abs(snappedItem / screenWidth)));
        }
        
        lastXPos = scrollContent.anchoredPosition.x;

    }
}
