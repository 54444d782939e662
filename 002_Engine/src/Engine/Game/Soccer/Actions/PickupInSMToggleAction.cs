/*
 * Sets the acting soccer actor's PickUpInSpecialMoves flag to Toggle, then continues.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Editor.Project.Core.Attribute;
using UnityEngine;
using Engine.Util.Action;
namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Can Pickup during SM", "Player")]
    public class PickupInSMToggleAction : ActionBase
    {
        public bool Toggle;

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            // The as-cast yields null for a non-SoccerActor, and the next line then dereferences
            // it.
            SoccerActor sActor = actor as SoccerActor;

            sActor.PickUpInSpecialMoves = Toggle;

            return ReturnType.Continue;
        }
    }
}
