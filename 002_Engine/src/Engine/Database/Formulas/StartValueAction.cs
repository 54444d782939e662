/*
 * Formula step that ignores the incoming value and produces a fresh start value from one source
 * chosen by ValueType: a constant, a stat curve, another formula, a modifier, a random number, the
 * actor's threat or charge, the team level, or a stat chosen by StatName. UseTargetActor moves the
 * curve, threat and charge reads to the target and requires a target to be supplied. Any failure
 * inside the switch is rethrown as one exception naming the step, the formula and ValueType.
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
    [CustomFormula("Start Value", "Base")]
    public class StartValueAction : BaseFormulaAction
    {
        public float FloatValue;

        public string ValueType = "Value";

        public string CurveValue;
        public string FormulaValue;
        public int CurveLevel;
        public bool UseTeamLevel = true;
        public bool UseTargetActor;
        public string ModifierValue;
        public float RandomMin;
        public float RandomMax;
        public string StatName;

        public override float Calculate(float currentValue, Actor actor, Actor target, Formula action)
        {
            var startingValue = 0f;

            // Checked before the try so that a missing target fails with the formula's name rather
            // than as a null reference later.
            if (UseTargetActor && target == null)
            {
                throw new Exception("Trying to run a calculation on a target when no target was supplied in " + action.Name);
            }

            Team team;

            // Both branches assign actor.Team, so the team used for Level and for the chance stats
            // is the actor's own whichever branch runs.
            if (action.AIOnly && actor.Team.AI)
            {
                team = actor.Team;
            }
            else
            {
                team = actor.Team;
            }

            var actorToUse = UseTargetActor && target != null ? target : actor;
            // Level is the chosen actor's team BaseLevel when UseTeamLevel is set, otherwise the
            // fixed CurveLevel; only the Curve case reads it.
            var level = UseTeamLevel ? actorToUse.Team.Data.BaseLevel : CurveLevel;

            try
            {
                switch (ValueType)
                {
                    case "Value":
                        startingValue = FloatValue;
                        break;
                    case "Curve":
                        startingValue = GetCurve(CurveValue, actorToUse, level);
                        break;
                    case "Formula":
                        // Runs the nested formula with the original actor and target, not
                        // actorToUse.
                        startingValue = RunFormula(FormulaValue, actor, target);
                        break;
                    case "Modifier":
                        startingValue = GetModifier(ModifierValue, actor, target);
                        break;
                    case "Random":
                        // Keeps two decimals by flooring: a draw of 3.14159 becomes floor(314.159)
                        // / 100 = 3.14; the float overload of Random.Range can return either
                        // bound.
                        startingValue = Mathf.Floor(Random.Range(RandomMin, RandomMax) * 100f) / 100f;
                        break;
                    case "Threat Level":
                        startingValue = actorToUse.Info.CurrentThreat;
                        break;
                    case "Level":
                        startingValue = team.GetLevel();
                        break;
                    case "Charge Value":
                        startingValue = actorToUse.Info.ChargePower;
                        break;
                    case "Base Stat":
                        {
                            switch (StatName)
                            {
                                case "Calculated Movement":
                                    {
                                        // User stats are read through actor.Team even when
                                        // UseTargetActor is set; a stored 0 becomes 1, so a later
                                        // Multiply keeps the running value and a later Divide does
                                        // not divide by zero.
                                        startingValue = actor.Team.Database.User.UserStatsProto.MovementCalculated; 
                                        startingValue = startingValue.Equals(0) ? 1 : startingValue;
                                    }
                                    break;
                                case "Calculated Defence":
                                    {
                                        startingValue = actor.Team.Database.User.UserStatsProto.DefenceCalculated;   
                                        startingValue = startingValue.Equals(0) ? 1 : startingValue;
                                    }
                                    break;
                                case "Calculated Passing":
                                    {
                                        startingValue = actor.Team.Database.User.UserStatsProto.PassingCalculated;   
                                        startingValue = startingValue.Equals(0) ? 1 : startingValue;
                                    }
                                    break;
                                case "Calculated Shooting":
                                    {
                                        startingValue = actor.Team.Database.User.UserStatsProto.AttackCalculated;    
                                        startingValue = startingValue.Equals(0) ? 1 : startingValue;
                                    }
                                    break;
                                case "Score Chance":
                                    startingValue = team.ScoreChance();
                                    break;
                                case "Pass Chance":
                                    startingValue = team.PassChance();
                                    break;
                                // Evade Chance, like any unlisted StatName, leaves the start value
                                // at 0.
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

            // An unrecognized ValueType matches no case and returns 0.
            return startingValue;
            }            
        }
    }
