/*
 * Drives StoreKit purchases behind the IAPBase events. Init registers the coin packs and the
 * special-offer doubler, subscribes to store events, loads the store and starts a ten-second
 * timer. If the store-ready event arrives, the manager is marked connected and dispatches
 * ON_CONNECT_SUCCESS; if Update lets the timer run out, it dispatches ON_CONNECT_FAILED. BuyItem
 * starts a purchase only when connected and not connecting, and store results come back as
 * ON_PURCHASE_SUCCESS or ON_PURCHASE_FAILED for listeners such as ItemManager. Init uses the
 * _itemManager that Update finds.
 */
using Engine.Database.Items;
using System;
using UnityEngine;

public class IosIAPManager : IAPBase
{
    private const String AndroidBase64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    private const String IOSSharedSecretKey = "YOUR_APP_STORE_SHARED_SECRET";

    private ItemManager _itemManager;

    private bool _connecting;
    private string _storedItemId;
    private ItemCategory _storedItems;
    private float _timer;

    private void Update()
    {
        if (_itemManager == null)
        {
            _itemManager = FindObjectOfType<ItemManager>();
        }

        if (_connecting)
        {
            // Example: Init sets 10, so at 60 frames per second the timeout fires after about 600
            // frames unless OnIosBillingConnected clears _connecting first.
            _timer -= Time.deltaTime;

            if (_timer < 0)
            {
                _connecting = false;
                IsConnected = false;

                dispatch(ON_CONNECT_FAILED);
                ResetParams();
            }
        }
    }

    public override void Init(ItemCategory items)
    {
        // A store that is already connected just repeats the success event, so callers waiting on
        // it can go on without reloading.
        if (IsConnected)
        {
            dispatch(ON_CONNECT_SUCCESS);
            return;
        }

        _storedItems = items;

        foreach (Consumable item in _itemManager.GetItemCatagory(ItemManager.Section.Coins).Items)
        {
            InAppPurchaseManager.instance.addProductId(item.GoogleStoreId);
        }

        InAppPurchaseManager.instance.addProductId(ProductCode.SpecialOfferDoubler);
        InAppPurchaseManager.instance.addEventListener("store_kit_initialized", OnIosBillingConnected);
        InAppPurchaseManager.instance.addEventListener("transaction_failed", OnTransactionFailed);
        InAppPurchaseManager.instance.addEventListener("verification_responce", OnVerificationResponce);
        InAppPurchaseManager.instance.addEventListener("product_bought", OnProductPurchased);

        InAppPurchaseManager.instance.loadStore();

        _timer = 10;
        _connecting = true;
        IsConnected = false;

        dispatch(ON_CONNECT_START);
    }

    public override void BuyItem(String itemId, bool consume = false)
    {
        if (_connecting)
        {
            return;
        }

        _storedItemId = itemId;

        // Without a connection the id is kept but no purchase starts; ResetParams or a later
        // successful connect clears it.
        if (!IsConnected)
        {
            return;
        }

        InAppPurchaseManager.instance.buyProduct(_storedItemId);
        dispatch(ON_PURCHASE_START);
    }

    private void OnVerificationResponce(CEvent e)
    {
        IOSStoreKitVerificationResponce responce = e.data as IOSStoreKitVerificationResponce;
        Debug.Log("ORIJINAL JSON ON: " + responce.orijinalJSON);
    }

    private void OnTransactionFailed(CEvent e)
    {
        IOSStoreKitResponce responce = e.data as IOSStoreKitResponce;
        dispatch(ON_PURCHASE_FAILED);
    }

    private void OnIosBillingConnected(CEvent e)
    {
        _connecting = false;
        IsConnected = true;

        if (_storedItemId != null)
        {
            // Only when a purchase id was stored are prices copied from the loaded StoreKit
            // products onto the items in _storedItems, matched by GoogleStoreId.
            foreach (Consumable item in _storedItems.Items)
            {
                ProductTemplate product = InAppPurchaseManager.instance.products.Find(p => p.id == item.GoogleStoreId);
                item.RealMoneyValue = product.price;
            }

            _storedItemId = null;
        }

        dispatch(ON_CONNECT_SUCCESS);
    }

    private void OnProductPurchased(CEvent e)
    {
        IOSStoreKitResponce responce = e.data as IOSStoreKitResponce;
        dispatch(ON_PURCHASE_SUCCESS);
        ResetParams();
    }

    private void ResetParams()
    {
        _storedItemId = null;
    }
}
