/*
 * Plays a ball-release animation for the actor holding the ball and sends the ball off when the
 * animation reaches its release event. Initialize looks up the animation descriptor and its end
 * and release events, computes the ball speed, plays the state, and registers OnReleaseBallAction
 * and OnEndAction as event callbacks. The release callback, or Initialize itself when
 * VelocityOnEvent is off, calls DoVelocity. DoVelocity picks a pass, dribble, shot or forward-pass
 * destination and starts the ball's flight, while sound and particle effects run at most once per
 * run. Execute is polled afterwards: it keeps the actor facing its aim, returns the state that the
 * callbacks set, and a fail-safe deadline ends the action if the end event never arrives.
 */
using Engine.Database.Events;
using Engine.Database.Variables;
using Engine.Editor.Project.Core.Attribute;
using Engine.Game.Soccer.Actions.Helpers;
using Engine.Game.Soccer.Actors;
using Engine.Util.Action;
using UnityEngine;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Util;
using AnimationEvent = Engine.Database.Events.AnimationEvent;

namespace Engine.Game.Soccer.Actions
{
    /// <summary>
    /// Public fields are the editor configuration; private fields carry state from Initialize
    /// through the animation callbacks to Execute.
    /// </summary>
    [System.Serializable]
    [CustomAction("Ball Sync", "Mecanim Animation")]
    public class BallSyncEventAction : ActionBase
    {
        /// <summary>
        /// When true, the kick waits for the release event; when false, DoVelocity, sound and
        /// particles all run inside Initialize before the state is played.
        /// </summary>
        public bool VelocityOnEvent = true;
        public string AnimName;
        public string AnimationEventGroupId;
        public string AnimationEventDescriptorId;
        public string AnimationReleaseEventId;
        public string AnimationEndEventId;
        /// <summary>
        /// Evaluated once per Initialize into _speed, which is both the ball speed and the divisor
        /// of every flight time, so a result of zero makes the time infinite or NaN.
        /// </summary>
        public string TimeFormula;
        public GameObject ParticleEffect;
        public SpawnParticleEnum SpawnParticleTargetOptions;
        public SpawnParticleAttachmentEnum AttatchMentPlace;
        public bool AttatchToBasePos;
        public Vector3 SpawnPos;
        public ActorVariable SpawnParticleTarget;
        public AudioClip SoundEffect;
        public PlaySoundEnum PlaySoundOptions;
        public ActorVariable PlaySoundTarget;
        public AudioGroup AudioEffectType;
        public float Volume;
        public Vector3 Pos;
        public bool LookAt;
        /// <summary>
        /// Shot modes are AtGoal alone, or AtGoal with exactly one of the other three. With all
        /// four false, DoVelocity passes or dribbles; any other combination falls to its last,
        /// forward-pass branch.
        /// </summary>
        public bool AtGoal, ShotToPost, ShotToMiss, AvoidKeeper;
        /// <summary>
        /// Pass branch only: shifts the aim point by +2 on x and z.
        /// </summary>
        public bool ApplyRandomOffset;
        /// <summary>
        /// Set false at the end of Initialize's holder branch; Execute's fail-safe only fires once
        /// it is false.
        /// </summary>
        private bool _start = true;
        /// <summary>
        /// Guard flags, so effects that both Initialize and the release callback may trigger happen
        /// only once.
        /// </summary>
        private bool _playedSound, _playedEffects;
        /// <summary>
        /// _time is the flight time in seconds of the last computed kick, and it is also passed to
        /// every particle spawn.
        /// </summary>
        private float _time, _distance, _speed;
        private Vector3 _futurePos;
        private Ball _ball;
        private readonly ParticleEntry _particleEntry = new ParticleEntry ();
        private Actor _actor;
        private AnimationEvent _animEndEvent;
        private Actor _target;
        private IVariableSupport _variables;
        private AnimationEventGroup _group;
        private AnimationEventDescriptor _desc;
        private AnimationEvent _animReleaseEvent;
        /// <summary>
        /// Taken from AudioManager.instance when this action object is constructed, not at each
        /// sound.
        /// </summary>
        private readonly AudioManager _manager = AudioManager.instance;
        /// <summary>
        /// What Execute returns: Execute while the animation plays, Continue after the end event,
        /// and Exit when the actor doesn't hold the ball or on the fail-safe.
        /// </summary>
        private ReturnType _returnType;
        /// <summary>
        /// Time.time deadline, set to the end event's CurrentTime plus one second after Initialize.
        /// </summary>
        private float _failSafeTime;

