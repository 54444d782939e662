/*
 * Asks the service for a player's profile, identifying the player by email and user id; the reply
 * type is GetUserResponse.
 */
using GameCenter.Client.Abstract;
using ProtoBuf;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class GetUserCommand : ICommand<GetUserResponse>
    {
        #region getter / setters

        [ProtoMember(1)]
        public string Email { get; set; }

        [ProtoMember(2)]
        public string UserId { get; set; }

        #endregion
    }
}
