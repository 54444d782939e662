// Stand-in for the Android native plugin's Google Play billing: AndroidInAppPurchaseManager, its
// inventory, BillingResult, GoogleProductTemplate and the plugin's GPaymnetManagerExample.consume.
// There is no Play store here: every request is answered on the next frame with a failed
// BillingResult (billing unavailable), nothing is ever purchased, and no key is checked or made.
// Only a test may set PaidPrices: then the store answers as one that takes payment for those SKUs.
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager : Singletone<AndroidInAppPurchaseManager>
{
    private const string BILLING_SETUP_FINISHED = "on_billing_setup_finished";
    private const string RETRIEVE_PRODUC_FINISHED = "on_retrieve_produc_finished";
    private const string PRODUCT_PURCHASED = "on_product_purchased";
    private const string PRODUCT_CONSUMED = "on_product_consumed";

    // Google Play billing response code for "billing unavailable".
    private const int BILLING_UNAVAILABLE = 3;

    /// <summary>
    /// For tests only: the price the store shows for each SKU it sells and takes payment for. Null
    /// (always, outside tests): billing is unavailable.
    /// </summary>
    public static Dictionary<string, string> PaidPrices;

    private readonly List<string> _products = new List<string>();
    public readonly AndroidInventory inventory = new AndroidInventory();

    public void addProduct(string sku)
    {
        if (!_products.Contains(sku)) _products.Add(sku);
    }

    public void loadStore(string base64EncodedPublicKey)
    {
        dispatchNextFrame(BILLING_SETUP_FINISHED, PaidPrices != null ? Ok() : Unavailable());
    }

    public void retrieveProducDetails()
    {
        dispatchNextFrame(RETRIEVE_PRODUC_FINISHED, PaidPrices != null ? Ok() : Unavailable());
    }

    public void purchase(string sku)
    {
        bool paid = PaidPrices != null && PaidPrices.ContainsKey(sku);
        if (paid) inventory.Owned.Add(sku);
        dispatchNextFrame(PRODUCT_PURCHASED, paid ? Ok() : Unavailable());
    }

    public void consume(string sku)
    {
        dispatchNextFrame(PRODUCT_CONSUMED, inventory.Owned.Remove(sku) ? Ok() : Unavailable());
    }

    private static BillingResult Ok()
    {
        return new BillingResult(0, "OK");
    }

    private static BillingResult Unavailable()
    {
        return new BillingResult(BILLING_UNAVAILABLE, "Billing service unavailable on device");
    }
}

/// <summary>
/// What the store reported as owned and the product details it sent. Without a paying store
/// nothing is owned and no product has details.
/// </summary>
public class AndroidInventory
{
    internal readonly HashSet<string> Owned = new HashSet<string>();

    public bool IsProductPurchased(string sku)
    {
        return Owned.Contains(sku);
    }

    public GoogleProductTemplate GetProductDetails(string sku)
    {
        Dictionary<string, string> prices = AndroidInAppPurchaseManager.PaidPrices;
        return prices != null && prices.ContainsKey(sku) ? new GoogleProductTemplate { SKU = sku, price = prices[sku] } : null;
    }
}

public class BillingResult
{
    public readonly int response;
    public readonly string message;

    public BillingResult(int response, string message)
    {
        this.response = response;
        this.message = message;
    }

    // Response 0 is Google Play's OK.
    public bool isSuccess
    {
        get { return response == 0; }
    }

    public bool isFailure
    {
        get { return !isSuccess; }
    }
}

public class GoogleProductTemplate
{
    public string SKU;
    public string price;
    public string title;
}

public class GPaymnetManagerExample
{
    public static void consume(string sku)
    {
        AndroidInAppPurchaseManager.instance.consume(sku);
    }
}
