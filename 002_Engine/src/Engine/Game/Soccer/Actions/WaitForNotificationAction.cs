/*
 * Blocks a sequence until its public Continue flag is set from outside, returning Execute in the
 * meantime. Initialize clears the flag, and half time ends the wait with Exit.
 */
using Engine.Editor.Project.Core.Attribute;
using BallGame.Engine.Game.Enum;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Wait for Notification", "Notifications")]
    public class WaitForNotificationAction : ActionBase
    {
        public bool Continue;
        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            base.Initialize(actor, target, variables);
            Continue = false;
        }

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            // Checked first, so half time exits even when Continue is already true.
            if (actor.Match.MatchStatus == MatchStatus.HalfTime)
            {
                return ReturnType.Exit;
            }
            return Continue ? ReturnType.Continue : ReturnType.Execute;
        }
    }
}
