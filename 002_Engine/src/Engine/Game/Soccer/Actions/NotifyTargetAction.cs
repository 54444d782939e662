/*
 * Sends the target actor to the ability factory's Notify at initialization, then finishes on the
 * first Execute.
 */
using System;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Notify Target", "Notifications")]
    public class NotifyTargetAction : ActionBase
    {

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            base.Initialize(actor, target, variables);
            if (target != null)
            {
                target.Engine.AbilityFactory.Notify(target);
            }
            else
            {
                // Initialize throws when the target is null, so a missing target stops the action
                // before Execute runs.
                throw new Exception("No target to notify!");
            }
        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            return ReturnType.Continue;
        }
    }
}
