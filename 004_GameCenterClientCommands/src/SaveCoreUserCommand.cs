/*
 * Saves a player's core profile: team name, description and icon, tokens, experience, level,
 * FootyCount, username, stats and flags, keyed by email and user id. Store items, skills and
 * campaigns are not part of it; separate commands save those.
 */
using GameCenter.Client.Abstract;
using ProtoBuf;
using System.Collections.Generic;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class SaveCoreUserCommand : ICommand<SaveCoreUserResponse>
    {
        #region get and set

        [ProtoMember(1)]
        public string Email { get; set; }

        [ProtoMember(2)]
        public string UserId { get; set; }

        [ProtoMember(3)]
        public string TeamName { get; set; }

        [ProtoMember(4)]
        public string TeamDescription { get; set; }

        [ProtoMember(5)]
        public short IconId { get; set; }

        [ProtoMember(6)]
        public short IconColor { get; set; }

        /// <summary>
        /// Tokens and Xp are uint, as in GetUserResponse; Level and FootyCount are ushort here, so
        /// each of those two must lie between 0 and 65535.
        /// </summary>
        [ProtoMember(7)]
        public uint Tokens { get; set; }

        [ProtoMember(8)]
        public uint Xp { get; set; }

        [ProtoMember(9)]
        public ushort Level { get; set; }

        [ProtoMember(10)]
        public ushort FootyCount { get; set; }

        [ProtoMember(11)]
        public string UserName { get; set; }

        [ProtoMember(12)]
        public UserStatsProto UserStats { get; set; }

        [ProtoMember(13)]
        public Dictionary<string, bool> UserFlags { get; set; } 

        #endregion
    }
}
