using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Components.Objective
{
    /// <summary>
    /// Met when the player's team lets in no more than MaxGoals goals (0: a clean sheet).
    /// </summary>
    [ObjectiveClass("Goals Conceded")]
    public class GoalsConcededObjective : ObjectiveBase
    {
        public int MaxGoals;

        public override bool DidComplete()
        {
            return Match.MatchResult.PlayerTwoStats.Goals.Count <= MaxGoals;
        }
    }
}
