/*
 * Runs in-app purchases through Unity IAP for three non-consumable products and passes each
 * purchase on to GameSettings. Start initializes the store once and applies purchases cached in
 * ZPlayerPrefs; the controller is static, so later instances reuse it. OnInitialized stores the
 * controller, reapplies the cache and fills the price labels. ProcessPurchase records an analytics
 * transaction and completes the unlock and ad removal for the product; either full-unlock product
 * also removes ads. The bound UnlockPermanently and RemoveAds strings carry the button text and
 * prices.
 */
using System;
using Galroza.UI.Binding;
using UnityEngine;
using UnityEngine.Purchasing;

public class Purchaser : MonoSingleton<Purchaser>, IStoreListener
{
    /// <summary>
    /// Store product ids. CheckCachePurchases also uses them as ZPlayerPrefs keys and as the value
    /// each key must hold.
    /// </summary>
    public static string kProductFullUpgradeNew = "fullunlock2";
    public static string kProductFullUpgrade = "fullunlock";
    public static string kProductRemoveAds = "removeads";
    /// <summary>
    /// Static, so they outlive this component. IsInitialized requires both to be set, which happens
    /// only in OnInitialized.
    /// </summary>
    static IStoreController m_StoreController;
    static IExtensionProvider m_StoreExtensionProvider;

    public Bindable<string> UnlockPermanently = new Bindable<string>();
    public Bindable<string> RemoveAds = new Bindable<string>();
    static Action<bool> bu;

    void Start()
    {
        // Placeholder label until UpdateText replaces it with the store price after
        // initialization.
        UnlockPermanently.Value = Language.Get("BUTTON_TEXT_BUY");

        if (m_StoreController == null)
        {
            InitializePurchasing();
        }
        // Applies cached purchases without waiting for the store; OnInitialized runs this again
        // once the store is ready.
        CheckCachePurchases();
    }

