using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Components.Objective
{
    /// <summary>
    /// Met when the player's team scores more goals than the opponent.
    /// </summary>
    [ObjectiveClass("Win")]
    public class WinObjective : ObjectiveBase
    {
        public override bool DidComplete()
        {
            var result = Match.MatchResult;
            return result.PlayerOneStats.Goals.Count > result.PlayerTwoStats.Goals.Count;
        }
    }
}
