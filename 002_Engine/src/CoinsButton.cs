/*
 * Shows one coin pack as an icon and a localized name, and on release asks the buy-coins popup
 * manager to buy it. Setting item refreshes both the icon and the name, while enabling and
 * localization changes refresh only the label.
 */
using UnityEngine;

using Engine.Database.Items;
using BallGame.Engine.Database;



using GameCenter.Client.Commands;

public class CoinsButton : MonoBehaviour 
{
	private Consumable _item;
	public UISprite icon;
	public UILabel amount;
	
	public BuyCoinsPopUpManager Manager;
	

	public Consumable item
	{
		get
		{
			return _item;
		}
		set 
		{
			_item = value;
			UpdateRenderer();
		}
	}
	
	void OnPress(bool pressed)
	{
		if(pressed == false)
		{
			Manager.BuyCoins(_item);
		}
	}
	

	
	void OnEnable()
	{
		SetLocal();
	}
	
	void UpdateRenderer()
	{
		SetLocal();
		icon.spriteName = item.Icon.Texture;
	}

	private void SetLocal()
	{
		if (amount != null && item != null)
		{
			amount.text = Localization.instance.Get(item.Name);
		}
	}
	
	void OnLocalize( Localization loc )
	{
		SetLocal();
	}
	
	
}
