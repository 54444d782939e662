/*
 * Serializable shop item data: name, icon, price, duration, quantity, minimum level, description
 * and real-money fields. The GUID id stays empty until RegenerateId is called.
 */
using System;
using Engine.Game.Soccer.Engine.Database;
using UnityEngine;

namespace Engine.Database.Items
{
    [Serializable]
    public class ItemBase : MonoBehaviour, IComparable<ItemBase>
    {
        public string Name = "New Item";
        public AtlasTexture Icon = new AtlasTexture();
        public int Price;
        public float Duration;
        public bool VisibleInShop = true;

        public int Quantity = 1;

        public int MinLevel;

        [SerializeField]
        private string _id;
        public string Description;
        public int SortIndex;

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public bool RealMoney;
        public string RealMoneyValue;
        public float PremiumValue;

        public void RegenerateId()
        {
            _id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Orders by SortIndex ascending, so List.Sort puts lower indices first; equal indices
        /// return 0 and keep no set order under the unstable List.Sort, and a null other throws.
        /// </summary>
        public int CompareTo(ItemBase other)
        {
            if (SortIndex > other.SortIndex)
            {
                return 1;
            }

            if (SortIndex < other.SortIndex)
            {
                return -1;
            }

            return 0;
        }
    }
}
