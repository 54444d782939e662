/*
 * Saves a player's abilities and skills, each a map from a string key to a short, for a player
 * named by email and username; SaveSkillsResponse returns the sync time.
 */
using GameCenter.Client.Abstract;
using ProtoBuf;
using System.Collections.Generic;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class SaveSkillsCommand : ICommand<SaveSkillsResponse>
    {

        #region get and set

        [ProtoMember(1)]
        public string Email { get; set; }

        [ProtoMember(2)]
        public string Username { get; set; }

        [ProtoMember(3)]
        public Dictionary<string, short> Abilities { get; set; }

        [ProtoMember(4)]
        public Dictionary<string, short> Skills { get; set; }

        #endregion
    }
}
