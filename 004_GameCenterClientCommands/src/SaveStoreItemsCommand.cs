/*
 * Saves a player's inventory and equipped items, each a map from a string key to a short, for a
 * player named by email and username; SaveStoreItemsResponse returns the sync time.
 */
using GameCenter.Client.Abstract;
using ProtoBuf;
using System.Collections.Generic;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class SaveStoreItemsCommand : ICommand<SaveStoreItemsResponse>
    {
        #region get & set

        [ProtoMember(1)]
        public string Email { get; set; }

        [ProtoMember(2)]
        public string Username { get; set; }

        [ProtoMember(3)]
        public Dictionary<string, short> InventoryItems { get; set; }

        [ProtoMember(4)]
        public Dictionary<string, short> EquippedItems { get; set; } 

        #endregion
    }
}
