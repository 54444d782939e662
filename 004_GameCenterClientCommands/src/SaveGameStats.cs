/*
 * Statistics for one side of a single match, sent twice in GameStatsEntryCommand, once for each
 * side. Counts are shorts, times are doubles, and the special moves, boosters and special shots
 * used are string lists.
 */
using ProtoBuf;
using System.Collections.Generic;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class SaveGameStats
    {
        #region getter/setter

        [ProtoMember(1)]
        public bool IsAi { get; set; }

        /// <summary>
        /// Goals is a list of shorts, not a single count; protobuf-net writes nothing for an empty
        /// list, so the receiver may read null.
        /// </summary>
        [ProtoMember(2)]
        public List<short> Goals { get; set; }

        [ProtoMember(3)]
        public short Shots { get; set; }

        [ProtoMember(4)]
        public short Passes { get; set; }

        [ProtoMember(5)]
        public short TacklesSuccess { get; set; }

        [ProtoMember(6)]
        public short TacklesFail { get; set; }

        [ProtoMember(7)]
        public short TacklesLostBall { get; set; }

        [ProtoMember(8)]
        public double BallOwnedTime { get; set; }

        [ProtoMember(9)]
        public double DefenceTime { get; set; }

        [ProtoMember(10)]
        public double AttackTime { get; set; }

        [ProtoMember(11)]
        public List<string> SpecialMovesUsed { get; set; }

        [ProtoMember(12)]
        public List<string> BoostersUsed { get; set; }

        [ProtoMember(13)]
        public List<string> SpecialShotsUsed { get; set; } 

        #endregion
    }
}
