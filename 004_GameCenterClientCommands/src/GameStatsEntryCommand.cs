/*
 * Reports one match's statistics for both sides, each a SaveGameStats, under a user id and a
 * campaign Guid; GameStatsEntryResponse is its reply type.
 */
using System;
using GameCenter.Client.Abstract;
using ProtoBuf;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class GameStatsEntryCommand : ICommand<GameStatsEntryResponse>
    {
        [ProtoMember(1)]
        public string UserId { get; set; }
        [ProtoMember(2)]
        public Guid CampaignId { get; set; }
        [ProtoMember(3)]
        public SaveGameStats PlayerOneStats { get; set; }
        [ProtoMember(4)]
        public SaveGameStats PlayerTwoStats { get; set; }
    }
}
