/*
 * Running achievement totals for a player, carried in GetUserResponse. The members are public int
 * fields, not properties; protobuf-net serializes them by their tags 1 to 8 just the same, and an
 * int caps each total at 2,147,483,647.
 */
using ProtoBuf;

namespace GameCenter.Client.Commands
{
    [ProtoContract]
    public class UserAchievementsProto
    {
        /// <summary>
        /// Number of goals scored
        /// </summary>
        [ProtoMember(1)]
        public int NumberOfGoals;

        /// <summary>
        /// Number of tackles performed
        /// </summary>
        [ProtoMember(2)]
        public int NumberOfTackles;

        /// <summary>
        /// Number of passes performed
        /// </summary>
        [ProtoMember(3)]
        public int NumberOfPasses;

        /// <summary>
        /// Number of games won
        /// </summary>
        [ProtoMember(4)]
        public int NumberOfGamesWon;

        /// <summary>
        /// Number of boosters used
        /// </summary>
        [ProtoMember(5)]
        public int NumberOfBoostersUsed;

        /// <summary>
        /// Number of special moves used
        /// </summary>
        [ProtoMember(6)]
        public int NumberOfMovesUsed;

        /// <summary>
        /// Amount of money spent
        /// </summary>
        [ProtoMember(7)]
        public int AmountOfMoneySpent;

        /// <summary>
        /// Number of total games played
        /// </summary>
        [ProtoMember(8)]
        public int TotalGamesPlayed;

        /// <summary>
        /// protobuf-net creates instances through this parameterless constructor when reading, so
        /// any added constructor must leave it in place.
        /// </summary>
        public UserAchievementsProto() { }
    }
} 
