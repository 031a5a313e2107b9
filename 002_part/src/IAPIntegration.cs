using System;

/// <summary>
/// The game's side of the app store plugin: requests go to the store, and its answers, which reach
/// GameManager as messages, come back here and are raised as purchase state changes.
/// </summary>
public static class IAPIntegration
{
    public static event Action<bool, string> ProductPurchaseStateChange;

    public static void AppStoreInit()
    {
        AppStore.Init("GameManager");
    }

    public static void PurchaseProduct(string id)
    {
        AppStore.Purchase(id);
    }

    public static void RestorePurchases()
    {
        AppStore.Restore();
    }

    public static void ProductPurchased(string id)
    {
        if (ProductPurchaseStateChange != null)
        {
            ProductPurchaseStateChange(true, id);
        }
    }

    public static void ProductFailedPurchase(string id)
    {
        if (ProductPurchaseStateChange != null)
        {
            ProductPurchaseStateChange(false, id);
        }
    }

    /// <summary>
    /// The store answers whether it can sell; once it can, the product list counts as set up.
    /// </summary>
    public static void IAPIsSupported(string IsSupported)
    {
        IAPManager.bIsProductListInitialized = IsSupported == "true";
    }
}
