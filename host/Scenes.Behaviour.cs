using BallGame.Engine.Game;

namespace Host
{
    public static partial class Scenes
    {
        // The play so far from the match's own stats, home-away as on the scoreboard: passes, shots,
        // shots kept out (the results screen's "goals defended": the other side's shots less its goals),
        // tackles won and special moves used.
        public static string PlayLine(Match match)
        {
            var one = match.MatchResult.PlayerOneStats;
            var two = match.MatchResult.PlayerTwoStats;
            return string.Format("play: passes {0}-{1} shots {2}-{3} saves {4}-{5} tackles {6}-{7} moves {8}-{9}",
                one.Passes, two.Passes, one.Shots, two.Shots, two.Shots - two.Goals.Count, one.Shots - one.Goals.Count,
                one.TacklesSuccess, two.TacklesSuccess, Count(one.SpecialMovesUsed), Count(two.SpecialMovesUsed));
        }

        static int Count(System.Collections.Generic.List<string> used)
        {
            return used != null ? used.Count : 0;
        }
    }
}