        #region ABSTRACT

        public override void Initialize (Actor actor, Actor target, IVariableSupport variables)
        {
            // These lookups run before the holder check, so the event fields are filled even on
            // the exit path; Execute reads _animReleaseEvent either way.
            _group = actor.Engine.Database.GetMecanimAnimationEventSet (AnimationEventGroupId);
            _desc = actor.Engine.Database.GetMecanimAnimationDescriptor (_group, AnimationEventDescriptorId);
            _animReleaseEvent = actor.Engine.Database.GetMecanimAnimationEvent (_desc, AnimationReleaseEventId);
            _animEndEvent = actor.Engine.Database.GetMecanimAnimationEvent (_desc, AnimationEndEventId);

            // Only the current ball holder performs the action; any other actor gets Exit, which
            // Execute then returns.
            if (actor.Engine.Ball.GetPlayer () != actor) {
                _returnType = ReturnType.Exit;
            } else {
                _returnType = ReturnType.Execute;
                _actor = actor;
                _target = target;
                _variables = variables;
                _start = true;
                _actor = actor;
                _playedSound = false;
                _playedEffects = false;

                // The forward-pass branch of DoVelocity later overwrites _speed with 10, and that
                // value stays until the next Initialize.
                _speed = _actor.Engine.FormulaFactory.Calculate (
                    TimeFormula,
                    0f,
                    actor,
                    target);
                // Rotation stays locked after movement is unlocked below, until OnEndAction
                // releases it or DoVelocity sets it.
                _actor.Animator.LockMovement = true;
                _actor.Animator.Motor.LockRotation = true;

                if (target != null) {
                    LookAtGoalTarget (actor, target);
                }

                if (!VelocityOnEvent) {
                    DoVelocity (_actor, _target, _variables);
                    HandleSoundEffects (_actor, _target, _variables);
                    HandleParticleEffects (_actor, _target, _variables);
                }

                // The names and callbacks are passed in matching order: end event with
                // OnEndAction, release event with OnReleaseBallAction.
                _actor.Animator.PlayState (
                    _desc.State,
                    _desc.Layer,
                    new[] {_animEndEvent.EventName, _animReleaseEvent.EventName},
                    new System.Action[] {OnEndAction, OnReleaseBallAction});

                // Example: at Time.time 50 with an end event CurrentTime of 1.2, the deadline is
                // 52.2.
                _failSafeTime = Time.time + _animEndEvent.CurrentTime + 1f;
                _start = false;
                _actor.Animator.LockMovement = false;
            }
        }

        /// <summary>
        /// Frees the actor and switches the result, so the next Execute returns Continue.
        /// </summary>
        private void OnEndAction ()
        {
            _actor.Animator.LockMovement = false;
            _actor.Animator.Motor.LockRotation = false;
            _returnType = ReturnType.Continue;
        }

        /// <summary>
        /// With VelocityOnEvent off, the kick already ran in Initialize, and this particle call
        /// finds _playedEffects set, so it spawns nothing.
        /// </summary>
        private void OnReleaseBallAction ()
        {
            if (VelocityOnEvent) {
                DoVelocity (_actor, _target, _variables);
                HandleSoundEffects (_actor, _target, _variables);
                HandleParticleEffects (_actor, _target, _variables);
            } else {
                HandleParticleEffects (_actor, _target, _variables);
            }
        }

