/*
 * Saves campaign progress for a player named by email and username, sending a map from campaign
 * key to CampaignProto; the service replies with a SaveCampaignsResponse sync time.
 */
using GameCenter.Client.Abstract;
using ProtoBuf;
using System.Collections.Generic;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class SaveCampaignsCommand : ICommand<SaveCampaignsResponse>
    {
        #region get and set

        [ProtoMember(1)]
        public string Email { get; set; }

        [ProtoMember(2)]
        public string Username { get; set; }

        [ProtoMember(3)]
        public Dictionary<string, CampaignProto> Campaigns { get; set; }

        #endregion
    }
}
