/*
 * Checks on every Execute, not only on Enter, whether the ball's position lies inside one of the
 * acting SoccerActor's zones, and moves to the default state of _insideZone or _notInsideZone.
 * ZoneOptions chooses between AttackZone and DefenceZone.
 */
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;
using System;
using UnityEngine;


namespace Engine.Game.Soccer.States
{
    [Serializable]
    [CustomState("Ball In Zone", StateType.ActorState, 75)]
    public class BallInZoneState : BaseState
    {
        [SerializeField]
        Node _insideZone;
        [SerializeField]
        Node _notInsideZone;

        public InZoneEnum ZoneOptions;

        public override void Execute(BallGame.Engine.Behaviors.Actor actor)
        {
            base.Execute(actor);
            // An actor that is not a SoccerActor gives null here and always takes _notInsideZone.
            Actors.SoccerActor soccerActor = actor as Actors.SoccerActor;
            // A ZoneOptions value other than the two cases below makes no transition.
            switch (ZoneOptions)
            {
                case InZoneEnum.AttackZone:
                    if (soccerActor != null && soccerActor.AttackZone.IsInside(actor.Engine.Ball.Pos()))
                    {
                        MoveToDefaultStateInNode(_insideZone);
                    }
                    else
                    {
                        MoveToDefaultStateInNode(_notInsideZone);
                    }
                    break;
                case InZoneEnum.DefenceZone:
                    if (soccerActor != null && soccerActor.DefenceZone.IsInside(actor.Engine.Ball.Pos()))
                    {
                        MoveToDefaultStateInNode(_insideZone);
                    }
                    else
                    {
                        MoveToDefaultStateInNode(_notInsideZone);
                    }
                    break;
            }
        }
    }
}