        /// <summary>
        /// Branches test the target and shot flags in order; each sets _futurePos and usually _time
        /// and the ball's TargetPlayer, then the shared tail detaches the ball and sends it at
        /// _speed. Execute's fail-safe also calls this for keepers.
        /// </summary>
        public void DoVelocity (Actor actor, Actor target, IVariableSupport variables)
        {
            _ball = actor.Engine.Ball;

            if (target != null && !AtGoal && !ShotToMiss && !ShotToPost && !AvoidKeeper) { //--> PASS
                // Distance to the target's predicted spot gives a flight time, and the target is
                // predicted again for that time. Example: 20 units at speed 10 gives _time 2.
                var distance = Vector3.Distance (
                                   target.CalcFuturePos (5f, false),
                                   _ball.Pos ());
                _time = distance / _speed;
                _futurePos = target.CalcFuturePos (_time, true);
                _futurePos = CheckFutureZBoudry (_futurePos, actor.Match);
                actor.Animator.LockMovement = _desc.Animation.FlexibleSpeed;
                actor.Animator.Motor.LockRotation = _desc.Animation.FlexibleRotation;

                // Passes out of the hands over 9 units, outside tutorial mode, aim halfway.
                // Example: actor at (0,0,0) and predicted spot (20,0,10) give (10,0,5), while
                // _speed stays the same.
                if ((_ball.IsInHands()) && (distance > 9f) && (!actor.Match.TutorialMode)) {
                    _futurePos = _actor.Pos () + (0.5f * (_futurePos - _actor.Pos ()));
                }

                if (LookAt) {
                    actor.LookAtTarget (_futurePos);
                }

                _ball.TargetPlayer = target;
                _ball.FuturePassPos = _futurePos;

                // Returns early, so the shared tail and ReceiveBall are skipped. Example:
                // predicted (10,0,4) becomes (12,0,6). Otherwise the target is cast to SoccerActor
                // and told ReceiveBall before the tail.
                if (ApplyRandomOffset && !actor.Match.TutorialMode) {
                    var futureRandomPos = new Vector3 (_futurePos.x, _futurePos.y, _futurePos.z);
                    futureRandomPos.x += 2f;
                    futureRandomPos.z += 2f;
                    _ball.transform.parent = null;
                    _ball.ApplyConstantVelocityToTarget (futureRandomPos, _speed);
                    _ball.SetNextPickupTime (0.15f);
                    return;
                } else {
                    ((SoccerActor)target).ReceiveBall(true);
                }
            } else if (!AtGoal && !ShotToMiss && !ShotToPost && !AvoidKeeper && actor.Data.UnitType != UnitType.Keeper) 
            {
                // Reached with no target and no flags by non-keepers: the ball goes to where the
                // actor will be one second ahead, with no receiver. _time is not recomputed here.
                _futurePos = actor.CalcFuturePos(1f, true);
                _futurePos = CheckFutureZBoudry(_futurePos, actor.Match);
                _ball.TargetPlayer = null;

            } else if (AtGoal && !ShotToMiss && !ShotToPost && !AvoidKeeper) { //--> GOAL CENTER
                // Aims at the keeper's ShootTarget after clearing MissNextShot and updating the
                // save point; the keeper becomes TargetPlayer, and AddShotStat runs on the ball
                // with the flight time.
                var keep = actor.Engine.GetOpposingTeam (actor.Team).GoalKeeper;
                keep.MissNextShot = false;
                keep.UpdateBestSavePoint ();
                _futurePos = keep.ShootTarget.transform.position;
                _distance = Vector3.Distance (actor.Pos (), _futurePos);
                _time = _distance / _speed;
                _ball.TargetPlayer = keep;
                _ball.FuturePassPos = _futurePos;
                _ball.StartCoroutine (_ball.AddShotStat ((SoccerActor)actor, _time));

                if (LookAt) {
                    actor.LookAtTarget (_futurePos);
                }
            } else if (AtGoal && ShotToMiss && !ShotToPost && !AvoidKeeper) { //-->  MISS GOAL
                // The miss point is chosen randomly from the team's side and field; the keeper's
                // save point is recalculated with the fixed list 1, 2, 5, 6.
                _futurePos = PositionTools.GetRandomGoalMiss (actor.Team.CurrentSide, actor.Team.Match.Field);
                _distance = Vector3.Distance (actor.Pos (), _futurePos);
                _time = _distance / _speed;
                _ball.StartCoroutine (_ball.AddShotStat ((SoccerActor)actor, _time));
                actor.Engine.GetOpposingTeam (actor.Team).GoalKeeper.CalculateBestSavePoint (new[] { 1, 2, 5, 6 });

                if (LookAt) {
                    actor.LookAtTarget (_futurePos);
                }
            } else if (AtGoal && !ShotToMiss && ShotToPost && !AvoidKeeper) { //-->  SHOT TO POST
                var keep = actor.Engine.GetOpposingTeam (actor.Team).GoalKeeper;
                _futurePos = PositionTools.GetRandomPostPoint (actor.Team.CurrentSide, actor.Team.Match.Field);
                keep.MissNextShot = false;
                _ball.StartCoroutine (_ball.AddShotStat ((SoccerActor)actor, _time));
                _distance = Vector3.Distance (actor.Pos (), _futurePos);
                _time = _distance / _speed;

                if (LookAt) {
                    actor.LookAtTarget (_futurePos);
                    actor.Animator.Motor.LockRotation = true;
                }
            } else if (AtGoal && !ShotToMiss && !ShotToPost && AvoidKeeper) { //-->  SHOT AROUND KEEPER TO GOAL
                var keep = actor.Engine.GetOpposingTeam (actor.Team).GoalKeeper;
                // The point is chosen relative to the keeper's position; any ability the keeper is
                // using is stopped and MissNextShot is set.
                _futurePos = PositionTools.GetRandomGoalAvoidKeeperPoint (actor.Team.CurrentSide, actor.Team.Match.Field, keep.Pos ());

                if (keep.Engine.AbilityFactory.IsActorUsingAbility (keep.Id)) {
                    keep.Engine.AbilityFactory.StopActorAbilities (keep);
                }

                keep.MissNextShot = true;
                _distance = Vector3.Distance (actor.Pos (), _futurePos);
                _time = _distance / _speed;
                actor.Engine.GetOpposingTeam (actor.Team).GoalKeeper.CalculateBestSavePoint (new[] { 1, 2, 5, 6 });

                if (LookAt) {
                    actor.LookAtTarget (_futurePos);
                    actor.Animator.Motor.LockRotation = true;
                }

                _ball.StartCoroutine (_ball.AddShotStat ((SoccerActor)actor, _time));
            } else
            { //--> FORWARD PASS
                // Fixed speed of 10. The aim point is 3 units further along x at ground height,
                // with integer z from -5 to 4, since the int overload of Random.Range excludes its
                // max. Example: actor at x 12 gives x 15.
                _speed = 10f;
                _futurePos = new Vector3 (actor.Pos ().x + 3f, 0f, Random.Range (-5, 5));
                _distance = Vector3.Distance (actor.Pos (), _futurePos);
                _time = _distance / _speed;

                if (LookAt) {
                    actor.LookAtTarget (_futurePos);
                    actor.Animator.Motor.LockRotation = true;
                }

                _ball.TargetPlayer = null;
            }

            // Shared tail: the ball is unparented so it moves in world space. Pickup is delayed 3
            // seconds after an around-keeper shot, 0.15 otherwise.
            _ball.transform.parent = null;
            _ball.ApplyConstantVelocityToTarget (_futurePos, _speed);

            if (AvoidKeeper) {
                _ball.SetNextPickupTime (3f);
            } else {
                _ball.SetNextPickupTime (0.15f);
            }
        }

