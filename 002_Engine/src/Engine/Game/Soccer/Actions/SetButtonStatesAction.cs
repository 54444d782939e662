/*
 * Sets the engine's two action button modes from Button1 and Button2, then continues.
 */
using System;
using BallGame.Engine.Behaviors;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{
    [Serializable]
    [CustomAction("Set Button States", "Control")]
    public class SetButtonStatesAction : ActionBase
    {
        public ActionButtonMode Button1;
        public ActionButtonMode Button2;

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            // These are engine-wide values, so they apply to input as a whole rather than to this
            // actor alone.
            actor.Engine.ActionOneMode = Button1;
            actor.Engine.ActionTwoMode = Button2;

            return ReturnType.Continue;
        }
    }
}
