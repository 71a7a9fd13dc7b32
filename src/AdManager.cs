/*
 * Shows ads through Unity Ads. After a game over, unless ads are disabled, every few games an
 * interstitial follows a countdown as long as the game-over screen's ad countdown, and the screen
 * gets its buttons back when it ends. The no-ads button pauses that countdown; a failed no-ads
 * purchase lets it go on. A rewarded ad watched to the end adds its bonus coins.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;

public class AdManager : Singleton<AdManager>
{
    public string gameID = "1000000";
    public string interstitialPlacement = "video";
    public string rewardedPlacement = "rewardedVideo";
    public int gamesBetweenAds = 3;

    private int gamesSinceAd;
    private Coroutine adCoroutine;

    void Start()
    {
        Advertisement.Initialize(gameID);
    }

    //returns whether an ad was started
    public bool AdTrigger()
    {
        if (Singleton<MainManager>.Instance.isAdsDisabled() || !Advertisement.IsReady(interstitialPlacement))
        {
            return false;
        }
        gamesSinceAd++;
        if (gamesSinceAd < gamesBetweenAds)
        {
            return false;
        }
        gamesSinceAd = 0;
        adCoroutine = StartCoroutine(showAdAfter(Singleton<UIManager>.Instance.scrGameOver.adsCountdown.startValue));
        return true;
    }

    public void PauseAdsCoroutine()
    {
        if (adCoroutine != null)
        {
            StopCoroutine(adCoroutine);
        }
    }

    //goes on for the seconds the game-over screen's ad countdown has left
    public void ContinueAdsCoroutine()
    {
        adCoroutine = StartCoroutine(showAdAfter(Singleton<UIManager>.Instance.scrGameOver.adsCountdown.timeLeft));
    }

    IEnumerator showAdAfter(float time)
    {
        yield return new WaitForSeconds(time);
        Advertisement.Show(interstitialPlacement, new ShowOptions { resultCallback = result => Singleton<UIManager>.Instance.GameOverAdEnded() });
    }

    public bool canShowRewardedAd()
    {
        return Advertisement.IsReady(rewardedPlacement);
    }

    public void ShowRewardedAd(int bonus)
    {
        Advertisement.Show(rewardedPlacement, new ShowOptions { resultCallback = result =>
        {
            if (result == ShowResult.Finished)
            {
                Singleton<MainManager>.Instance.addCurrencyAsReward(bonus);
                Singleton<UIManager>.Instance.scrGameOver.displayDoubleCoins();
            }
        } });
    }
}