        /// <summary>
        /// Clamps only z: beyond ±FieldDepthHalf it is pulled 1.5 inside the edge. Example with
        /// half-depth 30: 34 becomes 28.5 and -31 becomes -28.5, while 29 stays.
        /// </summary>
        public Vector3 CheckFutureZBoudry(Vector3 futurePos, Match match)
        {
            if (futurePos.z > 0) {
                if (futurePos.z > match.Field.Size.FieldDepthHalf) {
                    futurePos.z = match.Field.Size.FieldDepthHalf - 1.5f;
                }
            } else if (futurePos.z < 0) {
                if (futurePos.z < -match.Field.Size.FieldDepthHalf) {
                    futurePos.z = -match.Field.Size.FieldDepthHalf + 1.5f;
                }
            }
            return futurePos;
        }

        public override ReturnType Execute (Actor actor, Actor target, IVariableSupport variables)
        {
            // Past the deadline, a keeper still holding the ball, with release on event and a
            // stored target, kicks now; the result is Exit in every case.
            if (Time.time > _failSafeTime && !_start) {
                if (actor.Data.UnitType == UnitType.Keeper && VelocityOnEvent && actor.Engine.Ball.GetPlayer () != null && actor.Engine.Ball.GetPlayer () == actor && _target != null) {
                    DoVelocity (actor, _target, _variables);
                }

                _returnType = ReturnType.Exit;
            }

            if (_animReleaseEvent == null) {
                _returnType = ReturnType.Exit;
            }
            // Re-aims on every poll; in goal modes this also overwrites _futurePos with the
            // keeper's current ShootTarget.
            LookAtGoalTarget (actor, target);

            if (_start && target != null && _returnType != ReturnType.Exit) {

                _start = false;

            } else if (_start && target == null && _returnType != ReturnType.Exit) {
                _returnType = ReturnType.Exit;
            }

            return _returnType;
        }

