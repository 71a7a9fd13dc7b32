/*
 * Counts a Text down once per second from startValue to 0 and restarts on every enable. Each
 * coroutine step waits a second, starts the next step with one less, then writes its new number.
 * timeLeft holds the current step's value; PauseCountdown stops the step and ContinueCountdown
 * restarts from timeLeft.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class UiTextCountdownSeconds : MonoBehaviour {

    public Text txt;
    public string prefix;
    public string postfix;

    public int startValue = 3;

    Coroutine countDownCor;
    public int timeLeft;

    // Use this for initialization
    void OnEnable () {
        ResetCountdown();
    }
	
    public void PauseCountdown() {
        if(countDownCor != null) StopCoroutine(countDownCor);
    }

    public void ContinueCountdown() {
        countDownCor = StartCoroutine(countDown(timeLeft));
    }

    public void ResetCountdown() {
        txt = GetComponent<Text>();
        txt.text = prefix + startValue + postfix;
        countDownCor = StartCoroutine(countDown(startValue));
    }

    IEnumerator countDown(int time) {
        timeLeft = time;
        int t = 0;
        if (time > 0) {
            yield return new WaitForSeconds(1f);
            time--;
            t = time;
            // The next step begins waiting right away. Starting from 3, the text reads 2 after one
            // second and 0 after three.
            countDownCor = StartCoroutine(countDown(time));
        }
        txt.text = prefix + t + postfix;
        yield break;
    }
}
