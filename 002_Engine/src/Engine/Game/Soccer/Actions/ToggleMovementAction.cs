/*
 * Writes both locks for the acting actor in a single step: LockMovement goes to the
 * MecanimAnimatorBase component on its transform, and LockRotation goes to its animator's motor.
 */
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
using System;

namespace Engine.Game.Soccer.Actions
{
    [Serializable]
    [CustomAction("Toggle Movement", "Movement")]
    public class ToggleMovementAction : ActionBase
    {
        public bool LockRotation;
        public bool LockMovement;

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, IVariableSupport variables)
        {
            // Both flags are assigned on every run, so the same action type locks or unlocks
            // depending on its inspector values.
            actor.transform.GetComponent<BallGame.Engine.Locomotion.MecanimAnimatorBase>().LockMovement = LockMovement;
            actor.Animator.Motor.LockRotation = LockRotation;
            return ReturnType.Continue;
        }
    }
}
