using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Components.Objective
{
    /// <summary>
    /// Met when the player's team wins by at least Difference goals.
    /// </summary>
    [ObjectiveClass("Goal Difference")]
    public class GoalDifferenceObjective : ObjectiveBase
    {
        public int Difference = 2;

        public override bool DidComplete()
        {
            var result = Match.MatchResult;
            return result.PlayerOneStats.Goals.Count - result.PlayerTwoStats.Goals.Count >= Difference;
        }
    }
}
