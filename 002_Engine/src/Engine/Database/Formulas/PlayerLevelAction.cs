/*
 * Formula step that starts from 1 and applies Operator with the incoming value as the right
 * operand, so the running value is replaced by the result rather than updated.
 */
using BallGame.Engine.Behaviors;
using Engine.Editor.Project.Core.Attribute;
using UnityEngine;

namespace Engine.Database.Formulas
{
    [CustomFormula("Player Level Input", "Actor")]
    public class PlayerLevelAction : BaseFormulaAction
    {
        public string Operator = "Add";

        public string CurveValue;
        public string FormulaValue;

        public int CurveLevel;
        public bool SqrRoot;
        public bool UseTargetActor;


        public override float Calculate(float currentValue, Actor actor, Actor target, Formula action)
        {
            var value = 1f;
            // Example with an incoming value of 4: Add gives 5, Sub gives -3, Divide gives 0.25,
            // Power Of gives 1; an incoming 0 with Divide gives infinity, and an unrecognized
            // Operator returns 1.
            switch (Operator)
            {
                case "Add":
                    value += currentValue;
                    break;
                case "Sub":
                    value -= currentValue;
                    break;
                case "Multiply":
                    value *= currentValue;
                    break;
                case "Divide":
                    value /= currentValue;
                    break;
                case "Modulo":
                    value %= currentValue;
                    break;
                case "Power Of":
                    value = Mathf.Pow(value, currentValue);
                    break;
            }

            return value;
        }
    }
}
