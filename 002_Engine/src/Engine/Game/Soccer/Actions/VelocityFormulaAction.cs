/*
 * Predicts where an actor will be after a formula-derived time and writes the result into
 * variables. Execute evaluates TimeFormula through the engine's FormulaFactory. For the action
 * target, or for an actor held in VelocityTarget, it stores CalcFuturePos(time, true) in
 * StoreFuturePos and the time itself in StoreFormula. It returns Continue in a single step.
 */
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{

    [CustomAction("Velocity Formula", "Formulas")]
    public class VelocityFormulaAction : ActionBase
    {
        public VelocityFormulaEnum TargetOptions;
        public ActorVariable VelocityTarget;
        public Vector3Variable StoreFuturePos;
        public FloatVariable StoreFormula;
        public string TimeFormula;
        /// <summary>
        /// Last evaluated time, kept on the instance and overwritten by each Execute.
        /// </summary>
        public float _time;


        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, IVariableSupport variables)
        {
            SoccerActor soccerActor = (SoccerActor)actor;
            // Example: if the formula evaluates to 0.5, StoreFormula receives 0.5 and
            // StoreFuturePos receives the chosen actor's CalcFuturePos(0.5, true).
            _time = soccerActor.Engine.FormulaFactory.Calculate(TimeFormula, 0f, actor, target);
            switch (TargetOptions)
            {
                case VelocityFormulaEnum.Target:
                    // Variables are resolved by Id on each run, and the live objects replace the
                    // serialized fields before their Value is written.
                    StoreFuturePos = variables.GetVariables().GetVector3Variable(StoreFuturePos.Id);
                    StoreFormula = variables.GetVariables().GetFloatVariable(StoreFormula.Id);
                    StoreFuturePos.Value = target.CalcFuturePos(_time, true);
                    StoreFormula.Value = _time;
                    break;
                case VelocityFormulaEnum.ActorVariable:
                    VelocityTarget = variables.GetVariables().GetActorVariable(VelocityTarget.Id);
                    StoreFuturePos = variables.GetVariables().GetVector3Variable(StoreFuturePos.Id);
                    StoreFormula = variables.GetVariables().GetFloatVariable(StoreFormula.Id);

                    StoreFuturePos.Value = VelocityTarget.Value.CalcFuturePos(_time, true);
                    StoreFormula.Value = _time;
                    break;
                // Any other option still evaluates the formula but stores nothing.
                default:
                    break;
            }

            return ReturnType.Continue;
        }
    }
}