        /// <summary>
        /// Uses the stored _actor, not the parameter, so it does nothing until Initialize has
        /// accepted a ball holder. In a plain pass with LookAt, the actor faces the target's
        /// current position.
        /// </summary>
        private void LookAtGoalTarget (Actor actor, Actor target)
        {
            if (AtGoal && !ShotToMiss && !ShotToPost) {
                if (_actor != null) {
                    var keep = _actor.Engine.GetOpposingTeam (_actor.Team).GoalKeeper;
                    _futurePos = keep.ShootTarget.transform.position;

                    if (LookAt) {
                        _actor.LookAtTarget (_futurePos);
                    }
                }
            } else if (_actor != null && target != null && !AtGoal && !ShotToMiss && !ShotToPost && !AvoidKeeper && LookAt) {
                _actor.LookAtTarget (target.Pos ());
            }
        }

        /// <summary>
        /// The flag is set before the switch, so a VariableActor with no value is not retried. The
        /// VariableActor case replaces PlaySoundTarget with the stored variable found by Id;
        /// TargetActor plays on the acting actor's transform.
        /// </summary>
        private void HandleSoundEffects (Actor actor, Actor target, IVariableSupport variables)
        {
            if (_playedSound || SoundEffect == null) {
                return;
            }

            _playedSound = true;

            switch (PlaySoundOptions) {
                case PlaySoundEnum.Ball:
                    _manager.Play (SoundEffect, actor.Engine.Ball.transform, Volume, AudioEffectType);
                    break;
                case PlaySoundEnum.VariableActor:
                    PlaySoundTarget = variables.GetVariables ().GetActorVariable (PlaySoundTarget.Id);
                    if (PlaySoundTarget.Value == null) {
                        return;
                    }
                    _manager.Play (SoundEffect, PlaySoundTarget.Value.transform, Volume,  AudioEffectType);
                    break;
                case PlaySoundEnum.TargetActor:
                    _manager.Play (SoundEffect, actor.transform, Volume, AudioEffectType);
                    break;
                case PlaySoundEnum.Position:
                    _manager.Play (SoundEffect, Pos, Volume, AudioEffectType);
                    break;
            }
        }

