/*
 * Player state that builds charge while action two is held. Enter clears the exit flag and starts
 * a coroutine that evaluates Formula for the actor once per frame and adds the result to its
 * charge. Execute watches the same button and, on release, sets the flag and moves to _onComplete.
 * Exit also sets the flag, then copies ChargePower into LastChargePower and zeroes it.
 */
using System.Collections;
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("Build Charge", StateType.PlayerState, 75)]
    public class BuildChargeState : BaseState
    {
        [SerializeField] private Node _onComplete;
        public string Formula;
        public string TickFormula;


        private SoccerActor _typedActor;
        private bool _didExit;
        private int _currentTimer;
        
        public override void Enter(Actor actor)
        {
            base.Enter(actor);

            _didExit = false;

            _typedActor = (SoccerActor) actor;

            _currentTimer = -1;

            StartCoroutine(BuildCharge());
        }

        public IEnumerator BuildCharge()
        {
            // Both the button and the exit flag are checked before each addition, so charging
            // stops once the button reads released or the state has been left.
            while (_typedActor.Engine.ActionTwoPressed && _didExit == false)
            {
                var charge = _typedActor.Engine.FormulaFactory.Calculate(Formula, 0, _typedActor);
                var tick = _typedActor.Engine.FormulaFactory.Calculate(TickFormula, 0, _typedActor);

                _typedActor.Info.AddCharge(charge);
                yield return new WaitForEndOfFrame();
            }
        }

        public override void Execute(Actor actor)
        {
            base.Execute(actor);

            if (!actor.Engine.ActionTwoPressed)
            {
                _didExit = true;
                MoveToDefaultStateInNode(_onComplete);
            }
        }

        public override void Exit(Actor actor)
        {
            _didExit = true;

            actor.Info.LastChargePower = actor.Info.ChargePower;
            actor.Info.ChargePower = 0f;
        }
    }
}
