using Engine.Editor.Project.Core.Attribute;

namespace Engine.Game.Soccer.Components.Objective
{
    /// <summary>
    /// Met when the player's team has the ball for at least Percent of the match time.
    /// </summary>
    [ObjectiveClass("Possession")]
    public class PossessionObjective : ObjectiveBase
    {
        public float Percent = 50f;

        public override bool DidComplete()
        {
            var match = Match;
            return match.MatchResult.PlayerOneStats.BallOwnedTime / match.Database.TotalGameTime * 100f >= Percent;
        }
    }
}
