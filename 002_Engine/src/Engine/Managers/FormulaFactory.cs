/*
 * Evaluates formulas by id. Each formula prefab is instantiated from the database once and its
 * component is kept in Cache for later calls. When no prefab exists, GetFormula logs an error and
 * Calculate returns startValue unchanged. Nothing is cached for a missing id, so every call for it
 * retries the lookup and logs again.
 */
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database;
using Engine.Database.Formulas;
using UnityEngine;

namespace Engine.Managers
{
    public class FormulaFactory : MonoBehaviour
    {
        #region class variables

        public Dictionary<string, Formula> Cache = new Dictionary<string, Formula>();
        private BallGame.Engine.Database.Database _db;
        #endregion

        #region methods

        public void Initialize(BallGame.Engine.Database.Database db)
        {
            _db = db;
        }


        public float Calculate(string id, float startValue, Actor actor, Actor target = null)
        {
           var formula = GetFormula(id);
            return formula == null ? startValue : formula.Calculate(startValue,actor,target);
        }

        Formula GetFormula(string id)
        {
            Formula formula = null;
            // On a miss TryGetValue leaves formula null, so the instantiate branch runs.
            Cache.TryGetValue(id, out formula);

            if (formula == null)
            {
                var formulaPrefab = _db.GetFormulaPrefab(id);
                if (formulaPrefab == null)
                {
                    Debug.LogError("Missing Formula with id " + id);
                    return null;
                }
                var formulaObject = (GameObject)Instantiate(formulaPrefab);
                formulaObject.transform.parent = transform;
                formula = formulaObject.GetComponent<Formula>();
                Cache.Add(id, formula);
            }
          

            return formula;
        }


        #endregion
    }
}
