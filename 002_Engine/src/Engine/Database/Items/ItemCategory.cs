/*
 * Named category holding an ordered list of items, with lookups by item Id that return an index,
 * the item itself or its quantity. Its own Id stays empty until RegenerateId assigns a GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Engine.Database.Items
{
    [Serializable]
    public class ItemCategory : MonoBehaviour
    {
        public string Name = "New Category";
        public List<ItemBase> Items = new List<ItemBase>();

        [SerializeField]
        private string _id;
        public string Description;
        public string ActiveInUi;
        public int SortIndex;

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public void RegenerateId()
        {
            _id = Guid.NewGuid().ToString();
        }
        public void AddItem(ItemBase item)
        {
            Items.Add(item);
        }
        /// <summary>
        /// A null id returns -1 without scanning, so items whose Id is still null are never matched
        /// here; otherwise the first match's index is returned.
        /// </summary>
        public int GetItemIndex(string id)
        {
            if (id == null)
                return -1;

            for (int i = 0; i < Items.Count; i++)
            {
                if (id == Items[i].Id)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Unlike GetItemIndex, a null id matches the first item whose Id is null; no match returns
        /// null.
        /// </summary>
        public ItemBase GetItemById(string id)
        {
            return Items.FirstOrDefault(item => item.Id == id);
        }

        /// <summary>
        /// Returns the Quantity of the first item with that Id, or -1 when no item has it.
        /// </summary>
        public int GetItemQuantity(string id)
        {
            foreach (ItemBase item in Items.Where(item => item.Id == id))
            {
                return item.Quantity;
            }
            return -1;
        }
        /// <summary>
        /// Returns item names in list order; an empty list gives an empty array.
        /// </summary>
        public string[] GetItemNames()
        {
            string[] items = new string[Items.Count];

            for (int i = 0; i < Items.Count; i++)
            {
                items[i] = Items[i].Name;
            }

            return items;
        }
    }
}
