// The match's tackles and special moves as the game counts them in its stats (player one | player
// two; with no one at the controls both AI teams count as player two), printed by `show`.
using System.Collections.Generic;
using System.Linq;
using BallGame.Engine.Game;
using GameCenter.Client.Commands;

namespace Host
{
    public static partial class Scenes
    {
        public static string TacticsLine(Match match)
        {
            SaveGameStats one = match.MatchResult.PlayerOneStats, two = match.MatchResult.PlayerTwoStats;
            return string.Format("tackles: won {0}|{1} missed {2}|{3} lost the ball {4}|{5}; special moves: {6} | {7}; special shots: {8} | {9}",
                one.TacklesSuccess, two.TacklesSuccess, one.TacklesFail, two.TacklesFail, one.TacklesLostBall, two.TacklesLostBall,
                Names(match, one.SpecialMovesUsed), Names(match, two.SpecialMovesUsed), Names(match, one.SpecialShotsUsed), Names(match, two.SpecialShotsUsed));
        }

        static string Names(Match match, List<string> ids)
        {
            return ids != null && ids.Count > 0 ? string.Join(",", ids.Select(id => match.Database.GetAbility(id) != null ? match.Database.GetAbility(id).Name : id)) : "none";
        }
    }
}
