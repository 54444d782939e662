/*
 * Actor state that evaluates two formulas for the actor on entry, compares them according to
 * EqualityType, and moves to _success or _failure.
 */
using BallGame.Engine.Behaviors;
using Engine.Behaviors.Graph.States;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Core.Enums;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.States.Helpers;
using UnityEngine;

namespace Engine.Game.Soccer.States
{
    [System.Serializable]
    [CustomState("If Else Formula", StateType.ActorState, 75)]
    public class IfElseFormulaState : BaseState
    {
        public string FormulaOne;
        public string FormulaTwo;
        [SerializeField] private Node _success;
        [SerializeField] private Node _failure;
        public Equality EqualityType = Equality.Greater;

        public InZoneEnum ZoneOptions;

        public override void Enter(Actor actor)
        {
            base.Enter(actor);
            SoccerActor typedActor = (SoccerActor)actor;
            
            float one = typedActor.Engine.FormulaFactory.Calculate(this.FormulaOne, 0, actor);
            float two = typedActor.Engine.FormulaFactory.Calculate(this.FormulaTwo, 0, actor);

            // Greater succeeds when FormulaTwo exceeds FormulaOne, and Less when FormulaTwo is
            // below it; with one at 3 and two at 5, Greater succeeds and Less fails. Equal uses
            // exact float equality. Any other EqualityType leaves success false and routes to
            // _failure.
            bool success = false;

            switch (EqualityType)
            {
                case Equality.Greater:
                    if (two > one)
                    {
                        success = true;
                    }
                    break;
                case Equality.Equal:
                    if (one.Equals(two))
                    {
                        success = true;
                    }
                    break;
                case Equality.Less:
                    if (two < one)
                    {
                        success = true;
                    }
                    break;
            }

            MoveToDefaultStateInNode(success ? _success : _failure);
        }
    }
}
