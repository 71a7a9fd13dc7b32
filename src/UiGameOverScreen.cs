/*
 * Fills the game-over screen with the score and coin counts, the daily-challenge bonus and the
 * choice between the bottom buttons and an ad countdown. Each enable resets both counters to zero
 * and refreshes the challenge button. setGameOver stores the coin total that the rewarded-ad panel
 * and the doubling display later reuse, and it records whether the next step opens the unlocks
 * with the tutorial.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Advertisements;

public class UiGameOverScreen : UiScreen
{
    public UiTextCountToValue textScoreValue;
    public UiTextCountToValue textCoinValue;
    public DailyChallengeCompleted dailyChallengeCompleted;
    public UiDailyChallengeButton challengeBtn;
    public GameObject bottomButtons, bottomAdCountdown, doubleCoinsButton;
    public UiTextCountdownSeconds adsCountdown;
    bool isPurchasingTutorial;

    public GameObject tutorialOverlay;

    /// <summary>
    /// Coins from the last setGameOver call. This is the base amount for the rewarded-ad panel and
    /// for doubling.
    /// </summary>
    int savedCoinAmount;

    protected override void SecondOnEnable()
    {
        textScoreValue.setValue(0);
        textCoinValue.setValue(0);

        setDailyChallenge();

        isPurchasingTutorial = false;
    }

    public void setGameOver(int score, int coins, int bonusCoins, bool isShowingAd, bool isTutorial)
    {
        // Compared before savedCoinAmount is overwritten, so it tells whether this call has the
        // same coin total as the previous one.
        bool sameAmount = (savedCoinAmount == coins);

        textScoreValue.setValue(score);
        textCoinValue.setValue(coins);


        savedCoinAmount = coins;
        if (bonusCoins > 0)
        {
            dailyChallengeCompleted.gameObject.SetActive(true);
            dailyChallengeCompleted.setText(bonusCoins);
        }
        else
        {
            dailyChallengeCompleted.gameObject.SetActive(false);
        }

        bottomButtons.SetActive(!isShowingAd);
        bottomAdCountdown.SetActive(isShowingAd);
        doubleCoinsButton.SetActive(false);
        // The double-coins offer needs no ad in progress, an available rewarded ad, no daily bonus
        // and a coin total that differs from the previous call.
        if (!isShowingAd && Singleton<AdManager>.Instance.canShowRewardedAd() && bonusCoins == 0 && !sameAmount)
            doubleCoinsButton.SetActive(true);

        tutorialOverlay.SetActive(isTutorial);
        isPurchasingTutorial = isTutorial;
    }

    public void setDailyChallenge()
    {
        // The button is hidden only when no challenge is active and no new one can be requested.
        if (Singleton<DailyChallengeManager>.Instance.getCurrentChallenge() == null && !Singleton<DailyChallengeManager>.Instance.canRequestNewChallenge())
        {
            challengeBtn.gameObject.SetActive(false);
        }
        else
        {
            challengeBtn.gameObject.SetActive(true);
        }
    }

    public void AdFinishedShowing()
    {
        bottomButtons.SetActive(true);
        bottomAdCountdown.SetActive(false);
    }

    public void RewardedAdButton()
    {
        doubleCoinsButton.SetActive(false);
        Singleton<UIManager>.Instance.displayRewardedAdPanel(savedCoinAmount);
    }

    public void displayDoubleCoins()
    {
        // Moves the coin label to twice the saved amount, for example from 40 to 80.
        textCoinValue.changeValue(savedCoinAmount * 2);
    }

    public void displayUnlockScreen()
    {

        if (isPurchasingTutorial)
        {
            Singleton<UIManager>.Instance.displayUnlocksWithTutorial();
        }
        else
        {
            Singleton<UIManager>.Instance.displayUnlocks();
        }
    }
}
