/*
 * Player profile returned for GetUserCommand, gathering in one message what the save commands
 * write separately: team details, tokens and level, store items, abilities and skills, campaigns,
 * flags, stats and achievements. Each property is a numbered protobuf field, and sender and
 * receiver match values by these numbers rather than by names, so tags 1 to 23 must keep their
 * meaning, and new data needs a new, unused number.
 */
using GameCenter.Client.Abstract;
using ProtoBuf;
using System;
using System.Collections.Generic;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class GetUserResponse : ICommandResponse
    {
        [ProtoMember(1)]
        public ulong Id { get; set; }
        [ProtoMember(2)]
        public string Email { get; set; }
        [ProtoMember(3)]
        public string UserId { get; set; }
        [ProtoMember(4)]
        public DateTime CreatedAt { get; set; }
        [ProtoMember(5)]
        public string TeamName { get; set; }
        [ProtoMember(6)]
        public string TeamDescription { get; set; }
        [ProtoMember(7)]
        public short IconId { get; set; }
        [ProtoMember(8)]
        public short IconColor { get; set; }
        [ProtoMember(9)]
        public uint Tokens { get; set; }
        [ProtoMember(10)]
        public uint Xp { get; set; }
        [ProtoMember(11)]
        public ushort Level { get; set; }
        [ProtoMember(12)]
        public ushort FootyCount { get; set; }
        /// <summary>
        /// Both item dictionaries map a string key to a short, the same shape that
        /// SaveStoreItemsCommand sends.
        /// </summary>
        [ProtoMember(13)]
        public Dictionary<string, short> InventoryItems { get; set; }
        [ProtoMember(14)]
        public Dictionary<string, short> EquippedItems { get; set; }
        [ProtoMember(15)]
        public Dictionary<string,short> Abilities { get; set; }
        [ProtoMember(16)]
        public Dictionary<string,short> Skills { get; set; }
        /// <summary>
        /// Each campaign key maps to a CampaignProto, matching the dictionary that
        /// SaveCampaignsCommand saves.
        /// </summary>
        [ProtoMember(17)]
        public Dictionary<string, CampaignProto> Campaigns { get; set; }
        [ProtoMember(18)]
        public string UserName { get; set; }
        [ProtoMember(19)]
        public UserStatsProto UserStatsProto { get; set; }
        [ProtoMember(20)]
        public Dictionary<string,bool> UserFlags { get; set; }
        [ProtoMember(21)]
        public UserAchievementsProto Achievements { get; set; }
        [ProtoMember(22)]
        public uint TotalPlayTime { get; set; }
        [ProtoMember(23)]
        public uint PremiumTokens { get; set; }
    }
}
