using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;


#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.Advertisements;
#endif

public class UiWatchAdPanel : UiPanel {

    public Text bonusAmountText;
    private int bonusAmount;

    public void setUp(int bonus) {
        bonusAmount = bonus;
        bonusAmountText.text = "+" + bonusAmount;
    }
    
    public void RequestRewardedAd() {
        Singleton<AdManager>.Instance.ShowRewardedAd(bonusAmount);
        Exit();
    }
}
