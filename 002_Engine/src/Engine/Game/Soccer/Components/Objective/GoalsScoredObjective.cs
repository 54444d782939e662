using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Components.Objective
{
    /// <summary>
    /// Met when the player's team scores at least Goals goals.
    /// </summary>
    [ObjectiveClass("Goals Scored")]
    public class GoalsScoredObjective : ObjectiveBase
    {
        public int Goals = 1;

        public override bool DidComplete()
        {
            return Match.MatchResult.PlayerOneStats.Goals.Count >= Goals;
        }
    }
}
