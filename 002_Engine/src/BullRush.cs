/*
 * Applies a configured ability to opposing players near a field player for a set time, or to the
 * whole opposing team at once. The component sits under the actor's object and polls in Update. On
 * the first frame it finds the parent's FieldPlayerActor, it marks that actor as using a powerup
 * and caches its match. Later frames fire the ability. OnDespawned undoes the actor flags, and
 * OnSpawned clears the per-use flags so a reused instance starts over.
 */
using System;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using BallGame.Engine.Locomotion;
using Engine.Game.Soccer.Actors;
using UnityEngine;

public class BullRush : MonoBehaviour
{
	public Database Database;
	public float Duration;
	public float DistanceToTrigger;
	public string AbilityID;
	public bool DebugMode;
	public int ChoiceIndex = 0;
	public bool FrontalOnly;
	public bool KnockOpposingTeam;
	public bool CanSwitchPlayer = true;

	/// <summary>
	/// Set once the Duration timer has been armed, so the timer starts only once per use.
	/// </summary>
	private bool _countDown;
	/// <summary>
	/// Stops all further Update work. It is set by the timer callback, or right after the
	/// whole-team knock.
	/// </summary>
	private bool _complete;

	private SoccerActor _soccerActor;
	private Match _match;

	private void OnSpawned()
	{
		if (DebugMode)
			Debug.LogError("Spawned " + gameObject.name);

		_countDown = false;
		_complete = false;
	}

	public void Update()
	{
		if (_complete)
			return;

		if(_match != null)
		{
			// Only a known match that is not running pauses the effect. Before the actor is found,
			// _match is null and this check is skipped.
			if(_match.MatchStatus != BallGame.Engine.Game.Enum.MatchStatus.Running)
			{
				return;
			}
		}

		if (_soccerActor == null)
		{
			// Retried every frame until found, so the effect stays idle while the parent has no
			// FieldPlayerActor.
			_soccerActor = transform.parent.transform.GetComponent<Engine.Game.Soccer.Actors.FieldPlayerActor>();

			if (_soccerActor != null)
			{
				_soccerActor.UsingPowerup = true;
				_soccerActor.transform.GetComponent<MecanimAnimatorBase>().LockMovement = false;
				_soccerActor.Animator.Motor.LockRotation = false;


				_match = _soccerActor.Match;

				// Switching is blocked here and restored in OnDespawned under the same flag, so
				// the two must stay paired.
				if(!CanSwitchPlayer)
				{
					_soccerActor.Team.CanSwitchPlayer = false;
				}
			}	
		}
		else
		{
			if(!_countDown && !KnockOpposingTeam)
			{
				if (DebugMode)
					Debug.LogError("Started Duration  " + Duration + " at: " + Time.time);

				// Knock mode sets no timer, because that mode completes in a single frame.
				_soccerActor.Engine.Timer.SetTimer(OnTimerComplee, Duration, false);
				_countDown = true;
			}

			if(!KnockOpposingTeam)
			{
				SoccerActor target = _soccerActor.GetClosestOpposingPlayer();

				// The IsActorUsingAbility guard keeps the same target from being hit again every
				// frame while its ability is still running.
				if (target != null && Vector3.Distance(_soccerActor.Pos(), target.Pos()) < DistanceToTrigger && !_soccerActor.Engine.AbilityFactory.IsActorUsingAbility(target.Id))
				{
					if (DebugMode)
						Debug.DrawLine(_soccerActor.Pos(), target.Pos(), Color.red, 1f);

					if (FrontalOnly)
					{
						Vector3 fwd = _soccerActor.transform.TransformDirection(Vector3.forward);
						Vector3 toTarget = target.transform.position - _soccerActor.transform.position;

						// A positive dot product means the target lies in front of the actor's
						// facing. Example: forward (0,0,1) and target offset (1,0,-2) give -2, so
						// nothing happens.
						if (Vector3.Dot(fwd, toTarget) > 0)
						{
							// If the target holds the ball, it is knocked loose along the ball's
							// own forward at speed 7 before the ability lands.
							if(_soccerActor.Engine.Ball.GetPlayer() != null && _soccerActor.Engine.Ball.GetPlayer() == target)
							{
								target.PickUpInSpecialMoves = false;
								_soccerActor.Engine.Ball.SetPlayer(null, false);
								_soccerActor.Engine.Ball.rigidbody.velocity = _soccerActor.Engine.Ball.transform.forward * 7f;
							}

							_soccerActor.Engine.AbilityFactory.UseAbility(AbilityID, target, target, OnAbilityComplete);
						}
					}
					else
					{
						if (_soccerActor.Engine.Ball.GetPlayer() != null && _soccerActor.Engine.Ball.GetPlayer() == target)
						{
							target.PickUpInSpecialMoves = false;
							_soccerActor.Engine.Ball.SetPlayer(null, false);
							_soccerActor.Engine.Ball.rigidbody.velocity = _soccerActor.Engine.Ball.transform.forward * 7f;
						}

						_soccerActor.Engine.AbilityFactory.UseAbility(AbilityID, target, target, OnAbilityComplete);
					}
				}
			}
			else
			{
				// Every opposing unit not already in an ability is hit in this one frame.
				for (int i = 0; i < _soccerActor.Engine.GetOpposingTeam(_soccerActor.Team).Units.Count; i++)
				{
					if (!_soccerActor.Engine.AbilityFactory.IsActorUsingAbility(_soccerActor.Engine.GetOpposingTeam(_soccerActor.Team).Units[i].Id))
					{
						SoccerActor target = _soccerActor.Engine.GetOpposingTeam(_soccerActor.Team).Units[i];
						_soccerActor.Engine.AbilityFactory.UseAbility(AbilityID, target, target, OnAbilityComplete);
					}
				}

				// Frees the ball at speed 5, but only when a player of the other team holds it.
				if(_soccerActor.Engine.Ball.GetPlayer() != null && _soccerActor.Engine.Ball.GetPlayer().Team != _soccerActor.Team)
				{
					_soccerActor.Engine.Ball.SetPlayer(null, false);
					_soccerActor.Engine.Ball.rigidbody.velocity = _soccerActor.Engine.Ball.transform.forward * 5f;
				}
				
				_complete = true;
			}
		}
	}

	private void OnDespawned()
	{
		if (DebugMode)
			Debug.LogError("Despawned " + gameObject.name);

		if(_soccerActor != null)
		{
			_soccerActor.UsingPowerup = false;

			if(!CanSwitchPlayer)
			{
				_soccerActor.Team.CanSwitchPlayer = true;
			}

			_soccerActor = null;
		}
	}

	void OnTimerComplee()
	{
		if (DebugMode)
			Debug.LogError("Finished Duration " + Time.time);

		_complete = true;
	}

	/// <summary>
	/// Passed to UseAbility as the completion callback. It takes no action.
	/// </summary>
	private void OnAbilityComplete(Ability obj)
	{

	}
}
