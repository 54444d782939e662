/*
 * Plays a Mecanim animation by pulsing a bool parameter. Each Execute before _playedCount reaches
 * LoopCount starts a coroutine that sets AnimName true for one frame and then false, counting one
 * play. Once the count equals LoopCount, Execute returns Continue. Example: LoopCount 2 continues
 * after two completed pulses, and LoopCount 0 continues at once.
 */
using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using Engine.Database.Events;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Util.Action;
using UnityEngine;
using System.Collections;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Play Animation", "Mecanim Animation")]
    public class PlayMecanimAnimationAction : ActionBase
    {
        public string AnimName;
        public int LoopCount;
        public Event AnimationComplete;
        public Object Controller;

        Animator _anim;
        int _playedCount = 0;

        public override void Initialize(Actor actor, Actor target, IVariableSupport variables)
        {
            base.Initialize(actor, target, variables);
            // Resets the play count so the loop starts again on every run.
            _playedCount = 0;
        }

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            _anim = actor.GetComponent<Animator>();

            if (_playedCount == LoopCount)
            {
                return ReturnType.Continue;
            }

            // Returns Execute while plays remain, so the sequence calls back on the next frame.
            StartCoroutine(Play(AnimName));
            return ReturnType.Execute;
        }

        private IEnumerator Play(string paramName)
        {
            _anim.SetBool(paramName, true);
            // Waits one frame so the animator can read the true value before it is cleared.
            yield return null;
            _anim.SetBool(paramName, false);

            _playedCount++;
        }
    }
}
