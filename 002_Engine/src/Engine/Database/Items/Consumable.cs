/*
 * Item subtype that adds a consumable category, an ability id and a store product id to the shared
 * ItemBase fields.
 */
using System;
using UnityEngine;

namespace Engine.Database.Items
{
    [Serializable]
    public class Consumable : ItemBase
    {
        public ConsumableType Type;
        public string AbilityId;
        public string GoogleStoreId;

        public enum ConsumableType
        {
            Booster, XP, Coin, Footies
        }

    }
}
