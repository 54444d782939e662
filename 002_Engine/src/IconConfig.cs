/*
 * One item tile in the pregame loadout grids, made from PregameLoadOutManager's IconTemplate.
 * init shows the item's icon and, in Amount, how many the player owns or else its price. Releasing
 * a press on the tile asks the manager to put it in, or take it out of, a slot; Active is true
 * while the tile sits in a slot.
 */
using BallGame.Engine.Database;
using Engine.Database.Items;
using UnityEngine;

public class IconConfig : MonoBehaviour
{
	public UISprite Icon;
	public UILabel Amount;

	[HideInInspector]
	public ItemBase datasource;

	[HideInInspector]
	public PregameLoadOutManager Manager;

	[HideInInspector]
	public bool Active;

	public void init()
	{
		if (Icon != null)
		{
			Icon.spriteName = datasource.Icon.Texture;
		}

		if (Amount != null)
		{
			Database database = FindObjectOfType<Database>();
			short owned;
			// A saved empty inventory loads as null.
			if (database.User.InventoryItems != null &&
			    database.User.InventoryItems.TryGetValue(datasource.Id, out owned) && owned > 0)
			{
				Amount.text = "x" + owned;
			}
			else
			{
				Amount.text = datasource.Price.ToString();
			}
		}
	}

	void OnPress(bool pressed)
	{
		if (!pressed)
		{
			Manager.SetBooster(this);
		}
	}
}
