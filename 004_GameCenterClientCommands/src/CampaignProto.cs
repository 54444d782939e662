/*
 * Protobuf contract for one campaign's progress: a short play count and a list of sub-objective
 * strings.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class CampaignProto
    {
        [ProtoMember(1)]
        public short PlayCount { get; set; }
        [ProtoMember(2)]
        public List<string> SubObjectives { get; set; }
    }
}
