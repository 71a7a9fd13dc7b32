/*
 * Fills the daily challenge panel from DailyChallengeManager's current challenge and progress,
 * each time the panel is enabled and after a new challenge is requested. The progress text is
 * moved down and the panel is grown by the description's preferred height, so longer descriptions
 * push the content lower. The request button is shown only when the manager allows a new
 * challenge.
 */
using UnityEngine;
using UnityEngine.UI;

public class DailyChallengePanel : MonoBehaviour
{
    public Text textDescription;
    public Text textValue;
    public Text rewardValue;

    public Button newChallengeButton;
    public Text textButton;
    public RectTransform rt;

    DailyChallengeManager.DailyChallenge currentChallenge;

    int numberOfRows = 1;

    // Use this for initialization
    void Awake()
    {

    }

    void OnEnable()
    {
        updatePanel();
    }


    void updatePanel()
    {
        // Null also covers a challenge whose target is 0, which the manager reports as none.
        currentChallenge = DailyChallengeManager.Instance.getCurrentChallenge();

        if (currentChallenge != null)
        {
            textValue.gameObject.SetActive(true);

            textDescription.text = currentChallenge.Description();
            rewardValue.text = currentChallenge.reward.ToString();

            // Read after the description text is set, so it reflects the new text and drives the
            // offsets below.
            float textHeight = textDescription.preferredHeight;

            textValue.text = DailyChallengeManager.Instance.getProgress() + " / " + currentChallenge.completionValue;

            // The progress text sits 130 units below its anchor plus the description height; a
            // 40-high description places it at -170.
            RectTransform tv = textValue.GetComponent<RectTransform>();

            //HARDCODED VALUES!!!!!! btw
            tv.anchoredPosition = new Vector2(tv.anchoredPosition.x, (-130 - textHeight));

            // The panel is 455 plus the text height with the button and 315 without it; a 40-high
            // description gives 495 or 355.
            if (DailyChallengeManager.Instance.canRequestNewChallenge())
            {
                newChallengeButton.gameObject.SetActive(true);

                newChallengeButton.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 42);
                // ButtonAnimations receives the same position as its start point, matching the
                // position just set.
                newChallengeButton.GetComponent<ButtonAnimations>().setStartPos(new Vector2(0, 42));

                textButton.text = "Request new challenge";

                rt.sizeDelta = new Vector2(rt.sizeDelta.x, 455 + textHeight);
            }
            else
            {
                newChallengeButton.gameObject.SetActive(false);

                rt.sizeDelta = new Vector2(rt.sizeDelta.x, 315 + textHeight);
            }

        }
        else
        {

            textDescription.text = "Get a reward for taking a daily challenge!";
            textValue.text = string.Empty;

            textValue.gameObject.SetActive(false);

            // When there is no challenge and none can be requested yet, the button visibility and
            // panel height stay as they were.
            if (DailyChallengeManager.Instance.canRequestNewChallenge())
            {
                newChallengeButton.gameObject.SetActive(true);
                textButton.text = "Get a daily challenge";


                rt.sizeDelta = new Vector2(rt.sizeDelta.x, 400);
            }
        }
    }

    /// <summary>
    /// The panel is refreshed whether or not the manager accepted the request.
    /// </summary>
    public void requestNewChallenge()
    {
        DailyChallengeManager.Instance.requestNewChallenge();
        updatePanel();
    }
}
