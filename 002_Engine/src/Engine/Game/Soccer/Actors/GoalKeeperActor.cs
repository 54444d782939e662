/*
 * Chooses a goalkeeper save animation by testing where each candidate would place its action
 * point, then picking one usable candidate at random. Both CalculateBestSavePoint overloads move
 * the ShootTarget object to an animation event's local point and read its world position. A point
 * is kept when it is farther from the ball than the entry's MaxDistance, a 30-unit raycast
 * backwards from it hits a collider tagged "Shot Intersects", and the entry is active. The chosen
 * entry becomes NextShotTarget and ShootTarget is left at its point. UpdateBestSavePoint
 * recomputes that point later, and ClearBestSavePoint drops the choice.
 */
using System.Collections.Generic;
using BallGame.Engine.AI;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Behaviors.Data;
using Engine.Game.Soccer.Actors;
using Engine.Util.State;
using UnityEngine;

namespace Engine.Game.Soccer.Actors
{
    public class GoalKeeperActor : SoccerActor, IFSMStateSupport
    {
        public BallGame.Engine.Database.Ability StompAbility;

        public GameObject ShootTarget;        
        public ShootData NextShotTarget;

        public bool MissNextShot;

        public List<ShootData> ValidSavePoints = new List<ShootData>();

        public void CalculateBestSavePoint()
        {
            // Only the candidate list is cleared. NextShotTarget keeps its previous value when
            // nothing qualifies, because it is only replaced inside the Count check below.
            ValidSavePoints.Clear();

            var possibleAnimations = Data.PossibleAnimations;
            var eventGroup = Engine.Database.GetMecanimAnimationEventSet(Data.AnimationEventGroupId);
            for (int i = 0; i < possibleAnimations.Count; i++)
            {
                var postAnim = possibleAnimations[i];
                var descriptor = Engine.Database.GetMecanimAnimationDescriptor(eventGroup, postAnim.AnimationId);
                var animationEvent = Engine.Database.GetMecanimAnimationEvent(descriptor, postAnim.ActionEventId);
                var animationEndEvent = Engine.Database.GetMecanimAnimationEvent(descriptor, postAnim.EndEventId);

                // ShootTarget serves as a probe: setting its local position turns the animation
                // point into world space through its parent transforms.
                ShootTarget.transform.localPosition = animationEvent.AnimationPointVector;
                Vector3 point = ShootTarget.transform.position;
                float distance = (Vector3.Distance(Engine.Ball.Pos(), point));
                RaycastHit hit;
                bool doIntersect = false;
                // Only points beyond MaxDistance from the ball get a raycast; closer points are
                // rejected without one.
                if (distance > postAnim.MaxDistance)
                {
                    // The ray points opposite the keeper's facing, reaches up to 30 units and only
                    // hits layers in Data.LayerMask. A hit on any other tag is logged with the
                    // animation and collider names.
                    if (Physics.Raycast(point, transform.forward * -1, out hit, 30, Data.LayerMask))
                    {
                        if (hit.collider.tag == "Shot Intersects")
                        {
                            doIntersect = true;
                        }
                        else
                        {
                            Debug.Log(descriptor.Name + " " + hit.collider.name);
                        }
                    }
                }

                if (doIntersect && postAnim.Active)
                {
                    ShootData data = new ShootData(point, this) { Descriptor = descriptor, AnimationEvent = animationEvent, AnimationEndEvent = animationEndEvent };
                    // Ids count the accepted entries in order, so they are unique within one call
                    // but repeat across calls.
                    data.Id = "Shoot Data " + ValidSavePoints.Count;
                    ValidSavePoints.Add(data);
                }
            }

            if (ValidSavePoints.Count > 0)
            {
                // Integer Random.Range excludes its upper bound, so any index from 0 to Count - 1
                // can be picked.
                NextShotTarget = ValidSavePoints[Random.Range(0, ValidSavePoints.Count)];
                ShootTarget.transform.position = NextShotTarget.ShootTarget;
            }
        }

        public void CalculateBestSavePoint(int[] anims)
        {
            ValidSavePoints.Clear();

            var possibleAnimations = new List<BallGame.Engine.Database.Unit.AnimationEntry>();
            for (int i = 0; i < anims.Length; i++)
            {
                // anims holds indexes into Data.PossibleAnimations. An index outside that list
                // throws, and a repeated index tests the same entry twice.
                possibleAnimations.Add(Data.PossibleAnimations[anims[i]]);
            }

            var eventGroup = Engine.Database.GetMecanimAnimationEventSet(Data.AnimationEventGroupId);
            for (int i = 0; i < possibleAnimations.Count; i++)
            {
                var postAnim = possibleAnimations[i];
                var descriptor = Engine.Database.GetMecanimAnimationDescriptor(eventGroup, postAnim.AnimationId);
                var animationEvent = Engine.Database.GetMecanimAnimationEvent(descriptor, postAnim.ActionEventId);
                var animationEndEvent = Engine.Database.GetMecanimAnimationEvent(descriptor, postAnim.EndEventId);

                ShootTarget.transform.localPosition = animationEvent.AnimationPointVector;
                Vector3 point = ShootTarget.transform.position;
                float distance = (Vector3.Distance(Engine.Ball.Pos(), point));
                RaycastHit hit;
                bool doIntersect = false;
                if (distance > postAnim.MaxDistance)
                {
                    if (Physics.Raycast(point, transform.forward * -1, out hit, 30, Data.LayerMask))
                    {
                        if (hit.collider.tag == "Shot Intersects")
                        {
                            doIntersect = true;
                        }
                        else
                        {
                            Debug.Log(descriptor.Name + " " + hit.collider.name);
                        }
                    }
                }

                if (doIntersect && postAnim.Active)
                {
                    ShootData data = new ShootData(point, this) { Descriptor = descriptor, AnimationEvent = animationEvent, AnimationEndEvent = animationEndEvent };
                    // This overload gives each entry a fresh GUID string instead of a counter.
                    data.Id = System.Guid.NewGuid().ToString();
                    ValidSavePoints.Add(data);
                }

                // Draws a line from the right ball-hand bone to each candidate point, and a 5-unit
                // ray that is green when the raycast hit the tagged collider and red otherwise.
                // Both stay visible for 15 seconds.
                Debug.DrawLine(RightBallHandBone.transform.position, point, Color.green, 15);
                Debug.DrawRay(point, transform.forward * -5, doIntersect ? Color.green : Color.red, 15);
            }

            if (ValidSavePoints.Count > 0)
            {
                NextShotTarget = ValidSavePoints[Random.Range(0, ValidSavePoints.Count)];
                ShootTarget.transform.position = NextShotTarget.ShootTarget;
            }
        }

        public void UpdateBestSavePoint()
        {
            if (NextShotTarget != null)
            {
                // Recomputes the world point from the stored animation event under the current
                // transforms, so the saved target follows the keeper after it moves. ShootTarget
                // is left at that point.
                ShootTarget.transform.localPosition = NextShotTarget.AnimationEvent.AnimationPointVector;
                NextShotTarget.ShootTarget = ShootTarget.transform.position;
            }
        }

        public void ClearBestSavePoint()
        {
            ValidSavePoints.Clear();
            NextShotTarget = null;
        }

        public override void Initialize()
        {
            base.Initialize();
        }
    }
}
