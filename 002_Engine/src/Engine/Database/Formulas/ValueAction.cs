/*
 * Formula step that reads an operand from the source chosen by ValueType and combines it with the
 * incoming value using Operator, so it updates the running value instead of replacing it. Its
 * sources match StartValueAction's, but the team used for Level and for user stats depends on
 * AIOnly and on whether the actor's team is AI. Any failure while reading the operand is rethrown
 * as one exception naming the step, the formula and ValueType, and an unrecognized Operator
 * returns the incoming value unchanged.
 */
using System;
using BallGame.Engine.Behaviors;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Engine.Database;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Engine.Database.Formulas
{
    [Serializable]
    [CustomFormula("Value Input", "General")]
    public class ValueAction : BaseFormulaAction
    {
        public string Operator = "Add";

        public string ValueType = "Value";

        public float FloatValue;
        public string CurveValue;
        public string ModifierValue;
        public string FormulaValue;
        public int CurveLevel;
        public bool UseTeamLevel = true;
        public bool UseTargetActor;
        public float RandomMin;
        public float RandomMax;
        public string StatName;
        public override float Calculate(float currentValue, Actor actor, Actor target, Formula action)
        {
            var localValue = 0f;

            // Checked before the try so that a missing target fails with the formula's name rather
            // than as a null reference later.
            if (UseTargetActor && target == null)
            {
                throw new Exception("Trying to run a calculation on a target when no target was supplied in " + action.Name);
            }

            // With AIOnly set, the team is the actor's own when it is AI, otherwise the engine's
            // opposing team; without AIOnly it is the match's ControlledTeam.
            Team team = action.AIOnly ? actor.Team.AI ? actor.Team : actor.Engine.GetOpposingTeam(actor.Team) : actor.Match.ControlledTeam;
            var actorToUse = UseTargetActor && target != null ? target : actor;
            // Level is the chosen actor's team BaseLevel when UseTeamLevel is set, otherwise the
            // fixed CurveLevel; only the Curve case reads it.
            var level = UseTeamLevel ? actorToUse.Team.Data.BaseLevel : CurveLevel;

            try
            {
                switch (ValueType)
                {
                    case "Value":
                        localValue = FloatValue;
                        break;
                    case "Curve":
                        localValue = GetCurve(CurveValue, actorToUse, level);
                        break;
                    case "Modifier":
                        localValue = GetModifier(ModifierValue, actor, target);
                        break;
                    case "Formula":
                        // Runs the nested formula with the original actor and target, not
                        // actorToUse.
                        localValue = RunFormula(FormulaValue, actor, target);
                        break;
                    case "Threat Level":
                        localValue = actorToUse.Info.CurrentThreat;
                        break;
                    case "Charge Value":
                        localValue = actorToUse.Info.ChargePower;
                        break;
                    case "Level":
                        localValue = team.GetLevel();
                        break;
                    case "Random":
                        // Keeps two decimals by flooring: a draw of 0.4567 becomes floor(45.67) /
                        // 100 = 0.45.
                        localValue = Mathf.Floor(Random.Range(RandomMin, RandomMax) * 100f) / 100f;
                        break;
                    case "Base Stat":
                        {
                            // This throw sits inside the try, so the caller receives the generic
                            // message from the catch below rather than this one.
                            if (team.Database.User == null)
                            {
                                throw new Exception("Missing User Data");
                            }

                            switch (StatName)
                            {
                                case "Calculated Movement":
                                    {
                                        // A stored 0 becomes 1, so a Multiply operator keeps the
                                        // running value and a Divide operator does not divide by
                                        // zero.
                                        localValue = team.Database.User.UserStatsProto.MovementCalculated; 
                                        localValue = localValue.Equals(0) ? 1 : localValue;
                                    }
                                    break;
                                case "Calculated Defence":
                                    {
                                        localValue = team.Database.User.UserStatsProto.DefenceCalculated;   
                                        localValue = localValue.Equals(0) ? 1 : localValue;
                                    }
                                    break;
                                case "Calculated Passing":
                                    {
                                        localValue = team.Database.User.UserStatsProto.PassingCalculated;   
                                        localValue = localValue.Equals(0) ? 1 : localValue;
                                    }
                                    break;
                                case "Calculated Shooting":
                                    {
                                        localValue = team.Database.User.UserStatsProto.AttackCalculated;    
                                        localValue = localValue.Equals(0) ? 1 : localValue;
                                    }
                                    break;
                                case "Save Chance":
                                    localValue = team.ScoreChance();
                                    break;
                                case "Score Chance":
                                    localValue = team.ScoreChance();
                                    break;
                                // Evade Chance, like any unlisted StatName, leaves the operand at
                                // 0, which Add and Sub leave unchanged but Multiply turns into 0.
                                case "Evade Chance":
                                    break;
                            }
                        }
                        break;
                }
            }
            catch (Exception)
            {
                // The caught exception's type and message are dropped; only the step name, formula
                // name and ValueType reach the caller.
                throw new Exception("Calculation failed in " + Name +" " +action.Name + " " + ValueType);
            }

            // The incoming value is the left operand: with 10 and an operand of 4, Sub gives 6,
            // Divide 2.5, Modulo 2 and Power Of 10000; dividing by a zero operand gives infinity,
            // or NaN when the value is also 0.
            switch (Operator)
            {
                case "Add":
                    currentValue += localValue;
                    break;
                case "Sub":
                    currentValue -= localValue;
                    break;
                case "Multiply":
                    currentValue *= localValue;
                    break;
                case "Divide":
                    currentValue /= localValue;
                    break;
                case "Modulo":
                    currentValue %= localValue;
                    break;
                case "Power Of":
                    currentValue = Mathf.Pow(currentValue, localValue);
                    break;
            }

            return currentValue;
        }
    }
}
