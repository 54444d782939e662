/*
 * Formula step that replaces the running value with its square root, so 9 becomes 3; Mathf.Sqrt of
 * a negative value gives NaN.
 */
using BallGame.Engine.Behaviors;
using Engine.Editor.Project.Core.Attribute;
using UnityEngine;

namespace Engine.Database.Formulas
{
    [CustomFormula("Square Root", "Maths")]
    public class SquareRootAction : BaseFormulaAction
    {
        public override float Calculate(float currentValue, Actor actor, Actor target, Formula action)
        {
            return Mathf.Sqrt(currentValue);
        }
    }
}
