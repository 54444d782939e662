/*
 * Gives a soccer actor a temporary speed override. On the first Execute it starts an engine timer
 * for Duration and turns on ModifiedSpeed. Execute keeps returning Execute until the timer
 * callback marks the run complete, then turns the override off and continues. Initialize resets
 * both flags and caches the actor as a SoccerActor.
 */
using System;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
using UnityEngine;
namespace Engine.Game.Soccer.Actions
{
    [Serializable]
    [CustomAction("Modify Speed", "Movement")]
    public class ModifySpeedAction : ActionBase
    {
        public float Duration;
        public float Speed;
        /// <summary>
        /// Ensures the timer is started and the speed applied only once per run, on the first
        /// Execute.
        /// </summary>
        private bool _countDown;
        private bool _complete;
        public SoccerActor _soccerActor;

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            base.Initialize(actor, target, variables);
            _countDown = false;
            _complete = false;
            _soccerActor = actor as SoccerActor;
        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            if (!_countDown)
            {
                // Duration is passed to the engine timer as is; OnTimerComplee runs when the timer
                // expires.
                actor.Engine.Timer.SetTimer(OnTimerComplee, Duration);
                _soccerActor.UseModifiedSpeed = true;
                _soccerActor.ModifiedSpeed = Speed;
                _countDown = true;
            }

            if (_complete)
            {
                _soccerActor.UseModifiedSpeed = false;
                return ReturnType.Continue;
            }

            return ReturnType.Execute;
        }

        /// <summary>
        /// Turns the override off at once so the actor's normal speed returns even before the next
        /// Execute notices _complete.
        /// </summary>
        private void OnTimerComplee()
        {
            _soccerActor.UseModifiedSpeed = false;
            _complete = true;
        }
    }
}
