/*
 * A booster placed under a field player. On the first frame it finds that player, it spawns its
 * effect on the affected team and changes team stats once. Attack and defence boosts add 0.25 to
 * the player's own team's base shooting or defence percent. The opponent debuff subtracts 0.1 from
 * four base percents of the opposing team. _soccerActor stays cached after the first success,
 * so the change happens once a spawn; OnDespawned clears it for the pool's next spawn.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using Engine.Game.Soccer.Actors;
using UnityEngine;

public class ModifyStatsBooster : MonoBehaviour
{
	public enum ToModifyStat
	{
		Attack25Percent,
		Deffense25Percent,
		Minus10PercentOpponent
	}

	public bool DebugMode;

	private FieldPlayerActor _soccerActor;

	private Team _actorTeam;

	private Team _opposingTeam;

	public GameObject Effect;

	public ToModifyStat StatToChange;

	/// <summary>
	/// Spawns one copy of Effect on each affected unit.
	/// </summary>
	private readonly ParticleEntry _particleEntry = new ParticleEntry();

	private void OnSpawned()
	{
		if (DebugMode)
		{
			Debug.LogError("Spawned " + base.gameObject.name);
		}
	}

	public void Update()
	{
		if (_soccerActor == null)
		{
			// Reads the actor from the direct parent, so the booster must sit right under a
			// FieldPlayerActor. Until one is found, the lookup is retried every frame.
			_soccerActor = base.transform.parent.transform.GetComponent<FieldPlayerActor>();
			if (_soccerActor == null)
			{
				return;
			}
			_actorTeam = _soccerActor.Team;
			_opposingTeam = _soccerActor.Engine.GetOpposingTeam(_soccerActor.Team);
			if (Effect != null)
			{
				// ApplyEffect reads the two teams, so it runs only after both have been set above.
				ApplyEffect();
			}
			switch (StatToChange)
			{
			case ToModifyStat.Attack25Percent:
				if (_actorTeam != null)
				{
					if (DebugMode)
					{
						Debug.LogError("Before " + _actorTeam.Data.BaseShootingPercent);
					}
					// Worked example: a base of 1.0 becomes 1.25, and a second booster would make
					// it 1.5.
					_actorTeam.Data.BaseShootingPercent += 0.25f;
					if (DebugMode)
					{
						Debug.LogError("After " + _actorTeam.Data.BaseShootingPercent);
					}
				}
				break;
			case ToModifyStat.Deffense25Percent:
				if (_actorTeam != null)
				{
					if (DebugMode)
					{
						Debug.LogError("Before " + _actorTeam.Data.BaseDefencePercent);
					}
					_actorTeam.Data.BaseDefencePercent += 0.25f;
					if (DebugMode)
					{
						Debug.LogError("After " + _actorTeam.Data.BaseDefencePercent);
					}
				}
				break;
			case ToModifyStat.Minus10PercentOpponent:
				if (_opposingTeam != null)
				{
					if (DebugMode)
					{
						Debug.LogError("Before " + _opposingTeam.Data.BaseShootingPercent + " " + _opposingTeam.Data.BasePassingPercent + " " + _opposingTeam.Data.BaseDefencePercent + " " + _opposingTeam.Data.BaseMovementPercent);
					}
					// Each of the four percents drops by 0.1, e.g. from 1.0 to 0.9. Further
					// boosters keep subtracting with no lower bound here.
					_opposingTeam.Data.BaseShootingPercent -= 0.1f;
					_opposingTeam.Data.BasePassingPercent -= 0.1f;
					_opposingTeam.Data.BaseDefencePercent -= 0.1f;
					_opposingTeam.Data.BaseMovementPercent -= 0.1f;
					if (DebugMode)
					{
						Debug.LogError("After " + _opposingTeam.Data.BaseShootingPercent + " " + _opposingTeam.Data.BasePassingPercent + " " + _opposingTeam.Data.BaseDefencePercent + " " + _opposingTeam.Data.BaseMovementPercent);
					}
				}
				break;
			}
		}
	}

	public void ApplyEffect()
	{
		switch (StatToChange)
		{
		case ToModifyStat.Attack25Percent:
			foreach (SoccerActor unit in _actorTeam.Units)
			{
				_particleEntry.Spawn(Effect, unit.transform);
			}
			break;
		case ToModifyStat.Deffense25Percent:
			foreach (SoccerActor unit in _actorTeam.Units)
			{
				_particleEntry.Spawn(Effect, unit.transform);
			}
			break;
		case ToModifyStat.Minus10PercentOpponent:
			foreach (SoccerActor unit in _opposingTeam.Units)
			{
				_particleEntry.Spawn(Effect, unit.transform);
			}
			break;
		}
	}

	private void OnDespawned()
	{
		if (DebugMode)
		{
			Debug.LogError("Despawned " + base.gameObject.name);
		}
		_soccerActor = null;
	}
}
