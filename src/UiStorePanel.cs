using System.Collections.Generic;
using UnityEngine;

public class UiStorePanel : MonoBehaviour {

    public UiConsumableIAPItem itemPrefab;
    public Transform itemContainer;
    public UiPanel panel;

    List<UiConsumableIAPItem> items = new List<UiConsumableIAPItem>();

    private void OnEnable() {
        bool isInitied = Singleton<IAPManager>.Instance.IsInitialized();

        if (isInitied && items.Count == 0) {
            foreach (PurchasableObject o in Singleton<IAPManager>.Instance.consumables) {
                UiConsumableIAPItem uiO = Instantiate(itemPrefab, itemContainer);

                uiO.Initialize((int)o.currencyAmount, Singleton<IAPManager>.Instance.getLocalizedPrize(o.purchasingID), "Unlock more upgrades!", o.purchasingID);
                items.Add(uiO);
            }
        } else if(!isInitied) {
            Singleton<UIManager>.Instance.activateInfoPanel("Store error", "In App Purchaser not initialized");
        }
    }

    private void Update() {
        
    }
}
