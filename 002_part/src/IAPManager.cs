/*
 * Maps in-app product enums to store ID strings and tracks a purchased flag per product, behind a
 * lazily created static instance. GetInstance builds the instance and runs Init, which subscribes
 * to store purchase-state events and starts the store. Only after that does it fill the product
 * tables. Store events are turned back into enums, and a product newly reported as bought is
 * awarded through Stats before its flag is stored.
 */
using UnityEngine;
using System.Collections.Generic;

public class IAPManager
{
    public enum EProductNames
    {
        IAP_Endless,
        IAP_FinalCut,
        /// <summary>
        /// Marks the end of the real products and is returned when a store ID matches none of them.
        /// </summary>
        IAP_Max,
    }
    
    Dictionary<EProductNames, string> ProductPlatformNames;
    private void InitializeProductPlatformNames()
    {
        // Both the ID map and the purchase flags need an entry for every product, since lookups
        // index both by enum.
        ProductPlatformNames = new Dictionary<EProductNames, string>();
        ProductPlatformNames.Add(EProductNames.IAP_Endless, "com.fenlavio.organtrail.endless");
        ProductPlatformNames.Add(EProductNames.IAP_FinalCut, "com.fenlavio.organtrail.finalcut");

        //Add to OfflinePurchaseState here
        OfflinePurchaseState.Add(EProductNames.IAP_Endless, false);
        OfflinePurchaseState.Add(EProductNames.IAP_FinalCut, false);
    }

    private void IAPLog(string LogMessage)
    {
        UnityEngine.Debug.Log("IAPLog: " + LogMessage);
    }

    public static bool bUseProvider = false;
    private class GooglePlayProduct
    {
        public string GPProductID;
    }

    private GooglePlayProduct[] ProductData;
    public static bool bIsProductListInitialized = false;

    Dictionary<EProductNames, bool> OfflinePurchaseState = new Dictionary<EProductNames, bool>();

    // ======================================================== Static Access

    static IAPManager _Inst = null;

    private static IAPManager GetInstance()
    {
        if (_Inst == null)
        {
            // The instance is stored before Init runs, so the GetInstance call inside Init returns
            // it instead of creating another.
            _Inst = new IAPManager();
            Init();
            _Inst.InitializeProductPlatformNames();
        }
        return _Inst;
    }

    void OnDestroy()
    {
        _Inst = null;
    }

    public static void Init()
    {
        UpdateUseProvider();
        // Store setup runs only while the product list flag is false.
        if (!bIsProductListInitialized)
        {
            GetInstance().InitInternal();
        }
    }

    public static void UpdateUseProvider()
    {
        bUseProvider = true;
    }

    public static bool CanPurchaseProducts()
    {
        return bIsProductListInitialized;
    }

    private static string GetProductIDStringForEnum(IAPManager.EProductNames Product)
    {
        return GetInstance().ProductPlatformNames[Product];
    }

    private static IAPManager.EProductNames GetProductEnumForStringID(string Product)
    {
        IAPManager Man = GetInstance();
        // Relies on the enum values running from 0 without gaps, because each index is cast
        // straight to a product; with two products it checks 0 and 1.
        for (int i = 0; i < Man.ProductPlatformNames.Count; ++i)
        {
            if (Man.ProductPlatformNames[(EProductNames)i] == Product)
            {
                return (EProductNames)i;
            }
        }

        return EProductNames.IAP_Max;
    }

    public static bool IsProductPurchased(IAPManager.EProductNames Product)
    {
        return GetInstance().OfflinePurchaseState[Product];
    }

    public static void BuyProduct(IAPManager.EProductNames Product)
    {
        IAPIntegration.PurchaseProduct(GetProductIDStringForEnum(Product));
    }

    public static void RestorePurchases()
    {
        IAPIntegration.RestorePurchases();
    }

    private void InitInternal()
    {
        IAPIntegration.ProductPurchaseStateChange += HandleProductPurchaseStateChange;
        IAPIntegration.AppStoreInit();
    }

    private static void HandleProductPurchaseStateChange(bool bProductPurchased, string Product)
    {
        EProductNames ProductName = GetProductEnumForStringID(Product);
        // Awards only on a change from not bought to bought, so a repeated purchased report awards
        // nothing. The new state is stored either way.
        if (GetInstance().OfflinePurchaseState[ProductName] == false && bProductPurchased)
        {
            Stats.AwardPurchase(ProductName);
        }
        GetInstance().OfflinePurchaseState[ProductName] = bProductPurchased;
    }
}
