/*
 * Base for UI screens. Every enable first runs the subclass hook, then shows or hides the coin and
 * no-ads overlays according to this screen's flags.
 */
using UnityEngine;

public class UiScreen : MonoBehaviour
{
    public bool currencyIsVisible = false;
    public bool noAdsButtonIsVisible = false;

    // Use this for initialization
    void OnEnable ()
    {
        SecondOnEnable();
        Singleton<UIManager>.Instance.setCoinOverlay(currencyIsVisible, false);
        Singleton<UIManager>.Instance.setNoAdsOverlay(noAdsButtonIsVisible, false);
    }

    // Update is called once per frame
    void Update ()
    {
		
	}

    protected virtual void SecondOnEnable()
    {

    }
}
