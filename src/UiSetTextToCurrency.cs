/*
 * Shows MainManager's currency in a counter. On enable and start the counter climbs silently from
 * zero; refreshCurrentCoins counts from the last goal to the new amount, with sound.
 */
using UnityEngine.Purchasing;
using UnityEngine;
using UnityEngine.UI;

public class UiSetTextToCurrency : MonoBehaviour {

    public UiTextCountToValue txt;

    // Use this for initialization
    private void OnEnable() {
        updateCurrentCoins();
    }
	void Start () {
        updateCurrentCoins();
	}
	
	public void updateCurrentCoins () {
        txt.setValueSilent(Singleton<MainManager>.Instance.getCurrency());
        Debug.Log("Setting coins to: " + Singleton<MainManager>.Instance.getCurrency());
    }

    public void refreshCurrentCoins() {
        txt.changeValue(Singleton<MainManager>.Instance.getCurrency());
    }
}
