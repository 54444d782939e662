/*
 * Finds an opposing player between the ball and a destination and stores it in an actor variable.
 * Initialize resolves the optional Vector3 variable from the variable store. Execute raycasts from
 * the ball toward either the target actor or that point and, on a qualifying hit, writes the
 * blocker into StoredBlockingPlayer. It always returns Continue, so callers read the variable, not
 * the return value.
 */
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Components.Triggers;
using Engine.Util.Action;
using UnityEngine;
using BallGame.Engine.Behaviors;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Get Blocking Player", "Checks")]
    public class BlockingPlayerAction : ActionBase 
    {
        /// <summary>
        /// Resolved by Id on each qualifying hit and left untouched when nothing blocks, so it may
        /// keep an earlier value.
        /// </summary>
        public ActorVariable StoredBlockingPlayer;
        public LayerMask Mask;
        public bool UseTarget;
        public Vector3Variable Vector3Target;
        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            base.Initialize(actor, target, variables);
            if (Vector3Target != null) {
                Vector3Target = variables.GetVariables().GetVector3Variable(Vector3Target.Id);
            }
        }
        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            // With no target, nothing is checked.
            if (target == null) {
                return ReturnType.Continue;
            }
            int layerMask = Mask.value;
            var origin = actor.Engine.Ball.transform.position;
            Vector3 dirVector = Vector3.zero;
            float distance =0;
            // UseTarget takes precedence, and the ray ends exactly at the target. For the point, 5
            // units are added: ball (0,0,0) and point (10,0,0) give a length of 15.
            if (UseTarget) {
                dirVector = target.transform.position - actor.Engine.Ball.transform.position;
                distance = Vector3.Distance(actor.Engine.Ball.transform.position,target.transform.position);
            } else if(Vector3Target != null) {
                dirVector = Vector3Target.Value - actor.Engine.Ball.transform.position;
                distance = Vector3.Distance(actor.Engine.Ball.transform.position,Vector3Target.Value)+5f;
            }
            var angle = Vector3.Angle(dirVector, actor.Engine.Ball.transform.forward);
            Debug.DrawRay (actor.Pos (), dirVector, Color.blue, 35f);
            var hit = new RaycastHit();
            // Only the first hit on a Mask layer within the distance is considered.
            if (Physics.Raycast(origin, dirVector, out hit, distance, layerMask))
            {
                // A hit counts if it is a FieldPlayerActor, or a PlayerBodyZone's Actor, that is
                // not the target and is on a different team from the acting actor. When storing,
                // the body zone is checked first and its Actor is cast to SoccerActor.
                if ((hit.transform.GetComponent<FieldPlayerActor>() != null && hit.transform.GetComponent<FieldPlayerActor>() != target && hit.transform.GetComponent<FieldPlayerActor>().Team != actor.Team) ||
                    (hit.transform.GetComponent<PlayerBodyZone>() != null && hit.transform.GetComponent<PlayerBodyZone>().Actor != target && hit.transform.GetComponent<PlayerBodyZone>().Actor.Team != actor.Team)) {
                    StoredBlockingPlayer = variables.GetVariables().GetActorVariable(StoredBlockingPlayer.Id);

                    if (hit.transform.GetComponent<PlayerBodyZone>() != null) {
                        Debug.LogError (hit.transform.name+" "+hit.transform.GetComponent<PlayerBodyZone>().Actor.name);
                        StoredBlockingPlayer.Value = (SoccerActor)hit.transform.GetComponent<PlayerBodyZone>().Actor;
                    } else if (hit.transform.GetComponent<FieldPlayerActor>() != null) {
                        Debug.LogError (hit.transform.name+" "+hit.transform.GetComponent<FieldPlayerActor>().name);
                        StoredBlockingPlayer.Value = hit.transform.GetComponent<FieldPlayerActor>();
                    }
                }
            }
            return ReturnType.Continue;
        }
    
    }
}
