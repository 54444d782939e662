/*
 * Plays SoundEffect through the shared AudioManager at Volume and in AudioEffectType's group. The
 * sound is attached to the ball, to an actor from a variable, or to the acting actor, or else
 * played at a fixed position, depending on PlaySoundOptions. Returns Exit when there is no clip,
 * or when the actor variable is empty; otherwise Continue.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Engine;
using Engine.Util.Action;
using UnityEngine;

namespace Engine.Game.Soccer.Actions
{
    [CustomAction("Play Sound", "Sound")]
    public class PlaySoundAction : ActionBase
    {
        public AudioClip SoundEffect;
        /// <summary>
        /// Read from AudioManager.instance when the action object is constructed, not when it runs.
        /// </summary>
        private AudioManager _manager = AudioManager.instance;

        public PlaySoundEnum PlaySoundOptions;

        public ActorVariable PlaySoundTarget;

        public AudioGroup AudioEffectType;
        public float Volume;
        public Vector3 Pos;

        public override ReturnType Execute(Actor actor, Actor target, IVariableSupport variables)
        {
            // No clip means nothing to play, so the sequence exits.
            if(SoundEffect == null)
            {
                return ReturnType.Exit;
            }

            switch (PlaySoundOptions)
            {
                case PlaySoundEnum.Ball:
                    // Passing the ball's transform lets the manager tie the sound to the ball
                    // rather than a fixed point.
                    _manager.Play(SoundEffect, actor.Engine.Ball.transform, Volume, AudioEffectType);
                    break;
                case PlaySoundEnum.VariableActor:
                    // Resolves the live actor variable by the stored Id and replaces the
                    // serialized field with it.
                    PlaySoundTarget = variables.GetVariables().GetActorVariable(PlaySoundTarget.Id);
                    if(PlaySoundTarget.Value == null)
                    {
                        return ReturnType.Exit;
                    }
                    _manager.Play(SoundEffect, PlaySoundTarget.Value.transform, Volume, AudioEffectType);
                    break;
                case PlaySoundEnum.TargetActor:
                    // TargetActor plays on the acting actor's transform; the target parameter is
                    // not used.
                    _manager.Play(SoundEffect, actor.transform, Volume, AudioEffectType);
                    break;
                case PlaySoundEnum.Position:
                    // The Position option uses the fixed Pos field from the action settings.
                    _manager.Play(SoundEffect, Pos, Volume, AudioEffectType);
                    break;
                default:
                    break;
            }
            return ReturnType.Continue;
        }
    }
}
