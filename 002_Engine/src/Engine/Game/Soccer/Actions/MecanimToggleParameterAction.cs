/*
 * Sets a named bool parameter on the actor's Mecanim animator to EnableParam and finishes on the
 * first Execute. Initialize looks up an animation event group and sets _returnType to Execute
 * before the run.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Database;
using Engine.Database.Events;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
    [System.Serializable]
    [CustomAction("Toggle Parameter", "Mecanim Animation")]
    public class MecanimToggleParameterAction : ActionBase
    {
        /// <summary>
        /// Name of the animator bool parameter to set; it has to match a parameter defined in the
        /// actor's animator controller.
        /// </summary>
        public string ParameterName;
        public string AnimationEventGroupId;
        public bool EnableParam;
        public int AnimationChoiceIndex;
        public int EventSetChoiceIndex;
        public bool Debug;

        private AnimationEventGroup _group;
        private ReturnType _returnType;

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            _group = actor.Engine.Database.GetMecanimAnimationEventSet(AnimationEventGroupId);
            _returnType = ReturnType.Execute;
        }
    

        /// <summary>
        /// Runs once per sequence step: the parameter is written and Continue is returned at once.
        /// </summary>
        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            actor.Animator.Animator.SetBool(ParameterName, EnableParam);
            return ReturnType.Continue;
        }
    }
}
