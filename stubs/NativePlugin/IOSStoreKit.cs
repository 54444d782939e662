// Stand-in for the iOS native plugin's StoreKit billing: InAppPurchaseManager and its product and
// response types. There is no App Store here: loadStore gets no "store_kit_initialized" answer (the
// caller's own timeout reports the failure), no product is listed, and every purchase answers
// "transaction_failed" on the next frame.
using System.Collections.Generic;
using UnityEngine;

public class InAppPurchaseManager : Singletone<InAppPurchaseManager>
{
    private const string TRANSACTION_FAILED = "transaction_failed";

    /// <summary>
    /// The products the store sent: none.
    /// </summary>
    public readonly List<ProductTemplate> products = new List<ProductTemplate>();

    private readonly List<string> _productIds = new List<string>();

    public void addProductId(string productId)
    {
        if (!_productIds.Contains(productId)) _productIds.Add(productId);
    }

    public void loadStore()
    {
    }

    public void buyProduct(string productId)
    {
        dispatchNextFrame(TRANSACTION_FAILED, new IOSStoreKitResponce(productId, "Store not available"));
    }
}

public class ProductTemplate
{
    public string id;
    public string price;
}

public class IOSStoreKitResponce
{
    public readonly string productIdentifier;
    public readonly string error;

    public IOSStoreKitResponce(string productIdentifier, string error)
    {
        this.productIdentifier = productIdentifier;
        this.error = error;
    }
}

public class IOSStoreKitVerificationResponce
{
    public string orijinalJSON;
}
