/*
 * Level win screen. Its counters are blanked on enable, setGameOver counts score to 1 and coins to
 * the given amount, and Continue completes the level through GamePlayManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiWinLevelScreen : UiScreen {

    public UiTextCountToValue textScoreValue;
    public UiTextCountToValue textCoinValue;

    protected override void SecondOnEnable() {
        textScoreValue.resetText();
        textCoinValue.resetText();
    }

    public void setGameOver(int coins) {
        textScoreValue.setValue(1);
        textCoinValue.setValue(coins);
    }

    public void Continue() {
        Singleton<GamePlayManager>.Instance.completeCurrentLevel();
    }
}
