/*
 * Game-over button that starts the disable-ads purchase, pausing the ad coroutine and countdown,
 * once per enabling and only when IAPManager is initialized.
 */
using UnityEngine;

public class DisableAdsGameOverButton : MonoBehaviour
{
    bool hasClicked;

    public UiTextCountdownSeconds countdownText;

	void OnEnable(){
        hasClicked = false;
    }

    public void click()
    {
        if(!hasClicked && Singleton<IAPManager>.Instance.IsInitialized()){
            Singleton<IAPManager>.Instance.BuyDisableAds(true);
            Singleton<AdManager>.Instance.PauseAdsCoroutine();
            countdownText.PauseCountdown();
            hasClicked = true;
        }
    }
}
