/*
 * Presents a story chapter as paragraphs the player steps through. Initialize clones one text per
 * string into the layout container. Only the first clone is active, with a slow, delayed fade, and
 * the container is hidden for a second. Each nextStoryText call reveals the next paragraph. Once
 * all are shown, the next call fades the screen out, resumes the pause manager, destroys the
 * clones and deactivates the screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiScrStory : UiScreen {

    public Text title;
    public UiFadeInText storyTextComponent;
    public VerticalLayoutGroup textContainer;
    public UiFadeInEverything fader;

    /// <summary>
    /// Index of the next paragraph to reveal; it equals the list count once every paragraph is
    /// visible.
    /// </summary>
    private int atStoryNumber;
    private List<UiFadeInText> InstantiatedStoryTexts = new List<UiFadeInText>();

    private bool showingHint = false;

    private void Awake() {
        fader = GetComponent<UiFadeInEverything>();
    }

    public void Initialize(int chapterNumber, List<string> texts, bool showHint) {
        showingHint = showHint;

        title.text = "Lost Note " + chapterNumber;

        destroyAllCurrentInfoTexts();
        atStoryNumber = 0;

        int i = 0;

        foreach(string text in texts) {
            UiFadeInText newUiText = Instantiate(storyTextComponent, Vector3.zero, Quaternion.identity, textContainer.transform);

            newUiText.GetComponent<Text>().text = text;
            InstantiatedStoryTexts.Add(newUiText);

            // Only the first paragraph starts visible, fading in over 2 seconds after a 1 second
            // delay; the rest are inactive with no delay, so each appears at once when revealed.
            if (i == 0) { newUiText.duration = 2f; newUiText.delay = 1f; newUiText.gameObject.SetActive(true); } else { newUiText.delay = 0; newUiText.gameObject.SetActive(false); }

            i++;
            
        }
        reloadText();
    }


    public void nextStoryText() {
        if(atStoryNumber >= InstantiatedStoryTexts.Count) {
            Disable(); //doesnt work if just present in update cycle
        } else {
            // A tap during the first paragraph's fade completes the fade instead of advancing. A
            // tap after the fade steps past index 0 and recurses to reveal index 1. With three
            // paragraphs, three taps after the fade show index 1, then index 2, then close the
            // screen.
            if(atStoryNumber == 0) {
                if (InstantiatedStoryTexts[atStoryNumber].isFading) {
                    InstantiatedStoryTexts[atStoryNumber].forceEnable();
                } else {
                    atStoryNumber++;
                    nextStoryText();
                }

            } else {
                InstantiatedStoryTexts[atStoryNumber].gameObject.SetActive(true);
                atStoryNumber++;
            }
        }

        Singleton<AudioManager>.Instance.PlayUiSound(1);

        
    }

    public void Disable() {
        fader.fadeOut(0.35f);
        StartCoroutine(DisableAfterFading(0.35f));
    }

    private void reloadText() {
        Debug.Log("RELOADING TEXT");
        textContainer.gameObject.SetActive(false);
        StartCoroutine(reloadAfterOneSecond(1f));
    }
    IEnumerator reloadAfterOneSecond(float time) {
        yield return new WaitForSeconds(time);
        textContainer.gameObject.SetActive(true);
    }

    IEnumerator DisableAfterFading(float time) {
        // Resume is called 0.1 seconds before the fade ends. The clones are then destroyed and the
        // object deactivated, which is what the overworld screen's Update checks for.
        yield return new WaitForSeconds(time-0.1f);

        Singleton<PauseManager>.Instance.Resume();

        yield return new WaitForSeconds(0.1f);

        destroyAllCurrentInfoTexts();
        Debug.Log("DISABLING STORY");
        gameObject.SetActive(false);
    }

    private void destroyAllCurrentInfoTexts() {
        if(InstantiatedStoryTexts.Count > 0) {
            foreach(UiFadeInText text in InstantiatedStoryTexts) {
                Destroy(text.gameObject);
            }
        }
        // A fresh list replaces the old one, so the destroyed clones are no longer referenced.
        InstantiatedStoryTexts = new List<UiFadeInText>();
    }
}
