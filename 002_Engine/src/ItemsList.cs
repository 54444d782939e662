/*
 * Shows MenuManager's equipped slots of one item type (power-ups or special moves). When UiItem
 * fills slot i it calls UseSlot(i), and the i-th sprite of SlotIcons takes that slot's atlas and
 * icon.
 */
using System.Collections.Generic;
using BallGame.Engine.Game.Enum;
using UnityEngine;

public class ItemsList : MonoBehaviour
{
	public ItemType ListType;

	public List<UISprite> SlotIcons = new List<UISprite>();

	public void UseSlot(int index)
	{
		MenuManager menu = MenuManager.Instance;
		if (menu == null || index < 0 || index >= SlotIcons.Count)
		{
			return;
		}

		List<ItemSlot> slots = ListType == ItemType.SpecialMove ? menu.EquipedSpecialMoves : menu.EquipedPowerUps;
		ItemSlot slot = slots[index];

		UISprite target = SlotIcons[index];
		if (slot.Atlas != null)
		{
			target.atlas = slot.Atlas;
		}
		if (slot.Icon != null)
		{
			target.spriteName = slot.Icon.spriteName;
		}
	}
}