        /// <summary>
        /// _time is passed to every spawn, so it is whatever the last DoVelocity left. The Ball
        /// case parents the effect to the ball unless AttatchToBasePos is set, and then uses the
        /// ball's position. Actor cases use the base position or the Animator IK position of the
        /// chosen limb.
        /// </summary>
        private void HandleParticleEffects (Actor actor, Actor target, IVariableSupport variables)
        {
            if (!_playedEffects) {
                _playedEffects = true;

                if (ParticleEffect != null) {
                    switch (SpawnParticleTargetOptions) {
                        case SpawnParticleEnum.Ball:
                            if (!AttatchToBasePos) {
                                _particleEntry.Spawn(ParticleEffect, actor.Engine.Ball.transform, _time);
                            } else {
                                _particleEntry.Spawn(ParticleEffect, actor.Engine.Ball.transform.position, _time);
                            }
                            break;
                        case SpawnParticleEnum.VariableActor:
                            SpawnParticleTarget = variables.GetVariables ().GetActorVariable (SpawnParticleTarget.Id);

                            if (SpawnParticleTarget.Value != null) {
                                if (AttatchToBasePos) {
                                    _particleEntry.Spawn(ParticleEffect, SpawnParticleTarget.Value.transform.position, _time);
                                } else {
                                switch (AttatchMentPlace) {
                                    case SpawnParticleAttachmentEnum.LeftFoot:
                                        var leftfoot = SpawnParticleTarget.Value.Animator.Animator.GetIKPosition (AvatarIKGoal.LeftFoot);
                                        _particleEntry.Spawn(ParticleEffect, leftfoot, _time);
                                        break;
                                    case SpawnParticleAttachmentEnum.RightFoot:
                                        var rightfoot = SpawnParticleTarget.Value.Animator.Animator.GetIKPosition (AvatarIKGoal.RightFoot);
                                        _particleEntry.Spawn(ParticleEffect, rightfoot, _time);
                                        break;
                                    case SpawnParticleAttachmentEnum.LeftHand:
                                        var leftHand = SpawnParticleTarget.Value.Animator.Animator.GetIKPosition (AvatarIKGoal.LeftHand);
                                        _particleEntry.Spawn(ParticleEffect, leftHand, _time);
                                        break;
                                    case SpawnParticleAttachmentEnum.RightHand:
                                        var rightHand = SpawnParticleTarget.Value.Animator.Animator.GetIKPosition (AvatarIKGoal.RightHand);
                                        _particleEntry.Spawn(ParticleEffect, rightHand, _time);
                                        break;
                                }
                                }
                            }
                            break;
                        case SpawnParticleEnum.Actor:
                            if (target != null) {
                                if (AttatchToBasePos) {
                                    _particleEntry.Spawn(ParticleEffect, target.transform.position, _time);
                                } else {
                                switch (AttatchMentPlace) {
                                    case SpawnParticleAttachmentEnum.LeftFoot:
                                            var leftfoot = target.Animator.Animator.GetIKPosition (AvatarIKGoal.LeftFoot);
                                        _particleEntry.Spawn(ParticleEffect, leftfoot, _time);
                                        break;
                                    case SpawnParticleAttachmentEnum.RightFoot:
                                            var rightfoot = target.Animator.Animator.GetIKPosition (AvatarIKGoal.RightFoot);
                                        _particleEntry.Spawn(ParticleEffect, rightfoot, _time);
                                        break;
                                    case SpawnParticleAttachmentEnum.LeftHand:
                                            var leftHand = target.Animator.Animator.GetIKPosition (AvatarIKGoal.LeftHand);
                                        _particleEntry.Spawn(ParticleEffect, leftHand, _time);
                                        break;
                                    case SpawnParticleAttachmentEnum.RightHand:
                                            var rightHand = target.Animator.Animator.GetIKPosition (AvatarIKGoal.RightHand);
                                        _particleEntry.Spawn(ParticleEffect, rightHand, _time);
                                        break;
                                }
                                }
                            }
                            break;
                        case SpawnParticleEnum.Position:
                            _particleEntry.Spawn(ParticleEffect, SpawnPos, _time);
                            break;
                    }
                }
            }
        }
        #endregion
    }
}
