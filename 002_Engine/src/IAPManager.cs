/*
 * Runs Google Play billing for coin packs and sets it up only when first needed. A purchase or
 * price request made before setup is stored and triggers Init, which registers every coin pack's
 * store id, subscribes to billing events and loads the store. A successful setup leads to a
 * product-details request, and only when that succeeds is the manager marked ready and the stored
 * requests replayed. Purchases flagged for consumption are consumed before the caller's GameObject
 * receives the OnIAPComplete message. While setup runs, _connecting blocks further requests, and
 * Init needs the _itemManager that Update locates.
 */
using Engine.Database.Items;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IAPManager : MonoBehaviour
{
    private const String AndroidBase64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    private const String IOSSharedSecretKey = "YOUR_APP_STORE_SHARED_SECRET";

    private ItemManager _itemManager;

    private bool _initd;
    private bool _connecting;
    private string _storedItemId;
    private ItemCategory _storedItems;
    private GameObject _onCompleteTarget;
    private bool _consume;

    private void Update()
    {
        if (_itemManager == null)
        {
            _itemManager = FindObjectOfType<ItemManager>();
        }
    }

    public void Init()
    {
        foreach (Consumable item in _itemManager.GetItemCatagory(ItemManager.Section.Coins).Items)
        {
            AndroidInAppPurchaseManager.instance.addProduct(item.GoogleStoreId);
        }

        AndroidInAppPurchaseManager.instance.addEventListener("on_product_purchased", OnProductPurchased);
        AndroidInAppPurchaseManager.instance.addEventListener("on_product_consumed", OnProductConsumed);
        AndroidInAppPurchaseManager.instance.addEventListener("on_billing_setup_finished", OnAndroidBillingConnected);

        AndroidInAppPurchaseManager.instance.loadStore(AndroidBase64EncodedPublicKey);
    }

    /// <summary>
    /// While a connection is in progress, new requests are dropped. A request made before billing
    /// is ready is remembered and replayed by OnRetriveProductsFinised once product details arrive.
    /// </summary>
    public void BuyItem(String itemId, GameObject onCompleteTarget, bool consume = false)
    {
        if (_connecting)
        {
            return;
        }

        _storedItemId = itemId;
        _onCompleteTarget = onCompleteTarget;
        _consume = consume;

        if (!_initd)
        {
            _connecting = true;
            Init();
            return;
        }

        AndroidInAppPurchaseManager.instance.purchase(_storedItemId);
    }

    private void OnVerificationResponce(CEvent e)
    {
    }

    private void OnTransactionFailed(CEvent e)
    {
    }

    private void OnIosBillingConnected(CEvent e)
    {
        _connecting = false;
        _initd = true;

        if (_storedItemId != null)
        {
            foreach (Consumable item in _storedItems.Items)
            {
                ProductTemplate product = InAppPurchaseManager.instance.products.Find(p => p.id == item.GoogleStoreId);
                item.RealMoneyValue = product.price;
            }

            BuyItem(_storedItemId, _onCompleteTarget, _consume);
            _storedItemId = null;
        }
    }

    /// <summary>
    /// Fills each item's RealMoneyValue with the Google price string. Like BuyItem, it waits for
    /// initialization to finish, keeping the category in _storedItems for the replay.
    /// </summary>
    public void UpdateCoinItems(ItemCategory items)
    {
        if (_connecting)
        {
            return;
        }

        _storedItems = items;

        if (!_initd)
        {
            _connecting = true;
            Init();
            return;
        }

        foreach (Consumable item in _storedItems.Items)
        {
            GoogleProductTemplate prod = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(item.GoogleStoreId);
            item.RealMoneyValue = prod.price;
        }
    }

    private void OnAndroidBillingConnected(CEvent e)
    {
        BillingResult billingResult = e.data as BillingResult;

        // Removed first so a repeated setup event does not request product details again.
        AndroidInAppPurchaseManager.instance.removeEventListener("on_billing_setup_finished", OnAndroidBillingConnected);

        if (billingResult != null && billingResult.isSuccess)
        {
            AndroidInAppPurchaseManager.instance.retrieveProducDetails();
            AndroidInAppPurchaseManager.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
            return;
        }
    }

    private void OnRetriveProductsFinised(CEvent e)
    {
        BillingResult billingResult = e.data as BillingResult;
        AndroidInAppPurchaseManager.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);

        if (billingResult != null && billingResult.isSuccess)
        {
            // _connecting must be cleared before the replayed calls, otherwise BuyItem and
            // UpdateCoinItems would return at once.
            _initd = true;
            _connecting = false;

            if (_storedItemId != null)
            {
                BuyItem(_storedItemId, _onCompleteTarget, _consume);
            }

            if (_storedItems != null)
            {
                UpdateCoinItems(_storedItems);
            }
        }
        else
        {
            AndroidMessage.Create("Connection Error", "Could not connect to Google Billing, please try again later");
        }
    }

    private void OnProductPurchased(CEvent e)
    {
        BillingResult billingResult = e.data as BillingResult;

        if (billingResult != null && billingResult.isSuccess)
        { 
            // Consumable purchases are not reported yet: the target hears of them only in
            // OnProductConsumed. The stored parameters must stay set for TryToConsume, which is
            // why this branch returns before ResetParams.
            if (_consume)
            {
                StartCoroutine(TryToConsume());
                return;
            }
            else if (_onCompleteTarget != null)
            {
                _onCompleteTarget.SendMessage("OnIAPComplete");
            }
        }
        else if (billingResult != null)
        {
            AndroidMessage.Create("Product Purchase Failed", billingResult.response + " " + billingResult.message);
        }

        // Non-consumed purchases, failures and null results all clear the pending request here.
        ResetParams();
    }

    private void OnProductConsumed(CEvent e)
    {
        BillingResult billingResult = e.data as BillingResult;

        // Failed or missing consume results leave the pending parameters in place.
        if (billingResult == null || !billingResult.isSuccess) return;

        if (_onCompleteTarget != null)
        {
            _onCompleteTarget.SendMessage("OnIAPComplete");
        }

        ResetParams();
    }

    /// <summary>
    /// Waits one frame at a time until the inventory lists _storedItemId as purchased, then asks
    /// the store to consume it; each unsuccessful check starts a fresh coroutine instead of
    /// looping.
    /// </summary>
    private IEnumerator TryToConsume()
    {
        yield return new WaitForEndOfFrame();

        if (AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(_storedItemId))
        {
            AndroidInAppPurchaseManager.instance.consume(_storedItemId);
        }
        else
        {
            StartCoroutine(TryToConsume());
        }
    }

    private void ResetParams()
    {
        _storedItemId = null;
        _consume = false;
        _onCompleteTarget = null;
    }
}
