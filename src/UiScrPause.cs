/*
 * Pause screen whose score and coin counters are zeroed on each enable; setValues then starts
 * counting them up to the given values.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiScrPause : UiScreen {

    public UiTextCountToValue textScoreValue;
    public UiTextCountToValue textCoinValue;

    protected override void SecondOnEnable() {
        textScoreValue.setValue(0);
        textCoinValue.setValue(0);
    }

    public void setValues(int score, int coins) {
        textScoreValue.setValue(score);
        textCoinValue.setValue(coins);
    }
}
