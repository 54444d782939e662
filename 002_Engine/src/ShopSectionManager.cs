/*
 * One shop panel (boosters, power-ups, coins, team kits or special moves). When the panel is shown
 * it becomes ShopManager's active section, which hides the panel shown before, and it lists its
 * section's shop items in sort order with the first one selected. NextItem and PreviousItem step
 * the selection, wrapping round; ShopManager buys SelectedItemId. The selected item's icon, name,
 * description and price (the store price for coin packs) are shown, with how many the player owns
 * or, for kits, whether it is owned or worn. UpdateItem refreshes this after a purchase.
 */
using System.Collections.Generic;
using BallGame.Engine.Database;
using Engine.Database.Items;
using UnityEngine;

public class ShopSectionManager : MonoBehaviour
{
	public ItemManager.Section Section;

	public UISprite Icon;
	public UILabel NameLabel;
	public UILabel DescriptionLabel;
	public UILabel PriceLabel;
	public UILabel CountLabel;
	public GameObject OwnedMark;
	public GameObject EquippedMark;

	private ItemManager _itemManager;
	private Database _database;
	private readonly List<ItemBase> _items = new List<ItemBase>();
	private int _selected;

	public string SelectedItemId
	{
		get
		{
			return _items.Count > 0 ? _items[_selected].Id : null;
		}
	}

	void OnEnable()
	{
		_itemManager = FindObjectOfType<ItemManager>();
		_database = FindObjectOfType<Database>();

		FindObjectOfType<ShopManager>().ActiveShopSection = this;

		_items.Clear();
		foreach (ItemBase item in _itemManager.GetItemCatagory(Section).Items)
		{
			if (item.VisibleInShop)
			{
				_items.Add(item);
			}
		}
		_items.Sort();
		_selected = 0;

		UpdateItem();
	}

	void OnLocalize(Localization loc)
	{
		UpdateItem();
	}

	public void NextItem()
	{
		if (_items.Count == 0)
		{
			return;
		}
		_selected = (_selected + 1) % _items.Count;
		UpdateItem();
	}

	public void PreviousItem()
	{
		if (_items.Count == 0)
		{
			return;
		}
		_selected = (_selected + _items.Count - 1) % _items.Count;
		UpdateItem();
	}

	public void UpdateItem()
	{
		if (_items.Count == 0 || _database == null)
		{
			return;
		}

		ItemBase item = _items[_selected];

		if (Icon != null)
		{
			Icon.spriteName = item.Icon.Texture;
		}
		if (NameLabel != null)
		{
			NameLabel.text = Localization.instance.Get(item.Name);
		}
		if (DescriptionLabel != null)
		{
			DescriptionLabel.text = Localization.instance.Get(item.Description);
		}
		if (PriceLabel != null)
		{
			PriceLabel.text = item.RealMoney ? item.RealMoneyValue : item.Price.ToString();
		}

		// A saved empty inventory loads as null.
		short owned = 0;
		if (_database.User.InventoryItems != null)
		{
			_database.User.InventoryItems.TryGetValue(item.Id, out owned);
		}

		bool isKit = Section == ItemManager.Section.TeamKits;
		bool equipped = isKit && _itemManager.GetEquipedItem().Id == item.Id;

		if (CountLabel != null)
		{
			CountLabel.text = !isKit && owned > 0 ? "x" + owned : string.Empty;
		}
		if (OwnedMark != null)
		{
			OwnedMark.SetActive(isKit && owned > 0 && !equipped);
		}
		if (EquippedMark != null)
		{
			EquippedMark.SetActive(equipped);
		}
	}
}
