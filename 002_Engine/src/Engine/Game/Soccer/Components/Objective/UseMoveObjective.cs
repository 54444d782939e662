using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Components.Objective
{
    /// <summary>
    /// Met when the player's team uses at least Moves special moves or special shots.
    /// </summary>
    [ObjectiveClass("Use Special Move")]
    public class UseMoveObjective : ObjectiveBase
    {
        public int Moves = 1;

        public override bool DidComplete()
        {
            var stats = Match.MatchResult.PlayerOneStats;
            return stats.SpecialMovesUsed.Count + stats.SpecialShotsUsed.Count >= Moves;
        }
    }
}
