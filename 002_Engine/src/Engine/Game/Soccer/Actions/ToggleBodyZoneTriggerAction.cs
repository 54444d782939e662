/*
 * Turns every GameObject in the acting SoccerActor's BodyZones list on or off, setting each one to
 * TriggerToggle and then continuing.
 */
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Toggle BodyZone Triggers", "Player")]
    public class ToggleBodyZoneTriggerAction : ActionBase
    {
        public bool TriggerToggle;
        public override ReturnType Execute(BallGame.Engine.Behaviors.Actor actor, BallGame.Engine.Behaviors.Actor target, Database.Variables.IVariableSupport variables)
        {
            // The actor must be a SoccerActor; otherwise the as-cast yields null and reading Count
            // throws.
            Actors.SoccerActor soccerActor = actor as Actors.SoccerActor;
            for (int i = 0; i < soccerActor.BodyZones.Count; i++)
            {
                soccerActor.BodyZones[i].SetActive(TriggerToggle);
            }
            return ReturnType.Continue;
        }
    }
}
