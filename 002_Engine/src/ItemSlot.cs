/*
 * One equipment slot of MenuManager, for a power-up or a special move. UiItem fills a free slot
 * with its atlas, ability id, button and icon and marks it occupied. Emptying the slot hands the
 * item back: its button is enabled again and the slot forgets it.
 */
using System;
using BallGame.Engine.Game.Enum;

[Serializable]
public class ItemSlot
{
	public ItemType SlotType;

	public bool SlotOccupied;

	public UIAtlas Atlas;

	public string AbilityID;

	public UIButton Button;

	public UISprite Icon;

	public void ItemSlotState(bool occupied)
	{
		SlotOccupied = occupied;

		if (!occupied)
		{
			if (Button != null)
			{
				Button.isEnabled = true;
			}

			Atlas = null;
			AbilityID = null;
			Button = null;
			Icon = null;
		}
	}

	public void ChangeItemIcon(string spriteName)
	{
		if (Icon == null)
		{
			return;
		}

		if (Atlas != null)
		{
			Icon.atlas = Atlas;
		}

		Icon.spriteName = spriteName;
	}
}
