/*
 * A named formula that folds a start value through its ordered Actions list, each action receiving
 * the previous result, then clamps the result to MinValue and MaxValue when the matching Use flags
 * are set. Id is empty until Initialize assigns a fresh GUID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BallGame.Engine.Behaviors;
using UnityEngine;

namespace Engine.Database.Formulas
{
    [Serializable]
    public class Formula : MonoBehaviour
    {
        public string Name = "New Formula";

        [SerializeField]
        private string _id;

        public float MinValue;
        public float MaxValue;

        public bool UseMinValue;
        public bool UseMaxValue;

        public List<BaseFormulaAction> Actions = new List<BaseFormulaAction>();

        public bool AIOnly = true;

        public bool Display;

        public string Id
        {
            get
            {
                return _id;
            }
        }

        public void Initialize()
        {
            _id = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// MemberwiseClone is shallow, so the copy shares this formula's Actions list instance and
        /// its _id.
        /// </summary>
        public Formula Clone()
        {
            return (Formula)MemberwiseClone();
        }

        public void AddStep(BaseFormulaAction step)
        {
            Actions.Add(step);
        }

        public float Calculate(float startValue, Actor actor, Actor target)
        {
            float value = 0; ;
            try
            {
                // Example: start 10, then an Add 5 step and a Multiply 2 step give 30; an empty
                // Actions list returns the start value unchanged.
                value = Actions.Aggregate(startValue, (current, a) => a.Calculate(current, actor, target, this));
            }
            catch (Exception ex)
            {
                // An exception from any action is logged and makes the whole result 0, skipping
                // the clamps.
                Debug.LogError("Could not aggregate formula actions in " + Name + ex.Message);
                return 0;
            }

            // Max is applied before min, so with both enabled and MinValue above MaxValue the
            // result ends at MinValue.
            if (value > MaxValue && UseMaxValue)
            {
                value = MaxValue;
            }

            if (value < MinValue && UseMinValue)
            {
                value = MinValue;
            }


            return value;
        }
    }
}
