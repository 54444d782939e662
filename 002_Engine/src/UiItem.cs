/*
 * A pickable menu item that, when pressed, places itself in the first free equipment slot held by
 * MenuManager. Special moves go to EquipedSpecialMoves and power-ups to EquipedPowerUps. The slot
 * receives this item's atlas, ability id, button and icon. The item's own button is then disabled,
 * and ItemHolder is told which slot index was used. ItemState(true) makes the item pickable again.
 */
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using UnityEngine;

public class UiItem : MonoBehaviour
{
	public ItemType ItemType;

	[HideInInspector]
	public string SpriteName;

	public UISprite Icon;

	public UIButton Button;

	[HideInInspector]
	public UIAtlas Atlas;

	public ItemsList ItemHolder;

	public string AbilityID;

	[HideInInspector]
	public int _choiceIndex;

	public Database Database;

	private void Start()
	{
		// Records the icon's starting sprite name and atlas; the atlas is later handed to the
		// slot.
		if (Icon != null)
		{
			SpriteName = Icon.spriteName;
			Atlas = Icon.atlas;
		}
	}

	public void ItemState(bool isEmpty)
	{
		if (isEmpty)
		{
			if (Button != null)
			{
				Button.isEnabled = true;
			}
		}
		else if (Button != null)
		{
			Button.isEnabled = false;
		}
	}

	public void PressSkill()
	{
		MenuManager instance = MenuManager.Instance;
		if (!(instance != null))
		{
			return;
		}
		if (ItemType == ItemType.SpecialMove)
		{
			if (!instance.CheckEmptySpecialMovesSlots())
			{
				return;
			}
			int emptySpecialMovesSlot = instance.GetEmptySpecialMovesSlot();
			// A negative index means no slot is free, so nothing changes.
			if (emptySpecialMovesSlot >= 0)
			{
				ItemSlot itemSlot = instance.EquipedSpecialMoves[emptySpecialMovesSlot];
				itemSlot.ItemSlotState(true);
				itemSlot.Atlas = Atlas;
				itemSlot.AbilityID = AbilityID;
				itemSlot.Button = Button;
				itemSlot.Icon = Icon;
				itemSlot.ChangeItemIcon(Icon.spriteName);
				ItemState(false);
				if (ItemHolder != null)
				{
					ItemHolder.UseSlot(emptySpecialMovesSlot);
				}
			}
		}
		else if (ItemType == ItemType.PowerUp && instance.CheckEmptyPowerUpSlots())
		{
			int emptyPowerUpSlot = instance.GetEmptyPowerUpSlot();
			if (emptyPowerUpSlot >= 0)
			{
				ItemSlot powerUpSlot = instance.EquipedPowerUps[emptyPowerUpSlot];
				powerUpSlot.ItemSlotState(true);
				powerUpSlot.Atlas = Atlas;
				powerUpSlot.AbilityID = AbilityID;
				powerUpSlot.Button = Button;
				powerUpSlot.Icon = Icon;
				powerUpSlot.ChangeItemIcon(Icon.spriteName);
				ItemState(false);
				if (ItemHolder != null)
				{
					ItemHolder.UseSlot(emptyPowerUpSlot);
				}
			}
		}
	}
}
