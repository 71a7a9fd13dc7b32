/*
 * Fills the store with one item per IAPManager consumable, showing its currency amount and
 * localized price. This happens on the first enable when purchasing is initialized.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiStorePanel : MonoBehaviour {

    public UiConsumableIAPItem itemPrefab;
    public Transform itemContainer;
    public UiPanel panel;

    List<UiConsumableIAPItem> items = new List<UiConsumableIAPItem>();

    private void OnEnable() {
        bool isInitialized = Singleton<IAPManager>.Instance.IsInitialized();

        // The items.Count check keeps later enables from adding duplicates; if initialization was
        // missing at first, a later enable can still build the list.
        if (isInitialized && items.Count == 0) {
            foreach (PurchasableObject o in Singleton<IAPManager>.Instance.consumables) {
                UiConsumableIAPItem item = Instantiate(itemPrefab, itemContainer);

                item.Initialize(o.currencyAmount, Singleton<IAPManager>.Instance.getLocalizedPrice(o.purchasingID), "Unlock more upgrades!", o.purchasingID);
                items.Add(item);
            }
        } else if(!isInitialized) {
            // Without initialization, no items are created and every enable shows this error
            // panel.
            Singleton<UIManager>.Instance.activateInfoPanel("Store error", "In App Purchaser not initialized");
        }
    }

    private void Update() {
        
    }
}
