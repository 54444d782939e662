/*
 * Sets the acting team's CanSwitchPlayer flag to the configured value and always returns Continue.
 */
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
using Engine.Database.Variables;
using BallGame.Engine.Behaviors;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Toggle Switch Player", "Controlled Team")]
    public class CanSwitchPlayerAction : ActionBase
    {
        public bool CanSwitch;

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            actor.Team.CanSwitchPlayer = CanSwitch;
            return ReturnType.Continue;
        }

    }
}
