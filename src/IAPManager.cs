/*
 * Purchases through Unity IAP. At Start it initialises the store with the coin packs, the no-ads
 * product and one level-unlock product per level. A completed purchase adds the coins and shows the
 * coin reward, disables ads (giving the game over screen its buttons back when bought from its ad
 * countdown), or unlocks the level; a failed one tells the player on the info panel, and a failed
 * no-ads purchase from the game over lets its ad countdown go on.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// Unity IAP calls back into this object, as the listener passed to UnityPurchasing.Initialize,
/// through OnInitialized, OnInitializeFailed, ProcessPurchase and OnPurchaseFailed.
/// </summary>
public class IAPManager : Singleton<IAPManager>, IStoreListener
{
    /// <summary>
    /// Each pack's purchasingID is registered as a consumable product, and ProcessPurchase matches
    /// bought IDs against these to add that pack's currencyAmount.
    /// </summary>
    public List<PurchasableObject> consumables = new List<PurchasableObject>();
    public string noAdsID = "noads";
    /// <summary>
    /// Prefix of the per-level products: level 2 is sold as unlocklevel2, and ProcessPurchase
    /// parses the number after the prefix back into the level.
    /// </summary>
    public string unlockLevelID = "unlocklevel";

    /// <summary>
    /// Both are set only by OnInitialized; IsInitialized treats the store as ready once both are
    /// non-null.
    /// </summary>
    private IStoreController storeController;
    private IExtensionProvider storeExtensions;
    /// <summary>
    /// Set by BuyDisableAds and cleared when that no-ads purchase completes or fails, so the
    /// game-over follow-up runs at most once per purchase.
    /// </summary>
    private bool buyingNoAdsFromGameOver;

    void Start()
    {
        InitializePurchasing();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }
        ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (PurchasableObject o in consumables)
        {
            builder.AddProduct(o.purchasingID, ProductType.Consumable);
        }
        builder.AddProduct(noAdsID, ProductType.NonConsumable);
        // Reads SpawnManager's level list, so that list must be filled before this Start runs.
        for (int i = 0; i < Singleton<SpawnManager>.Instance.levels.Count; i++)
        {
            builder.AddProduct(unlockLevelID + i, ProductType.NonConsumable);
        }
        // Initialisation is asynchronous: the store is usable only after OnInitialized has stored
        // the controller.
        UnityPurchasing.Initialize(this, builder);
    }

    public bool IsInitialized()
    {
        return storeController != null && storeExtensions != null;
    }

    public string getLocalizedPrice(string id)
    {
        // Needs the store initialised, since storeController stays null until OnInitialized.
        return storeController.products.WithID(id).metadata.localizedPriceString;
    }

    public void BuyProductID(string id)
    {
        // Without a store the purchase is dropped, not queued: the player is told and
        // initialisation is retried, so they must press buy again.
        if (!IsInitialized())
        {
            Singleton<UIManager>.Instance.activateInfoPanel("Store error", "In App Purchaser not initialized");
            InitializePurchasing();
            return;
        }
        storeController.InitiatePurchase(storeController.products.WithID(id));
    }

    public void BuyUnlockLevel(int level)
    {
        BuyProductID(unlockLevelID + level);
    }

    public void BuyDisableAds(bool fromGameOver)
    {
        buyingNoAdsFromGameOver = fromGameOver;
        BuyProductID(noAdsID);
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            InitializePurchasing();
            return;
        }
        // Restored purchases come back through ProcessPurchase like new ones; this callback only
        // reports whether the restore itself succeeded.
        storeExtensions.GetExtension<IAppleExtensions>().RestoreTransactions(result =>
        {
            if (!result)
            {
                Singleton<UIManager>.Instance.activateInfoPanel("Restore failed", "No purchases could be restored.");
            }
        });
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
        storeExtensions = extensions;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("In App Purchaser failed to initialize: " + error);
    }

    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        string id = args.purchasedProduct.definition.id;
        // Packs are checked first, then no-ads, then the level prefix; for unlocklevel3 the prefix
        // is 11 characters, so Substring(11) gives "3" and level 3 is unlocked.
        PurchasableObject pack = consumables.Find(o => o.purchasingID == id);
        if (pack != null)
        {
            Singleton<MainManager>.Instance.addCurrencyAsReward(pack.currencyAmount);
            Singleton<UIManager>.Instance.displayCoinReward();
        }
        else if (id == noAdsID)
        {
            Singleton<MainManager>.Instance.disableAds();
            if (buyingNoAdsFromGameOver)
            {
                buyingNoAdsFromGameOver = false;
                Singleton<UIManager>.Instance.GameOverAdEnded();
            }
        }
        else if (id.StartsWith(unlockLevelID))
        {
            Singleton<MainManager>.Instance.UnlockLevel(int.Parse(id.Substring(unlockLevelID.Length)), false, false);
        }
        // Complete is returned for every ID, so Unity IAP treats each purchase as finished and
        // does not deliver it again.
        return PurchaseProcessingResult.Complete;
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason reason)
    {
        Singleton<UIManager>.Instance.activateInfoPanel("Purchase failed", "The purchase did not go through: " + reason);
        // Only the game-over no-ads purchase resumes: the ad coroutine restarts with the
        // countdown's remaining time, read before the countdown itself continues.
        if (buyingNoAdsFromGameOver && product.definition.id == noAdsID)
        {
            buyingNoAdsFromGameOver = false;
            Singleton<AdManager>.Instance.ContinueAdsCoroutine();
            Singleton<UIManager>.Instance.scrGameOver.adsCountdown.ContinueCountdown();
        }
    }
}
