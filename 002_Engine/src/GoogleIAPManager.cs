/*
 * Connects to Google Play billing through the AndroidInAppPurchaseManager singleton, then buys and
 * consumes products, reporting each stage by dispatching IAPBase events. Init registers products,
 * attaches listeners, loads the store and starts a ten-second timeout that Update counts down.
 * Billing setup success leads to a product-details request, and only when that finishes is
 * IsConnected set, prices copied into the stored items, owned items consumed and the doubler flag
 * restored. BuyItem stores the item id and consume flag, which the purchase and consume callbacks
 * rely on until ResetParams clears them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Engine.Database.Items;

public class GoogleIAPManager : IAPBase {

    private const string AndroidBase64EncodedPublicKey = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

    private ItemManager _itemManager;
    private UserManager _userManager;

    /// <summary>
    /// True from Init until setup fails, product retrieval ends or the timeout expires; while true,
    /// BuyItem and UpdateCoinItems return at once.
    /// </summary>
    private bool _connecting;
    /// <summary>
    /// Purchase state set by BuyItem and read by TryToConsume and OnProductPurchased.
    /// </summary>
    private string _storedItemId;
    private ItemCategory _storedItems;
    private bool _consume;
    /// <summary>
    /// Seconds left before a pending connection counts as failed; Init sets it to 10.
    /// </summary>
    private float _timer;

    void Update() {
        // Managers are looked up each frame until found; Init reads _itemManager, so it needs an
        // earlier Update to have found one.
        if (_itemManager == null) _itemManager = FindObjectOfType<ItemManager>();
        if (_userManager == null) _userManager = FindObjectOfType<UserManager>();

        if (_connecting) {
            _timer -= Time.deltaTime;
            // With the timer at 10 and about 60 frames per second, roughly 600 frames pass before
            // ON_CONNECT_FAILED is dispatched.
            if (_timer < 0f) {
                _connecting = false;
                IsConnected = false;
                dispatch(ON_CONNECT_FAILED);
                ResetParams();
            }
        }
    }

    #region IAP Interface methogs

    public override void Init(Engine.Database.Items.ItemCategory items) {
        // When already connected, success is reported again without registering products or
        // listeners a second time.
        if (IsConnected) {
            dispatch(ON_CONNECT_SUCCESS);;
            return;
        }

        _storedItems = items;
        // Products come from ItemManager's Coins section, not from the passed category, plus two
        // doubler codes.
        foreach (Consumable item in _itemManager.GetItemCatagory(ItemManager.Section.Coins).Items) {
            Singletone<AndroidInAppPurchaseManager>.instance.addProduct(item.GoogleStoreId);
        }
        Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ProductCode.Doubler);
        Singletone<AndroidInAppPurchaseManager>.instance.addProduct(ProductCode.SpecialOfferDoubler);

        Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_purchased", OnProductPurchased);
        Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_product_consumed", OnProductConsumed);

        Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_billing_setup_finished", OnBillingConnected);

        Singletone<AndroidInAppPurchaseManager>.instance.loadStore(AndroidBase64EncodedPublicKey);

        _timer = 10f;
        _connecting = true;
        IsConnected = false;
        dispatch(ON_CONNECT_START);
    }
    
    #endregion

    #region AndroidInAppPurchaseManager Delegate Functions
    private void OnBillingConnected (CEvent e) {
        BillingResult result = e.data as BillingResult;
        // The listener is removed after one call, so later setup events are ignored.
        Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_billing_setup_finished", OnBillingConnected);
        if (result == null || !result.isSuccess) {
            _connecting = false;
            IsConnected = false;
            dispatch(ON_CONNECT_FAILED);
            AndroidMessage.Create("Connection Error", "Could not connect to Google Billing, please try again later");
        } else {
            // IsConnected stays false here until product details arrive.
            Singletone<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
            Singletone<AndroidInAppPurchaseManager>.instance.addEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);
        }
    }
    private void OnRetriveProductsFinised(CEvent e) {
        BillingResult result = e.data as BillingResult;
        Singletone<AndroidInAppPurchaseManager>.instance.removeEventListener("on_retrieve_produc_finished", OnRetriveProductsFinised);

        // Cleared before UpdateCoinItems, which returns early while connecting.
        _connecting = false;
        if (result == null || !result.isSuccess) {
            IsConnected = false;
            dispatch(ON_CONNECT_FAILED);
        } else {
            IsConnected = true;

            if (_storedItems != null) {
                UpdateCoinItems();
                // Stored items the inventory still shows as purchased are consumed.
                foreach (Consumable item in _storedItems.Items) {
                    if(Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(item.GoogleStoreId)) {
                        GPaymnetManagerExample.consume(item.GoogleStoreId);
                    }
                }

                // Owning the special-offer doubler restores the DoublerOwned user flag.
                if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(ProductCode.SpecialOfferDoubler) && _userManager != null) {
                    _userManager.AddUserFlag(UserFlag.DoublerOwned, true, true);
                }
            }

            dispatch(ON_CONNECT_SUCCESS);
        }
    }

    private void OnProductPurchased(CEvent e) {
        BillingResult result = e.data as BillingResult;
        if (result != null && result.isSuccess) {
            dispatch(ON_PURCHASE_SUCCESS);
            // Returning here skips ResetParams, keeping the stored item id for TryToConsume;
            // OnProductConsumed resets it later.
            if (_consume) {
                StartCoroutine(TryToConsume());
                return;
            }
        }else if (result !=null ) {
            IsConnected = false;
            dispatch(ON_PURCHASE_FAILED);
        }

        ResetParams();
    }

    private void OnProductConsumed(CEvent e) {
        BillingResult result = e.data as BillingResult;
        if (result == null || !result.isSuccess) dispatch(ON_CONSUME_FAILED);
        else dispatch(ON_CONSUME_SUCCESS);

        ResetParams();
    }
    
    private void UpdateCoinItems () {

        if (_connecting) return;

        foreach (Consumable item in _storedItems.Items) {
            GoogleProductTemplate product = Singletone<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(item.GoogleStoreId);
            // Each stored item takes the price the store reports for its Google id.
            item.RealMoneyValue = product.price;
        }
    }
    #endregion

    public override void BuyItem(string itemId, bool consume = false) {
        if (_connecting) return;

        // The item id and consume flag are stored even when the purchase then fails below.
        _storedItemId = itemId; 
        _consume = consume; 

        if (!IsConnected) {
            dispatch(ON_PURCHASE_FAILED);
            return;
        }

        dispatch(ON_PURCHASE_START);
        Singletone<AndroidInAppPurchaseManager>.instance.purchase(_storedItemId);
    }

    private IEnumerator TryToConsume() {
        // Rechecks each frame until the inventory shows the item purchased, then asks the store to
        // consume it.
        yield return new WaitForEndOfFrame();
        if (Singletone<AndroidInAppPurchaseManager>.instance.inventory.IsProductPurchased(_storedItemId)) {
            Singletone<AndroidInAppPurchaseManager>.instance.consume(_storedItemId);
        } else {
            StartCoroutine(TryToConsume());
        }
    }

    /// <summary>
    /// Clears only purchase state and the timer; the connecting flag is left as it is.
    /// </summary>
    private void ResetParams() {
        _storedItemId = null;
        _consume = false;
        _timer = 0f;
    }
}
