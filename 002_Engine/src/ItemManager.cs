/*
 * Handles the player's items: looking up categories and items in the Database, buying with in-game
 * tokens, buying coin packs with real money through the IAP layer, equipping a wearable and
 * consuming stock, with optional saving through UserManager. Update locates the other managers
 * lazily and sets IsReady once the IAP layer, database and user manager are all found. Coin
 * purchases subscribe to IAP success and failure events for one purchase at a time and unsubscribe
 * in either handler. Equipping and consuming may also report achievements to the social layer.
 */
using BallGame.Engine.Database;
using Engine.Database.Items;
using GameCenter.Client.Commands;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ItemManager : MonoBehaviour
{
    public enum Section
    {
        Boosters,
        PowerUps,
        Coins,
        TeamKits,
        SpecialMoves,
        Unknown = 999
    }

    /// <summary>
    /// Maps a category's SortIndex to its Id. GetItemCatagory looks it up with the numeric Section
    /// value, so Boosters reads SortIndex 0 and Coins reads SortIndex 2. Dictionary.Add throws if
    /// two categories share a SortIndex.
    /// </summary>
    private static Dictionary<int, string> _sectionId;

    private BallGame.Engine.Database.Database _database;
    private UserManager _userManager;
    private IAPBase _iapManager;
    private AnalyticsManager _analyticsManager;
    private DeviceSocialBase _deviceSocial;
    private Engine.Database.Items.Consumable _coinPack;

    public bool IsReady { get; private set; }

    private void Update()
    {
        if (_database == null)
        {
            _database = FindObjectOfType<Database>();
            _sectionId = new Dictionary<int, string>();

            foreach (ItemCategory section in _database.Items)
            {
                _sectionId.Add(section.SortIndex, section.Id);
            }
        }

        if (_userManager == null)
        {
            _userManager = FindObjectOfType<UserManager>();
        }

        if (_deviceSocial == null)
        {
            _deviceSocial = FindObjectOfType<DeviceSocialBase>();
        }

        if (_iapManager == null)
        {
            _iapManager = FindObjectOfType<IAPBase>();
        }

        if (_analyticsManager == null)
        {
            _analyticsManager = FindObjectOfType<AnalyticsManager>();
        }

        if (!IsReady && _iapManager != null && _database != null && _userManager != null)
        {
            IsReady = true;
        }
    }
    
	public ItemCategory GetItemCatagory(Section val)
	{
        return _database.GetItemCategoryById(_sectionId[(int)val]);
	}

    public ItemBase GetItem(string id)
    {
        // Searches every category and returns the first item whose Id matches, or null when none
        // does.
        var allItemsInList = from cat in _database.Items
                             from item in cat.Items
                             where item.Id.Equals(id)
                             select item;

        return allItemsInList.FirstOrDefault<ItemBase>();
    }

	public bool BuyItem(Section section, String itemId, bool save = true)
	{
        ItemBase item = GetItemCatagory(section).GetItemById(itemId);

		if (item == null)
		{
			return false;
		}

        // Example: with a Price of 150, 200 tokens pass the check and 150 is deducted; with 100
        // tokens the check fails and nothing changes.
        if (SimulatePurchase(item.Price))
		{
            _userManager.UpdateCoins(item.Price * -1, false);
            // Additem is told not to save, so the user is written at most once, below.
            Additem(item.Id, item.Quantity, false);

			if (save)
            {
                _userManager.SaveUser();
            }

            if (_analyticsManager != null)
            {
                _analyticsManager.BuyItem(item.Name);
            }
			
			return true;
		}
		
		return false;
	}

    public void Additem(String id, int quantity, bool save = true)
	{
		GetUserResponse user = _database.User;

        if (user.InventoryItems.ContainsKey(id))
        {
            // Adds to an existing count, e.g. 3 held plus a pack of 5 gives 8; counts are stored
            // as shorts, so the quantity is cast down.
            user.InventoryItems[id] += (short)quantity;
        }
        else
        {
            user.InventoryItems.Add(id, (short)quantity);
        }

        if (save)
        {
            _userManager.SaveUser();
        }
	}

    public void BuyCoins(string itemId)
    {
        // _coinPack remembers the pack for the success and failure handlers; the cast requires the
        // item to be a Consumable.
        _coinPack = (Engine.Database.Items.Consumable)GetItemCatagory(Section.Coins).GetItemById(itemId);

        if (_iapManager == null)
        {
            return;
        }

        _analyticsManager.BuyCoinsStart(_coinPack.name);

        // Both handlers remove both listeners, so each coin purchase subscribes a fresh pair.
        _iapManager.addEventListener(IAPBase.ON_PURCHASE_FAILED, OnIAPFailed);
        _iapManager.addEventListener(IAPBase.ON_PURCHASE_SUCCESS, OnIAPSuccess);
        _iapManager.BuyItem(_coinPack.GoogleStoreId, true);
    }

    public void OnIAPFailed()
    {
        _analyticsManager.BuyCoinsEnd(_coinPack.name, false);
        
        _coinPack = null;
        _iapManager.removeEventListener(IAPBase.ON_PURCHASE_FAILED, OnIAPFailed);
        _iapManager.removeEventListener(IAPBase.ON_PURCHASE_SUCCESS, OnIAPSuccess);
    }

    public void OnIAPSuccess()
    {
        _analyticsManager.BuyCoinsEnd(_coinPack.name, true);
        _userManager.UpdateCoins(_coinPack.Quantity, true);

        // The store's price is text such as "$0.99": the sale is registered by its number.
        decimal price;
        decimal.TryParse(new string(_coinPack.RealMoneyValue.Where(c => char.IsDigit(c) || c == '.').ToArray()), System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out price);
        // Convert.ToInt32 rounds to the nearest whole number with ties to even, so 0.99 registers
        // as 1; a failed parse leaves price at 0.
        _analyticsManager.RegisterSale(Convert.ToInt32(price));

        _coinPack = null;

        _iapManager.removeEventListener(IAPBase.ON_PURCHASE_FAILED, OnIAPFailed);
        _iapManager.removeEventListener(IAPBase.ON_PURCHASE_SUCCESS, OnIAPSuccess);
    }

	public void  EquipItem(String itemId, bool save = true)
	{
		GetUserResponse user = _database.User;
		
		// Only one equipped item is kept: a one-entry dictionary is replaced, so the new item
		// becomes the only entry, which GetEquipedItem reads as element 0.
		if (user.EquippedItems.Count == 1)
		{
            user.EquippedItems = new Dictionary<String, short>();
		}
		
		user.EquippedItems.Add(itemId, 1);
		Wearable item = (Wearable)GetItem(itemId);
		// Stats are recalculated from the newly equipped wearable's movement, defence, passing and
		// shooting values.
		_database.RecalculatePlayerStats(item.Movement, item.Defence, item.Passing, item.Shooting);

        // The KitUp achievement is reported once, on the first equip while a social manager is
        // present, and the flag blocks repeats.
        if (_deviceSocial != null && !_userManager.GetFlagValue(UserFlag.KitUpComplete))
        {
            _userManager.AddUserFlag(UserFlag.KitUpComplete, true, true);
            _deviceSocial.ReportAchievementAsComplete(Achievements.KitUp);
        }

        if (save)
        {
            _userManager.SaveUser();
        }
	}
	
	public Wearable GetEquipedItem()
	{
		// With nothing equipped, a default Wearable is returned instead of null.
		if (_database.User.EquippedItems.Count == 0)
		{
            return new Wearable();
		}
		
		return (Wearable)GetItem(_database.User.EquippedItems.ElementAt(0).Key);
	}

    public bool OwnedItem(string itemId)
    {
        return _database.User.InventoryItems.ContainsKey(itemId);
    }
    
    public bool SimulatePurchase(int cost)
	{
        return (cost <= (long)_database.User.Tokens);
	}

    public void ConsumeBooster(string itemId, bool save = true)
    {
        ConsumeItem(itemId, save);

        // Achievement progress counts only after the tutorial is finished.
        if (_deviceSocial != null && _userManager.GetFlagValue(UserFlag.TutorialComplete))
        {
            _deviceSocial.IncrementAchievement(Achievements.BoostersUsed, 1);
        }
    }

    public void ConsumeMove(string itemId, bool save = true)
    {
        ConsumeItem(itemId, save);

        if (_deviceSocial != null && _userManager.GetFlagValue(UserFlag.TutorialComplete))
        {
            _deviceSocial.IncrementAchievement(Achievements.SpecialMoveUsed, 1);
        }
    }

    public void ConsumeItem(String itemId, bool save = true)
	{
        GetUserResponse user = _database.User;

        // Missing items and zero counts are ignored, so this method never takes a count below
        // zero.
        if (user.InventoryItems.ContainsKey(itemId) && user.InventoryItems[itemId] > 0)
        {
            if (_analyticsManager != null)
            {
                _analyticsManager.ConsumeItem(GetItem(itemId).Name);
            }
            
            user.InventoryItems[itemId]--;

            if (save)
            {
                _userManager.SaveUser();
            }
        }
	}
}
