/*
 * Base for one step of a Formula: each subclass implements Calculate, which receives the running
 * value and returns the next one. The protected helpers let a step read a stat curve at a level,
 * run another formula through the engine's FormulaFactory, or fetch a modifier value from the
 * match database. Their failures surface as exceptions that name this step.
 */
using System;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Database;
using UnityEngine;

namespace Engine.Database.Formulas
{

    [Serializable]
    public abstract class  BaseFormulaAction : MonoBehaviour
    {
        [SerializeField]
        private string _id = Guid.NewGuid().ToString();
        public string Name;

        /// <summary>
        /// Regenerates the id whenever the serialized value is empty, so every step exposes a
        /// non-empty GUID string.
        /// </summary>
        public string Id
        {
            get
            {
                if (string.IsNullOrEmpty(_id))
                {
                    _id = Guid.NewGuid().ToString();
                }

                return _id;
            }
        }

        public abstract float Calculate(float value, Actor actor, Actor target,Formula action);

        protected float GetCurve(string curveId, Actor target, int level)
        {
            // The curve comes from the target's match database, so callers pass whichever actor
            // they want the data read through.
            BallGame.Engine.Database.Database database = target.Match.Database;
            StatCurves curve = database.GetStat(curveId);
            return curve.Get(level);
        }

        protected float RunFormula(string formulaId, Actor actor, Actor target)
        {
            try
            {
                // The nested formula always starts from 0, with the same actor and target as this
                // step.
                return actor.Engine.FormulaFactory.Calculate(formulaId, 0, actor, target);
            }
            catch (Exception ex)
            {
                // Rethrows with this step's name and the nested formula's name; only the original
                // message is kept, not the exception as InnerException.
                throw new Exception("Calculation Failed in " + Name + " with Message - " + ex.Message + " Formula - " + actor.Engine.Database.GetFormula(formulaId).Name);
            }
        }

        protected float GetModifier(string modifierId, Actor actor, Actor target)
        {
            BallGame.Engine.Database.Database database = actor.Match.Database;
            ModifierEntry entry = database.GetModifier(modifierId);

            if (entry != null)
                return entry.Value;

            // Logs the missing id and then throws, so a lookup failure stops the calculation
            // instead of yielding a default value.
            Debug.LogError("No modifier with id " + modifierId + " was found in the database " + Name);
            throw new Exception("Calculation failed in Action " + Name);
        }


    }
}
