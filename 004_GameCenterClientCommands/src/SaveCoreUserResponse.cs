/*
 * Reply to SaveCoreUserCommand, carrying the service's sync time as protobuf field 1.
 */
using GameCenter.Client.Abstract;
using ProtoBuf;
using System;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class SaveCoreUserResponse : ICommandResponse
    {
        #region getter / setter

        [ProtoMember(1)]
        public DateTime SyncTime { get; set; }

        #endregion
    }
}
