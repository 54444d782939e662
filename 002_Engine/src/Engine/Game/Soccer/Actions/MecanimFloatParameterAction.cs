/*
 * Sets a Mecanim float parameter on the actor's Unity Animator to a fixed value and finishes in
 * one call. Initialize resolves an animation event group by Id.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database.Events;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;

namespace Engine.Game.Soccer.Actions {

    [System.Serializable]
    [CustomAction("Float Parameter","Mecanim Animation")]
    public class MecanimFloatParameterAction : ActionBase {

        public string ParameterName;
        public string AnimationEventGroupId;
        private AnimationEventGroup _group;
        public float Value;

        public int AnimationChoiceIndex;
        public int EventSetChoiceIndex;
        
        public bool Debug;

        public MecanimFloatParameterAction() {
        }

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            _group = actor.Engine.Database.GetMecanimAnimationEventSet(AnimationEventGroupId);
        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables) {
            // Writes to the Unity Animator held inside actor.Animator, on every Execute, and then
            // returns Continue.
            actor.Animator.Animator.SetFloat(ParameterName, Value);
            return ReturnType.Continue;
		}
	}
}
