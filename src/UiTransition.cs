/*
 * Chapter transition overlay. Initialized fills in the chapter number and title. Exit tells every
 * fade component collected at Start to leave, then after exitCountdownValue seconds deactivates
 * the object and runs the callback from setActionOnFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UiTransition : MonoBehaviour {

    List<UiFadeIn> fadeObjects = new List<UiFadeIn>();
    List<UiFadeInText> fadeTexts = new List<UiFadeInText>();
    List<delayedEntry> delayedObjects = new List<delayedEntry>();

    IEnumerator coroutine;

    public Text chapterNumberText;
    public Text chapterTitle;

    public float exitCountdownValue = 1f;

    System.Action actionOnFinish;

    // Use this for initialization
    void Start () {
        // The lists are filled once at Start, so fade components added afterwards are not faded by
        // Exit.
        fadeObjects.AddRange(GetComponentsInChildren<UiFadeIn>());
        fadeTexts.AddRange(GetComponentsInChildren<UiFadeInText>());
        delayedObjects.AddRange(GetComponentsInChildren<delayedEntry>());
	}

    private void OnEnable() {
        
    }

    public void Initialized(int chapterNumber, string title) {
        chapterNumberText.text = "- Chapter " + chapterNumber + " -";
        chapterTitle.text = title;
    }

    public void Exit() {
        // Fading objects get 0.1 seconds less than the countdown so they finish before
        // deactivation; the default of 1 gives them 0.9.
        if (fadeObjects.Count > 0) { foreach (UiFadeIn f in fadeObjects) { f.Exit(exitCountdownValue-0.1f); } }
        if (fadeTexts.Count > 0) { foreach (UiFadeInText f in fadeTexts) { f.Exit(); } }
        if (delayedObjects.Count > 0) { foreach (delayedEntry f in delayedObjects) { f.Exit(); } }

        coroutine = exitCountdown(exitCountdownValue);
        StartCoroutine(coroutine);
    }

    public void setActionOnFinish(System.Action finishFunction) {
        actionOnFinish = finishFunction;
    }

    /// <summary>
    /// Deactivation comes before the callback, so the callback sees the overlay already inactive.
    /// </summary>
    IEnumerator exitCountdown(float time) {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
        if (actionOnFinish != null) { actionOnFinish(); }
    }
}
