/*
 * Drives the shop screen. On enable it moves the shared UI to position C and shows an ad. After
 * start it sends a fake hover and click to the default section so that one section opens. Escape
 * clicks the back button unless a popup is active. TryToBuy acts on the active section's selected
 * item: it equips a kit the player owns, buys and equips a kit they don't, hands coin packs to the
 * item manager, and buys anything else. A failed purchase opens the buy-coins view.
 */
using UnityEngine;
using System.Collections;
using Engine.Database.Items;
using BallGame.Engine.Database;
using GameCenter.Client.Commands;

public class ShopManager : MonoBehaviour {

	public GameObject DefaultSection;
	public GameObject BuyCoinsView;
	public GameObject BackButton;
	
	private AdManager _adManager;
	private Database _database;
	private UserManager _userManager;
	private ItemManager _itemManager;
	private ShopSectionManager _activeShopSection;



	public ShopSectionManager ActiveShopSection
	{
		get
		{
			return _activeShopSection;
		}
		set
		{
			// Assigning the current section again returns early, so that section is not hidden.
			if(_activeShopSection == value)
				return;

			if(_activeShopSection != null)
			{
				_activeShopSection.gameObject.SetActive(false);
			}

			_activeShopSection = value;
		}
	}


	
	void Start () 
	{
		_userManager = FindObjectOfType<UserManager>();
		_itemManager = FindObjectOfType<ItemManager>();
		StartCoroutine(SetDefault());
	}

	void Update()
	{
		if(_database != null)
		{
			if(!_database.ActivePopup && Input.GetKeyUp(KeyCode.Escape))
			{
				BackButton.SendMessage("OnClick");
			}
		}
	}


	IEnumerator SetDefault ()
	{
		// The fake input is sent at the end of the first frame, after the section objects have had
		// their own Start calls.
		yield return new WaitForEndOfFrame();
		DefaultSection.SendMessage("OnHover", true);
		DefaultSection.SendMessage("OnClick");
	}

	void OnEnable ()
	{
		if(_database == null)
		{
			_database = FindObjectOfType<Database>();
		}

		FindObjectOfType<Assets.UI.Scripts.SharedManager>().TweenTo(Assets.UI.Scripts.SharedManager.Position.PositionC);	
		
		if(_adManager == null)
		{
			_adManager = FindObjectOfType<AdManager>();
		}
		
		if(_adManager != null)
		{
			_adManager.ShowAd(true);
		}

	}


	public void TryToBuy()
	{
		if(ActiveShopSection.Section == ItemManager.Section.TeamKits)
		{
			Wearable item = _itemManager.GetEquipedItem();
			// The equipped check needs a non-empty id. An equipped kit with an empty id falls
			// through to the ownership check.
			if(!string.IsNullOrEmpty(item.Id) && item.Id == ActiveShopSection.SelectedItemId)
			{
				// Already Equipped
			}
			else if(_itemManager.OwnedItem(ActiveShopSection.SelectedItemId))
			{
				// Owned but not equipped: it equips the kit, saves the user, then refreshes the
				// section so it shows the new state.
				_itemManager.EquipItem(ActiveShopSection.SelectedItemId, false);
				_userManager.SaveUser();
				ActiveShopSection.UpdateItem();
			}
			else if (_itemManager.BuyItem(ActiveShopSection.Section,ActiveShopSection.SelectedItemId,false))
			{
				if (ActiveShopSection.Section == ItemManager.Section.TeamKits)
					_itemManager.EquipItem(ActiveShopSection.SelectedItemId, false);

				_userManager.SaveUser();
				ActiveShopSection.UpdateItem();	
			}
			else
			{
				// A false result from BuyItem is treated as too few coins, so the buy-coins view
				// opens.
				BuyCoinsView.SetActive(true);
			}
		}
		else if(ActiveShopSection.Section == ItemManager.Section.Coins)
		{
			// Coin purchases skip SaveUser and UpdateItem here.
			_itemManager.BuyCoins(ActiveShopSection.SelectedItemId);
		}
		else
		{

			
			if(_itemManager.BuyItem(ActiveShopSection.Section, ActiveShopSection.SelectedItemId, false))
			{
				_userManager.SaveUser();
				ActiveShopSection.UpdateItem();	
			}
			else
			{
				BuyCoinsView.SetActive(true);
			}
		}
	}

	public void ClickCoins()
    {
		// Reports the coins page view only if an analytics manager exists in the scene.
		AnalyticsManager analyticsManager = FindObjectOfType<AnalyticsManager>();
        if (analyticsManager != null)
        {
			analyticsManager.NavigatePage(AnalyticsManager.PAGE_SHOP, AnalyticsManager.SECTION_COINS);
        }
    }







}
