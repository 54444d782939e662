/*
 * Match statistic counters exposed as editor actions under "Match Stats". Each one picks a side by
 * comparing the actor's team with the match's ControlledTeam: it credits PlayerOneStats when they
 * match and PlayerTwoStats otherwise. It then updates one field of the match result. Five of them
 * do their update in Initialize and return Continue from Execute with no further work.
 * ShotTakenStatAction alone updates in Execute and leaves Initialize empty.
 */
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{

    [CustomAction("+ Tackled Lost Ball", "Match Stats")]
    public class LostBallStatAction : ActionBase
    {
        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            // Example: with the actor on the ControlledTeam, PlayerOneStats.TacklesLostBall rises
            // by one; an actor on any other team raises PlayerTwoStats instead.
            if (actor.Team == actor.Match.ControlledTeam)
            {
                actor.Match.MatchResult.PlayerOneStats.TacklesLostBall++;
            }
            else
            {
                actor.Match.MatchResult.PlayerTwoStats.TacklesLostBall++;
            }
        }

        /// <summary>
        /// The counting already happened in Initialize, so this finishes at once.
        /// </summary>
        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            return ReturnType.Continue;
        }
    }

    [CustomAction("+ Pass", "Match Stats")]
    public class PassTakenStatAction : ActionBase
    {
        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            // Each Initialize call adds exactly one pass to the chosen side.
            if (actor.Team == actor.Match.ControlledTeam)
            {
                actor.Match.MatchResult.PlayerOneStats.Passes++;
            }
            else
            {
                actor.Match.MatchResult.PlayerTwoStats.Passes++;
            }
        }

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            return ReturnType.Continue;
        }
    }

    [CustomAction("+ Shot", "Match Stats")]
    public class ShotTakenStatAction : ActionBase
    {
        /// <summary>
        /// Left empty because the shot is counted in Execute below.
        /// </summary>
        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {

        }

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            // Counted here rather than in Initialize, so every Execute call adds one shot.
            if (actor.Team == actor.Match.ControlledTeam)
            {
                actor.Match.MatchResult.PlayerOneStats.Shots++;
            }
            else
            {
                actor.Match.MatchResult.PlayerTwoStats.Shots++;
            }

            return ReturnType.Continue;
        }
    }

    [CustomAction("+ Special Shot", "Match Stats")]
    public class SpecialShotTakenStatAction : ActionBase
    {
        /// <summary>
        /// Identifier added to the chosen side's SpecialShotsUsed; a null or empty value records
        /// nothing for either side.
        /// </summary>
        public string AbilityID;
        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            if (actor.Team == actor.Match.ControlledTeam)
            {
                if (!string.IsNullOrEmpty(AbilityID))
                {
                    actor.Match.MatchResult.PlayerOneStats.SpecialShotsUsed.Add(AbilityID);
                }
            }
            else if (!string.IsNullOrEmpty(AbilityID))
            {
                actor.Match.MatchResult.PlayerTwoStats.SpecialShotsUsed.Add(AbilityID);
            }
        }

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            return ReturnType.Continue;
        }
    }

    [CustomAction("+ Tackle Failed", "Match Stats")]
    public class TackleFailedStatAction : ActionBase
    {
        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            // Each Initialize call adds one failed tackle to the chosen side.
            if (actor.Team == actor.Match.ControlledTeam)
            {
                actor.Match.MatchResult.PlayerOneStats.TacklesFail++;
            }
            else
            {
                actor.Match.MatchResult.PlayerTwoStats.TacklesFail++;
            }
        }

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            return ReturnType.Continue;
        }
    }

    [CustomAction("+ Tackle Success", "Match Stats")]
    public class TackleSuccessStatAction : ActionBase
    {
        public override void Initialize(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            // Each Initialize call adds one successful tackle to the chosen side.
            if (actor.Team == actor.Match.ControlledTeam)
            {
                actor.Match.MatchResult.PlayerOneStats.TacklesSuccess++;
            }
            else
            {
                actor.Match.MatchResult.PlayerTwoStats.TacklesSuccess++;
            }
        }

        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            return ReturnType.Continue;
        }
    }
}
