/*
 * Clears the acting soccer actor's ChargePower to 0, resets the match power indicator bar, then
 * continues.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Variables;
using Engine.Game.Soccer.Actors;
using Engine.Editor.Project.Core.Attribute;
using UnityEngine;
using Engine.Util.Action;
namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Reset Shoot Power", "Player")]
    public class ResetShootPowerAction : ActionBase
    {
        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {

            SoccerActor localActor = (SoccerActor)actor;

            localActor.Info.ChargePower = 0;

            // Resets the on-screen power bar along with the stored value, so the display matches
            // the zeroed charge.
            localActor.Engine.MatchController.Match.PowerIndicator.ResetPowerBar();

            return ReturnType.Continue;
        }
    }
}
