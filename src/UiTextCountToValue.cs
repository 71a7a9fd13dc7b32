/*
 * Animates a numeric Text toward a target with a ticking sound. setValue and setValueSilent show
 * 0, then wait delay seconds before Update may count. setValueInstant jumps straight to the value,
 * and changeValue counts at once from the previous goal to a new one. Update moves currentValue
 * toward goalValue by steps that grow with the remaining distance and clamps at the goal. On
 * arrival it stops the loop sound and, unless silent, plays a finishing sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UiTextCountToValue : MonoBehaviour {

    public Text text;
    public float delay = 0.5f;
    public float speed = 0.01f;
    public string endString = string.Empty;

    private float currentValue;
    private int displayValue;

    private int goalValue;


    private bool canCount = false;
    private bool silently = false;
    /// <summary>
    /// This is a fifth of the starting distance for delayed counts and the whole distance for
    /// changeValue; it adds a constant per-second term to each step.
    /// </summary>
    private float startValueDiff;
    private bool hasFinishedTicking = false;


    public void setValue(int value) {
        // A zero target only resets the text; the counting fields keep their previous values.
        if (value == 0) {
            resetText();
        } else {
            canCount = false;
            currentValue = 0;
            goalValue = value;
            text.text = 0 + endString;

            // A value of 500 gives 100 here, which adds about 100 / 110 * 60, or 55, units per
            // second.
            startValueDiff = Mathf.Abs(goalValue - currentValue) * 0.2f;

            silently = false;

            StartCoroutine(enterCountdown(delay,true));
        }
        
    }

    public void setValueSilent(int value)
    {
        if (value == 0) {
            resetText();
        } else {
            canCount = false;
            currentValue = 0;
            goalValue = value;
            text.text = 0 + endString;

            startValueDiff = Mathf.Abs(goalValue - currentValue) * 0.2f;

            silently = true;

            // Silent counts start without the loop sound and skip the finishing sound.
            StartCoroutine(enterCountdown(delay,false));
        }
    }

    public void setValueInstant(int value)
    {
        if (value == 0) {
            resetText();
        } else {
            canCount = false;
            currentValue = value;
            goalValue = value;
            text.text = value + endString;
        }
    }

    public void changeValue(int value)
    {
        // Counting continues from the previous goal rather than from the value on screen, so an
        // unfinished count jumps to its old goal first.
        currentValue = goalValue;
        goalValue = value;

        canCount = true;
        hasFinishedTicking = false;

        startValueDiff = Mathf.Abs(goalValue - currentValue);

        silently = false;

        Singleton<AudioManager>.Instance.PlayUiSoundUntilStop(6);
    }

    public void enableCounting() {
        
    }

    /// <summary>
    /// Stopping the loop sound on disable keeps it from playing after the counter is hidden
    /// mid-count.
    /// </summary>
    private void OnDisable() {
        Singleton<AudioManager>.Instance.StopUiSound(6);
    }

    void Awake () {
        text = GetComponent<Text>();
    }
	
	// Update is called once per frame
	void Update () {

        if(goalValue != currentValue && canCount) {
            float diff = Mathf.Abs(goalValue - currentValue);
            if (goalValue > currentValue) {
                // Each frame adds a distance term, 1 unit, the startValueDiff term and a quarter
                // of diff times speed. With speed 0.01 and diff 1000, that is about 12.6 * 40 * dt
                // + 1 + 2.5 plus the start term.
                currentValue += (Mathf.Pow(diff * speed, 1.1f) * 40f * Time.deltaTime + 1f + ((startValueDiff / 110f )            * 60f * Time.deltaTime) + (diff * speed * 0.25f));
                if (currentValue > goalValue) { currentValue = goalValue; }
                displayValue = (int)currentValue;
                text.text = displayValue.ToString() + endString;
            } else if (goalValue < currentValue) {

                // Counting down uses 60 instead of 40 in the distance term, so it runs faster than
                // counting up.
                currentValue -= (Mathf.Pow(diff * speed, 1.1f) * 60f * Time.deltaTime + 1f + ((startValueDiff / 110f)              * 60f * Time.deltaTime) + (diff * speed * 0.25f));
                if (currentValue < goalValue) { currentValue = goalValue; }
                displayValue = (int)currentValue;
                text.text = displayValue.ToString() + endString;
            }
        }

        // hasFinishedTicking makes the end sounds run once per count; each count start resets it.
        if(goalValue == currentValue && !hasFinishedTicking) {
            hasFinishedTicking = true;
            Singleton<AudioManager>.Instance.StopUiSound(6);
            if(!silently) { Singleton<AudioManager>.Instance.PlayUiSound(7); }
        }
    }

    public void resetText() {
        text.text = 0 + endString;
    }

    IEnumerator enterCountdown(float time, bool wSound) {
        yield return new WaitForSeconds(time);
        canCount = true;

        hasFinishedTicking = false;
        if(wSound) { Singleton<AudioManager>.Instance.PlayUiSoundUntilStop(6); }
    }
}
