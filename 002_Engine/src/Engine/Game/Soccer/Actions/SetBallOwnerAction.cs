/*
 * Makes the acting actor the ball's owner through Ball.SetPlayer, passing false as the second
 * argument, then continues.
 */
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Editor.Project.Core.Attribute;
using BallGame.Engine.Behaviors;
using UnityEngine;
using Engine.Util.Action;
namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Set Ball Owner", "Player")]
    public class SetBallOwnerAction : ActionBase
    {

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            actor.Engine.Ball.SetPlayer((SoccerActor) actor, false);
            return ReturnType.Continue;
        }
    }
}