    public void InitializePurchasing()
    {
        if (IsInitialized())
        {
            return;
        }

        // All three products are registered, including the older full-unlock id. Nothing here buys
        // that id, but ProcessPurchase and the cache still honor it.
        var builder = ConfigurationBuilder.Instance(UnityEngine.Purchasing.StandardPurchasingModule.Instance());

        builder.AddProduct(kProductFullUpgrade, ProductType.NonConsumable);
        builder.AddProduct(kProductRemoveAds, ProductType.NonConsumable);

        builder.AddProduct(kProductFullUpgradeNew, ProductType.NonConsumable);

        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyUpgrade()
    {
        // Sells the newer full-unlock id.
        BuyProductID(kProductFullUpgradeNew);
    }

    public void BuyRemoveAds()
    {
        BuyProductID(kProductRemoveAds);
    }

    /// <summary>
    /// Starts an asynchronous purchase whose outcome arrives later in ProcessPurchase or
    /// OnPurchaseFailed. Before initialization, or for a missing or unavailable product, it only
    /// logs.
    /// </summary>
    void BuyProductID(string productId)
    {
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);

            if (product != null && product.availableToPurchase)
            {
                Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
            }
        }
        else
        {
            Debug.Log("BuyProductID FAIL. Not initialized.");
        }
    }

    public void RestorePurchases()
    {
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }

        // Restore runs only on iOS and macOS players, through the Apple extension; elsewhere it
        // only logs.
        if (Application.platform == RuntimePlatform.IPhonePlayer ||
            Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");

            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();

            apple.RestoreTransactions((result) =>
            {
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }

    /// <summary>
    /// Reads prices from the store controller, so it is called only from OnInitialized and
    /// ProcessPurchase, after the controller is set.
    /// </summary>
    private void UpdateText()
    {
        UnlockPermanently.Value = GetPriceForItem(kProductFullUpgradeNew);
        RemoveAds.Value = Language.Get("BUTTON_REMOVEADS") + " - " + GetPriceForItem(kProductRemoveAds);
    }

    /// <summary>
    /// A cached purchase counts only when its key holds its own product id as the value; for
    /// example, key fullunlock must equal fullunlock. A full unlock from either key also completes
    /// ad removal.
    /// </summary>
    void CheckCachePurchases()
    {
        if (ZPlayerPrefs.HasKey(kProductFullUpgrade))
        {
            if (ZPlayerPrefs.GetString(kProductFullUpgrade).Equals(kProductFullUpgrade))
            {
                MonoSingleton<GameSettings>.Instance.CompleteBuyGame(true, null, kProductFullUpgrade);
                MonoSingleton<GameSettings>.Instance.CompleteBuyRemoveAds(true, null, kProductRemoveAds);
            }
        }

        if (ZPlayerPrefs.HasKey(kProductFullUpgradeNew))
        {
            if (ZPlayerPrefs.GetString(kProductFullUpgradeNew).Equals(kProductFullUpgradeNew))
            {
                MonoSingleton<GameSettings>.Instance.CompleteBuyGame(true, null, kProductFullUpgradeNew);
                MonoSingleton<GameSettings>.Instance.CompleteBuyRemoveAds(true, null, kProductRemoveAds);
            }
        }

        if (ZPlayerPrefs.HasKey(kProductRemoveAds))
        {
            if (ZPlayerPrefs.GetString(kProductRemoveAds).Equals(kProductRemoveAds))
            {
                MonoSingleton<GameSettings>.Instance.CompleteBuyRemoveAds(true, null, kProductRemoveAds);
            }
        }
    }

    /// <summary>
    /// With the store ready, this keeps the controller and extensions, reapplies cached purchases
    /// and shows real prices.
    /// </summary>
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("OnInitialized: PASS");
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
        CheckCachePurchases();
        UpdateText();
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }

    /// <summary>
    /// Matches the product id ordinally, and each known product builds the same analytics
    /// transaction. Unknown ids are only logged, but the labels still refresh and Pending is still
    /// returned.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {

        if (String.Equals(args.purchasedProduct.definition.id, kProductFullUpgrade, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            var googleTransaction = new TransactionHitBuilder();
            googleTransaction.SetAffiliation(Application.platform.ToString());
            googleTransaction.SetRevenue((double)args.purchasedProduct.metadata.localizedPrice);
            // Tax is recorded as 30% of the localized price: a price of 2.99 gives 0.897.
            googleTransaction.SetTax((double)args.purchasedProduct.metadata.localizedPrice * 0.30);
            googleTransaction.SetTransactionID(args.purchasedProduct.transactionID);
            googleTransaction.SetShipping(0);
            googleTransaction.SetCurrencyCode(args.purchasedProduct.metadata.isoCurrencyCode);


            MonoSingleton<GameSettings>.Instance.CompleteBuyGame(true, googleTransaction, kProductFullUpgrade);
            MonoSingleton<GameSettings>.Instance.CompleteBuyRemoveAds(true, googleTransaction, kProductRemoveAds);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductFullUpgradeNew, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            var googleTransaction = new TransactionHitBuilder();
            googleTransaction.SetAffiliation(Application.platform.ToString());
            googleTransaction.SetRevenue((double)args.purchasedProduct.metadata.localizedPrice);
            googleTransaction.SetTax((double)args.purchasedProduct.metadata.localizedPrice * 0.30);
            googleTransaction.SetTransactionID(args.purchasedProduct.transactionID);
            googleTransaction.SetShipping(0);
            googleTransaction.SetCurrencyCode(args.purchasedProduct.metadata.isoCurrencyCode);


            MonoSingleton<GameSettings>.Instance.CompleteBuyGame(true, googleTransaction, kProductFullUpgradeNew);
            MonoSingleton<GameSettings>.Instance.CompleteBuyRemoveAds(true, googleTransaction, kProductRemoveAds);
        }
        else if (String.Equals(args.purchasedProduct.definition.id, kProductRemoveAds, StringComparison.Ordinal))
        {
            Debug.Log(string.Format("ProcessPurchase: PASS. Product: '{0}'", args.purchasedProduct.definition.id));

            var googleTransaction = new TransactionHitBuilder();
            googleTransaction.SetAffiliation(Application.platform.ToString());
            googleTransaction.SetRevenue((double)args.purchasedProduct.metadata.localizedPrice);
            googleTransaction.SetTax((double)args.purchasedProduct.metadata.localizedPrice * 0.30);
            googleTransaction.SetTransactionID(args.purchasedProduct.transactionID);
            googleTransaction.SetShipping(0);
            googleTransaction.SetCurrencyCode(args.purchasedProduct.metadata.isoCurrencyCode);

            MonoSingleton<GameSettings>.Instance.CompleteBuyRemoveAds(true, googleTransaction, kProductRemoveAds);
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }

        UpdateText();
        return PurchaseProcessingResult.Pending;
    }

    /// <summary>
    /// Falls back to the literal "Buy" when the id is not found. m_StoreController must already be
    /// set.
    /// </summary>
    public string GetPriceForItem(string itemCode)
    {
        var product = m_StoreController.products.WithID(itemCode);
        if (product == null)
        {
            Debug.LogError("Couldn't fetch price for store item with id: " + itemCode);
            return "Buy";
        }
        return product.metadata.localizedPriceString;
    }

    /// <summary>
    /// Logs the failure reason to analytics and the console; no state changes.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        MonoSingleton<GameSettings>.Instance.GetGoogleAnalytics().LogEvent(new EventHitBuilder().SetEventCategory("Game Purchase Failed").SetEventAction("Failed Purchase: " + failureReason.ToString()));
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product.definition.storeSpecificId, failureReason));
    }
}
