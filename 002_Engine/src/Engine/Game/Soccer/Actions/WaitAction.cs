/*
 * Holds an action sequence for a set time. The first Execute after Initialize starts one engine
 * timer, using WaitTime or the value of the Time variable. Later calls return Execute until the
 * timer callback marks the wait complete.
 */
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
using System;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
    [Serializable]
    [CustomAction("Wait", "Time")]
    public class WaitAction : ActionBase
    {
        public float WaitTime;
        public bool UseCustomTime = true;
        public FloatVariable Time;
        /// <summary>
        /// Guards the timer start, so repeated Execute calls schedule it only once per Initialize.
        /// </summary>
        bool _countDown;
        bool _complete;

        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, IVariableSupport variables)
        {
            base.Initialize(actor, target, variables);
            // Clearing both flags lets the same instance wait again on its next use.
            _countDown = false;
            _complete = false;
        }

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, IVariableSupport variables)
        {
            if (!UseCustomTime)
            {
                // The variable is re-resolved on every call, but its value is read only when the
                // timer starts.
                Time = variables.GetVariables().GetFloatVariable(Time.Id);
            }
            if (!_countDown)
            {
                actor.Engine.Timer.SetTimer(OnTimerComplee, UseCustomTime ? WaitTime : Time.Value, false);
                _countDown = true;
            }
            if (_complete)
            {
                return ReturnType.Continue;
            }

            return ReturnType.Execute;
        }



        void OnTimerComplee()
        {
            _complete = true;
        }
    }
}
