/*
 * Runs the special-offer popup. On enable it marks a popup as active, subscribes to purchase
 * events and logs the offer start, and disable undoes the flag and the subscriptions. TakeOffer
 * initialises the purchase component, a successful connection then buys the doubler product, and a
 * completed purchase grants 5000 coins and DoublerOwned before closing. Declining, pressing back,
 * or a connect or purchase failure goes through NoThanks, which logs a cancel or a decline, sets
 * OfferDeclined, shows the main screen's doubler buy button and closes.
 */
using Assets.UI.Scripts;
using BallGame.Engine.Database;
using UnityEngine;

public class SpecialOffer : MonoBehaviour
{
    private IAPBase _iapBase;

    private ItemManager _itemManager;

    private UserManager _userMansManager;

    private AnalyticsManager _analyticsManager;

    /// <summary>
    /// Together with _didBuy this picks NoThanks' analytics event: tried but not bought logs a
    /// cancelled buy, neither logs a plain decline, and a completed buy logs neither.
    /// </summary>
    private bool _triedToBuy = false;

    private bool _didBuy = false;

    public void OnEnable()
    {
        FindObjectOfType<Database>().ActivePopup = true;
        if (_iapBase == null)
        {
            _iapBase = FindObjectOfType<IAPBase>();
        }

        if (_itemManager == null)
        {
            _itemManager = FindObjectOfType<ItemManager>();
        }

        if (_userMansManager == null)
        {
            _userMansManager = FindObjectOfType<UserManager>();
        }

        if (_analyticsManager == null)
        {
            _analyticsManager = FindObjectOfType<AnalyticsManager>();
        }

        if (_iapBase != null)
        {
            _iapBase.addEventListener("on_connect_faild", CloseView);
            // Buying waits for the connect-success event, so TakeOffer's Init must come first.
            _iapBase.addEventListener("on_connect_success", BuyItem);
            _iapBase.addEventListener("on_purchase_failed", CloseView);
            _iapBase.addEventListener("on_purchase_success", PurchaseSuccess);
        }

        if (_analyticsManager != null)
        {
            _analyticsManager.SpecialOfferAction(AnalyticsManager.SPECIAL_OFFER_START);
        }
    }

    public void OnDisable()
    {
        FindObjectOfType<Database>().ActivePopup = false;
        if (_iapBase != null)
        {
            _iapBase.removeEventListener("on_connect_faild", CloseView);
            _iapBase.removeEventListener("on_connect_success", BuyItem);
            _iapBase.removeEventListener("on_purchase_failed", CloseView);
            _iapBase.removeEventListener("on_purchase_success", PurchaseSuccess);
        }
    }

    public void NoThanks()
    {
        if (_triedToBuy && !_didBuy)
        {
            _analyticsManager.SpecialOfferAction(AnalyticsManager.SPECIAL_OFFER_CANCEL_BUY);
        }

        if (!_triedToBuy && !_didBuy)
        {
            _analyticsManager.SpecialOfferAction(AnalyticsManager.SPECIAL_OFFER_DECLINE);
        }

        _userMansManager.AddUserFlag(UserFlag.OfferDeclined, true, true);
        FindObjectOfType<MainManager>().ShowDoubleBuyButton();
        gameObject.SetActive(false);
    }

    public void TakeOffer()
    {
        if (_iapBase == null)
        {
            return;
        }
        _iapBase.Init(_itemManager.GetItemCatagory(ItemManager.Section.Coins));
    }

    private void BuyItem()
    {
        _triedToBuy = true;
        _analyticsManager.SpecialOfferAction(AnalyticsManager.SPECIAL_OFFER_START_BUY);
        _iapBase.BuyItem(ProductCode.SpecialOfferDoubler, false);
    }

    private void PurchaseSuccess()
    {
        _didBuy = true;
        _analyticsManager.SpecialOfferAction(AnalyticsManager.SPECIAL_OFFER_COMPLETE_BUY);
        _userMansManager.UpdateCoins(5000, false);
        _userMansManager.AddUserFlag(UserFlag.DoublerOwned, true, true);
        // Success closes without going through NoThanks, so OfferDeclined is not set.
        gameObject.SetActive(false);
    }

    private void CloseView()
    {
        NoThanks();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            NoThanks();
        }
    }
}
