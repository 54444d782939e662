/*
 * Reply to SaveCampaignsCommand, carrying the service's sync time as protobuf field 1.
 */
using GameCenter.Client.Abstract;
using ProtoBuf;
using System;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class SaveCampaignsResponse : ICommandResponse
    {
        #region get and set

        [ProtoMember(1)]
        public DateTime SyncTime { get; set; }

        #endregion
    }
}
