/*
 * Clears the acting actor's threat through Info.ResetThreat, then continues.
 */
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using BallGame.Engine.Behaviors;
using UnityEngine;
namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Actor Reset Threat", "Player")]
    public class ResetThreatAction : ActionBase
    {
        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            actor.Info.ResetThreat();
            return ReturnType.Continue;
        }
    }
}
