/*
 * Sends either the acting soccer actor or another actor held in a variable to a random point in
 * one of its zones. The zone can be kickoff, defence or attack, and movement is walking or
 * running. Execute issues a single SetTarget and returns Continue straight away, so the sequence
 * does not wait for arrival. With OtherPlayer set, the actor variable is resolved from the
 * variable set each run, and the run exits if it holds no actor.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Field;
using Engine.Util.Action;
using UnityEngine;
using BallGame.Engine.Util;
using BallGame.Engine.Game.Enum;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Navigate To Zone", "Player")]
    public class NavigateToZoneAction : ActionBase
    {
        /// <summary>
        /// Picks which zone of the moving actor is used: kickoff, defence or attack. Other values
        /// issue no move.
        /// </summary>
        public NavigateToZoneEnum NavigateToZoneOptions;
        /// <summary>
        /// Only Walking gives walk speed; any other value gives run speed.
        /// </summary>
        public NavigateToZoneSpeed NavigateSpeed;
        Vector3 _pos;

        /// <summary>
        /// When true, the actor in NavigateToZoneTarget moves instead of the acting actor.
        /// </summary>
        public bool OtherPlayer;
        public ActorVariable NavigateToZoneTarget;

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            // Direct cast, so every call needs the acting actor to be a SoccerActor, even when
            // another player is the one moving.
            SoccerActor localActor = (SoccerActor)actor;
            
            if (OtherPlayer)
            {
                // Replaces the serialized variable with the live one from the current variable
                // set, looked up by the stored Id.
                NavigateToZoneTarget = variables.GetVariables().GetActorVariable(NavigateToZoneTarget.Id);
                // An empty actor variable leaves nobody to move, so the sequence exits.
                if(NavigateToZoneTarget.Value == null)
                {
                    return ReturnType.Exit;
                }
                switch (NavigateToZoneOptions)
                {
                    case NavigateToZoneEnum.KickOffZone:
                        // The zone belongs to the other player, but the acting actor is passed to
                        // GetRandomPosition.
                        _pos = NavigateToZoneTarget.Value.KickOffZone.GetRandomPosition(actor);
                        // Walking chooses Speed.Walk; every other NavigateSpeed value falls
                        // through to Speed.Run.
                        if (NavigateSpeed == NavigateToZoneSpeed.Walking)
                        {
                            NavigateToZoneTarget.Value.SetTarget(_pos, SpeedExtension.Speed.Walk);
                            break;
                        }
                        else
                        {
                            NavigateToZoneTarget.Value.SetTarget(_pos, SpeedExtension.Speed.Run);
                        }
                        break;
                    case NavigateToZoneEnum.DefenceZone:
                        _pos = NavigateToZoneTarget.Value.DefenceZone.GetRandomPosition(actor);
                        if (NavigateSpeed == NavigateToZoneSpeed.Walking)
                        {
                            NavigateToZoneTarget.Value.SetTarget(_pos, SpeedExtension.Speed.Walk);
                            break;
                        }
                        else
                        {
                            NavigateToZoneTarget.Value.SetTarget(_pos, SpeedExtension.Speed.Run);
                        }
                        break;
                    case NavigateToZoneEnum.AttackZone:
                        _pos = NavigateToZoneTarget.Value.AttackZone.GetRandomPosition(actor);
                        if (NavigateSpeed == NavigateToZoneSpeed.Walking)
                        {
                            NavigateToZoneTarget.Value.SetTarget(_pos, SpeedExtension.Speed.Walk);
                            break;
                        }
                        else
                        {
                            NavigateToZoneTarget.Value.SetTarget(_pos, SpeedExtension.Speed.Run);
                        }
                        break;
                    default:
                        // Unknown zone options set no target but still return Continue.
                        break;
                }
            }
            else
            {
                switch (NavigateToZoneOptions)
                {
                    case NavigateToZoneEnum.KickOffZone:
                        // Own-zone branch: the same three zone cases, applied to the acting actor.
                        _pos = localActor.KickOffZone.GetRandomPosition(actor);
                        if (NavigateSpeed == NavigateToZoneSpeed.Walking)
                        {
                            actor.SetTarget(_pos, SpeedExtension.Speed.Walk);
                            break;
                        }
                        else
                        {
                            actor.SetTarget(_pos, SpeedExtension.Speed.Run);
                        }
                        break;
                    case NavigateToZoneEnum.DefenceZone:
                        _pos = localActor.DefenceZone.GetRandomPosition(actor);
                        if (NavigateSpeed == NavigateToZoneSpeed.Walking)
                        {
                            actor.SetTarget(_pos, SpeedExtension.Speed.Walk);
                            break;
                        }
                        else
                        {
                            actor.SetTarget(_pos, SpeedExtension.Speed.Run);
                        }
                        break;
                    case NavigateToZoneEnum.AttackZone:
                        _pos = localActor.AttackZone.GetRandomPosition(actor);
                        if (NavigateSpeed == NavigateToZoneSpeed.Walking)
                        {
                            actor.SetTarget(_pos, SpeedExtension.Speed.Walk);
                            break;
                        }
                        else
                        {
                            actor.SetTarget(_pos, SpeedExtension.Speed.Run);
                        }
                        break;
                    default:
                        break;
                }
            }

            // Continue is returned right after SetTarget; arrival is left to the actor's movement.
            return ReturnType.Continue;
        }
    }
}
