/*
 * Drives one side of a soccer match as a Unity component. Initialize loads the team's data from
 * the match database by LoadTeamId, may instantiate a flock AI behaviour, then spawns one actor
 * per spawner and signals readiness to the engine. Each frame it recomputes which field player is
 * closest to the ball (Update) and which one holds it (FixedUpdate). For a human-controlled team,
 * those two results decide which actor SetControlledUnit hands to the user. ScoreChance and
 * PassChance turn database modifiers plus team or user stats into 0–1 probabilities, and the query
 * helpers pick receivers, shot checks and random players by role from Units.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using Assets.Scenes.Keeper_Tests;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using Engine.Database;
using Engine.Editor.Project.Core.Graph;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;
using Engine.Game.Soccer.Engine.Database;
using Engine.Game.Soccer.Field;
using Engine.Game.Soccer.Targets;
using UnityEngine;
using Match = BallGame.Engine.Game.Match;
using ThreatTriggerZone = BallGame.Engine.Game.ThreatTriggerZone;
using TeamData = Engine.Game.Soccer.Engine.Database.TeamData;
using TeamSize = Engine.Game.Soccer.Field.TeamSize;
using Unit = BallGame.Engine.Database.Unit;
using Random = UnityEngine.Random;

namespace BallGame.Engine.Behaviors
{
	public class Team : Behaviour
	{
		/// <summary>
		/// Supplies field dimensions that CanShoot, FindPass and GetGoalPos use to place this
		/// team's target goal.
		/// </summary>
		public Field Field;
		public TeamSize Size;
		/// <summary>
		/// Filled by SpawnUnit with field players only; the keeper is stored in GoalKeeper instead,
		/// so loops over Units never see it unless other code adds it.
		/// </summary>
		public List<SoccerActor> Units = new List<SoccerActor>();
		private GameObject _targetGoal;
		public Transform TargetGoalTransform { get; private set; }
		public AIBehaviour FlockBehaviour;
		public TeamState CurrentState;
		public TeamId TeamId;
		/// <summary>
		/// Used as a sign to mirror positions along x: goal points are computed as -CurrentSide
		/// times half the field length.
		/// </summary>
		public int CurrentSide;
		/// <summary>
		/// Gate checked by Update, FixedUpdate and SetControlledUnit; while false, the controlled
		/// unit cannot change.
		/// </summary>
		public bool CanSwitchPlayer;
		/// <summary>
		/// Not serialized; filled from the database in Initialize, and every stat, spawner and
		/// override read later comes from it.
		/// </summary>
		[NonSerialized] 
		public TeamData Data;

		public SoccerEngine Engine { get; internal set; }
		public bool IsTeamReady { get; private set; }

		/// <summary>
		/// Set only through SetSupportingPlayer and SetReceiver; this class stores them but never
		/// reads them.
		/// </summary>
		public SoccerActor SupportingPlayer { get; private set; }
		public SoccerActor ReceivingPlayer { get; private set; }

		/// <summary>
		/// Recomputed every FixedUpdate as the first unit in Units holding the ball, or null.
		/// </summary>
		public SoccerActor BallPlayer { get; private set; }
		public GoalKeeperActor GoalKeeper { get; private set; }
		/// <summary>
		/// Refreshed every Update; excludes keepers and the ball holder, and is null when nobody is
		/// within the squared-distance cutoff.
		/// </summary>
		public SoccerActor ClosestPlayerToBall { get; private set; }
		/// <summary>
		/// A squared distance, not a plain one; it stays at 1000 when no player qualifies.
		/// </summary>
		public float ClosestPlayerToBallDistance { get; private set; }
		/// <summary>
		/// The actor the user currently steers; only SetControlledUnit changes it.
		/// </summary>
		public SoccerActor CurrentlyControlledUnit { get; private set; }

		internal GameObject Parent { get; set; }

		/// <summary>
		/// Key used by Initialize to look up this team's TeamData in the database.
		/// </summary>
		public string LoadTeamId;
		public BallGame.Engine.Database.Database Database;
		/// <summary>
		/// Chooses between team base stats (true) and the user's calculated stats (false) in the
		/// chance formulas, and turns off all human control logic when true.
		/// </summary>
		public bool AI = true;
		/// <summary>
		/// Zero means no switch has happened yet, which lets the first automatic switch in Update
		/// skip the 0.75 second cooldown.
		/// </summary>
		private float _lastPlayerSwitchTime;
		/// <summary>
		/// Counts consecutive human pass checks in PassChance, running 0 to 4 before wrapping;
		/// LateUpdate clears it while defending.
		/// </summary>
		private int _passReductionLevel;

		public Match Match { get; private set; }

		/// <summary>
		/// Must be called before the Unity update methods do anything, since they all return early
		/// while Match is null. Match, Engine and Database are assigned first because SpawnUnits
		/// and its coroutines read them.
		/// </summary>
		public void Initialize(Match match, int side)
		{
			CanSwitchPlayer = true;
			Data = null;
			CurrentSide = side;
			Match = match;
			Engine = match.Engine;
			Database = Match.Database;
			Data = Database.GetTeamData(LoadTeamId);

			// The flock behaviour is optional: with no reference in the data, or no prefab in the
			// database, FlockBehaviour keeps whatever value it already had.
			if (Data.FlockBehaviour != null)
			{
				if (Match.Database.GetAIBehaviourGameObject(Data.FlockBehaviour) != null)
				{
					var behaviour = Instantiate(Match.Database.GetAIBehaviourGameObject(Data.FlockBehaviour)) as GameObject;
					if (behaviour != null)
					{
						behaviour.transform.parent = transform;
						FlockBehaviour = behaviour.GetComponent<AIBehaviour>();
					}
				}
			}

			// Spawning runs last so that Data.Spawners and the engine references are already in
			// place.
			SpawnUnits();
		}

		/// <summary>
		/// Returns a shot success chance rounded down to two decimals. An AI team uses its own base
		/// stats against the opponent's defence, built from base stats or, for a human opponent,
		/// the user's calculated stats. A human team uses the user's calculated attack against the
		/// AI opponent's defence, then applies a charge bonus and a distance-from-keeper penalty.
		/// The modifiers are weights fetched from the database by fixed keys each call.
		/// </summary>
		public float ScoreChance()
		{
			var awm = Database.GetModifier("a8f5b06f-35e0-4591-abae-32d262539229").Value;
			var adm = Database.GetModifier("0d4dd48c-776b-4045-a374-f81e111733dd").Value;
			var pwm = Database.GetModifier("0b847008-1b9b-42f4-a0ec-11c3bab768aa").Value;
			var mwm = Database.GetModifier("9b1348b3-afc2-4e23-a074-10dfca813bc8").Value;
			var swm = Database.GetModifier("c4678158-78a5-4081-84ca-458e985e8579").Value;
			var dwm = Database.GetModifier("d8b40134-f21c-4fc0-93cb-13608ee5d980").Value;
			var pcw = Database.GetModifier("6424ad67-0893-4976-af35-e8f6ed6d309f").Value;
			var mcw = Database.GetModifier("16eae04c-ff05-4282-b7be-434ca3825b2d").Value;

			// AI path, for example attackStat 60 and opponent defence 40 with no SaveOverride: 60
			// / (60 + 40) = 0.6, clamped to 0–1, floored at two decimals, giving 0.6.
			if (AI)
			{
				Team opponent = Engine.GetOpposingTeam(this);
				float opponentMovementStat;
				float opponentPassingStat;
				float opponentAttackStat;
				float opponentDefenceStat;

				if (opponent.AI)
				{
					opponentMovementStat = ((opponent.Data.BaseLevel + opponent.Data.BaseMovement) * mwm * mcw) + opponent.Data.BaseMovementPercent;
					opponentPassingStat = (float)(((opponent.Data.BaseLevel + opponent.Data.BasePassing) * pcw + opponentMovementStat * 0.5) * pwm) + opponent.Data.BasePassingPercent;
					opponentAttackStat = (float)(((opponent.Data.BaseLevel + opponent.Data.BaseShooting) * swm + opponentMovementStat * 0.5) * awm) + opponent.Data.BaseShootingPercent;
					opponentDefenceStat = (float)(((opponent.Data.BaseLevel + opponent.Data.BaseDefence) * dwm + opponentMovementStat * 0.5) * adm) + opponent.Data.BaseDefencePercent;
				}
				else
				{
					// Refreshes the user's calculated stats before they are read as the human
					// opponent's values.
					Database.RecalculatePlayerStats();
					opponentMovementStat = Database.User.UserStatsProto.MovementCalculated + opponent.Data.BaseMovementPercent;
					opponentPassingStat = Database.User.UserStatsProto.PassingCalculated + opponent.Data.BasePassingPercent;
					opponentAttackStat = Database.User.UserStatsProto.AttackCalculated + opponent.Data.BaseShootingPercent;
					opponentDefenceStat = Database.User.UserStatsProto.DefenceCalculated + opponent.Data.BaseDefencePercent;
				}

				float movementStat = ((Data.BaseLevel + Data.BaseMovement) * mwm * mcw) + opponent.Data.BaseMovementPercent;
				float passingStat = (float)(((Data.BaseLevel + Data.BasePassing) * pcw + movementStat * 0.5) * pwm) + Data.BasePassingPercent;
				float attackStat = (float)(((Data.BaseLevel + Data.BaseShooting) * swm + movementStat * 0.5) * awm) + Data.BaseShootingPercent;
				float defenceStat = (float)(((Data.BaseLevel + Data.BaseShooting) * dwm + movementStat * 0.5) * adm) + Data.BaseDefencePercent;
				// The opponent's SaveOverride is added to the ratio before clamping, so it shifts
				// the chance directly; a value of -0.2 turns 0.6 into 0.4.
				return Mathf.Floor(Mathf.Clamp(attackStat / (attackStat + opponentDefenceStat) + opponent.Data.SaveOverride, 0, 1) * 100f) / 100f;
			}

			Team t = Engine.GetOpposingTeam(this);
			// Human path: the user's stats must be recalculated before the UserStatsProto values
			// below are read.
			Database.RecalculatePlayerStats();
			float theirMovementStat = ((t.Data.BaseLevel + t.Data.BaseMovement) * mwm * mcw) + t.Data.BaseMovementPercent;
			float theirPassingStat = (float)(((t.Data.BaseLevel + t.Data.BasePassing) * pcw + theirMovementStat * 0.5) * pwm) + t.Data.BasePassingPercent;
			float theirAttackStat = (float)(((t.Data.BaseLevel + t.Data.BaseShooting) * swm + theirMovementStat * 0.5) * awm) + t.Data.BaseShootingPercent;
			float theirDefenceStat = (float)(((t.Data.BaseLevel + t.Data.BaseDefence) * dwm + theirMovementStat * 0.5) * adm) + t.Data.BaseDefencePercent;
			float ourMwovementStat = Database.User.UserStatsProto.MovementCalculated + Data.BaseMovementPercent;
			float userPassingStat = Database.User.UserStatsProto.PassingCalculated + Data.BasePassingPercent;
			float userAttackStat = Database.User.UserStatsProto.AttackCalculated + Data.BaseShootingPercent;
			float userDefenceStat = Database.User.UserStatsProto.DefenceCalculated + Data.BaseDefencePercent;

			float chargePower = 0f;
			if (CurrentlyControlledUnit != null)
			{
				// Divides the last charge power by 1000 overall, so a charge of 50 adds 0.05 to
				// the chance.
				chargePower = CurrentlyControlledUnit.Info.LastChargePower / 10f * 0.1f * 0.1f;
			}

			// Unlike the AI path, the clamp floor here is 0.1, so before the distance adjustment a
			// human shot keeps at least a 10% chance.
			float sc = Mathf.Floor(Mathf.Clamp(userAttackStat / (userAttackStat + theirDefenceStat) + t.Data.SaveOverride + chargePower, 0.1f, 1f) * 100f) / 100f;

			// When someone holds the ball, the chance drops by (distance to the keeper facing that
			// holder minus 4) / 150. At 19 units, 0.15 × 0.1 = 0.1 is subtracted, so 0.62 becomes
			// 0.52. Under 4 units the term is negative and raises the chance. This runs after the
			// clamp, so the result can leave the 0.1–1 range.
			var ballOwner = Engine.Ball.GetPlayer();
			if (ballOwner != null)
			{
				// Requires the opposing keeper to exist once anyone holds the ball.
				GoalKeeperActor gk = Engine.GetOpposingTeam(ballOwner.Team).GoalKeeper;
				var offset = ballOwner.Trans.position - gk.Trans.position;
				var distanceFromGK = offset.magnitude - 4f;
				var boost = distanceFromGK / 150f;
				sc -= boost;
			}
			return sc;
		}

		/// <summary>
		/// Returns a pass success chance built like ScoreChance, but it compares passing against
		/// the opponent's defence and adds the team's PassChanceOverride. On the human path it also
		/// applies a repeating reduction that grows with each consecutive call.
		/// </summary>
		public float PassChance()
		{
			var awm = Database.GetModifier("a8f5b06f-35e0-4591-abae-32d262539229").Value;
			var adm = Database.GetModifier("0d4dd48c-776b-4045-a374-f81e111733dd").Value;
			var pwm = Database.GetModifier("0b847008-1b9b-42f4-a0ec-11c3bab768aa").Value;
			var mwm = Database.GetModifier("9b1348b3-afc2-4e23-a074-10dfca813bc8").Value;
			var swm = Database.GetModifier("c4678158-78a5-4081-84ca-458e985e8579").Value;
			var dwm = Database.GetModifier("d8b40134-f21c-4fc0-93cb-13608ee5d980").Value;
			var pcw = Database.GetModifier("6424ad67-0893-4976-af35-e8f6ed6d309f").Value;
			var mcw = Database.GetModifier("16eae04c-ff05-4282-b7be-434ca3825b2d").Value;

			if (AI)
			{
				Team opponent = Engine.GetOpposingTeam(this);
				float opponentMovementStat;
				float opponentPassingStat;
				float opponentAttackStat;
				float opponentDefenceStat;

				if (opponent.AI)
				{
					opponentMovementStat = ((opponent.Data.BaseLevel + opponent.Data.BaseMovement) * mwm * mcw) + opponent.Data.BaseMovementPercent;
					opponentPassingStat = (float)(((opponent.Data.BaseLevel + opponent.Data.BasePassing) * pcw + opponentMovementStat * 0.5) * pwm) + opponent.Data.BasePassingPercent;
					opponentAttackStat = (float)(((opponent.Data.BaseLevel + opponent.Data.BaseShooting) * swm + opponentMovementStat * 0.5) * awm) + opponent.Data.BaseShootingPercent;
					opponentDefenceStat = (float)(((opponent.Data.BaseLevel + opponent.Data.BaseDefence) * dwm + opponentMovementStat * 0.5) * adm) + opponent.Data.BaseDefencePercent;
				}
				else
				{
					Database.RecalculatePlayerStats();
					opponentMovementStat = Database.User.UserStatsProto.MovementCalculated + Data.BaseMovementPercent;
					opponentPassingStat = Database.User.UserStatsProto.PassingCalculated + Data.BasePassingPercent;
					opponentAttackStat = Database.User.UserStatsProto.AttackCalculated + Data.BaseShootingPercent;
					opponentDefenceStat = Database.User.UserStatsProto.DefenceCalculated + Data.BaseDefencePercent;
				}

				float movementStat = ((Data.BaseLevel + Data.BaseMovement) * mwm * mcw) + opponent.Data.BaseMovementPercent;
				float passingStat = (float)(((Data.BaseLevel + Data.BasePassing) * pcw + movementStat * 0.5) * pwm) + Data.BasePassingPercent;
				float attackStat = (float)(((Data.BaseLevel + Data.BaseShooting) * swm + movementStat * 0.5) * awm) + Data.BaseShootingPercent;
				float defenceStat = (float)(((Data.BaseLevel + Data.BaseShooting) * dwm + movementStat * 0.5) * adm) + Data.BaseDefencePercent;
				// AI path result, for example passing 70 against defence 30 with no override: 70 /
				// 100 = 0.7.
				return Mathf.Floor(Mathf.Clamp(passingStat / (passingStat + opponentDefenceStat) + Data.PassChanceOverride, 0, 1) * 100f) / 100f;
			}

			Team t = Engine.GetOpposingTeam(this);
			Database.RecalculatePlayerStats();
			float theirMovementStat = ((t.Data.BaseLevel + t.Data.BaseMovement) * mwm * mcw) + t.Data.BaseMovementPercent;
			float theirPassingStat = (float)(((t.Data.BaseLevel + t.Data.BasePassing) * pcw + theirMovementStat * 0.5) * pwm) + t.Data.BasePassingPercent;
			float theirAttackStat = (float)(((t.Data.BaseLevel + t.Data.BaseShooting) * swm + theirMovementStat * 0.5) * awm) + t.Data.BaseShootingPercent;
			float theirDefenceStat = (float)(((t.Data.BaseLevel + t.Data.BaseDefence) * dwm + theirMovementStat * 0.5) * adm) + t.Data.BaseDefencePercent;
			float ourMwovementStat = Database.User.UserStatsProto.MovementCalculated + Data.BaseMovementPercent;
			float userPassingStat = Database.User.UserStatsProto.PassingCalculated + Data.BasePassingPercent;
			float userAttackStat = Database.User.UserStatsProto.AttackCalculated + Data.BaseShootingPercent;
			float userDefenceStat = Database.User.UserStatsProto.DefenceCalculated + Data.BaseDefencePercent;
			// Both PassChanceOverride and AttackOverride from this team's data are added before
			// clamping to 0–1.
			float pc = Mathf.Floor(Mathf.Clamp(userPassingStat / (userPassingStat + theirDefenceStat) + Data.PassChanceOverride + Data.AttackOverride, 0, 1) * 100f) / 100f;

			// Successive human calls scale the chance by 1, 14/15, 13/15, 12/15 and 11/15, then
			// the cycle restarts. For instance, a base of 0.9 yields 0.9, 0.84, 0.78, 0.72 and
			// 0.66.
			var missBy = _passReductionLevel > 0 ? _passReductionLevel / 15f : 0f;
			_passReductionLevel++;

			pc = pc * (1f - missBy);
			// Wrapping at 5 caps the reduction at 4/15.
			if (_passReductionLevel>= 5)
			{
				_passReductionLevel = 0;
			}
			return pc;
		}

		/// <summary>
		/// True only if IsPassSafeFromOpponent passes for every opposing unit; an opposing team
		/// with no Units gives true because All over an empty sequence is true.
		/// </summary>
		public bool IsPassSafeFromAllOpponents(Vector3 from, Vector3 target, SoccerActor receiver)
		{
			Team t = Engine.GetOpposingTeam(this);
			return t.Units.All(u => IsPassSafeFromOpponent(from, target, receiver, u));
		}

		/// <summary>
		/// Casts one ray from the origin toward the target on the Player layer, with a fixed reach
		/// of 35 units regardless of the target's distance. The path fails only when the first
		/// collider hit is tagged Player and belongs to another team, so an opponent behind the
		/// target but within 35 units also fails it. Any other hit, or no hit, counts as safe.
		/// </summary>
		public bool IsPassSafeFromOpponent(Vector3 from, Vector3 target, SoccerActor receiver, SoccerActor opp)
		{
			var dir = target - from;

			RaycastHit hit;
			if (Physics.Raycast(from, dir, out hit, 35f, 1 << LayerMask.NameToLayer("Player")))
			{
				if (hit.collider.tag == "Player")
				{
					var hitActor = hit.collider.gameObject.GetComponent<SoccerActor>();

					// Assumes every collider tagged Player on that layer carries a SoccerActor.
					if (hitActor.Team != this)
					{
						MonoBehaviour.print("Path is not safe " + hitActor.name + " " + hitActor.Team.name);
						return false;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Excludes actors sharing the given actor's Data and keepers. At least one other candidate
		/// must exist, since indexing an empty array throws.
		/// </summary>
		public SoccerActor GetRandomUnitExcluding(SoccerActor actor)
		{
			var candidates = Units.Where(u => u.Data != actor.Data && u.Data.UnitType != UnitType.Keeper).ToArray();
			return (candidates[Random.Range(0, candidates.Count())]);
		}

		/// <summary>
		/// Unity runs each coroutine synchronously up to its first yield, so every spawner's body
		/// has already executed by the time OnTeamReady is started.
		/// </summary>
		private void SpawnUnits()
		{
			foreach (var unit in Data.Spawners)
			{
				// One coroutine per spawner descriptor; a null descriptor only logs an error and
				// is skipped.
				StartCoroutine(SpawnUnit(unit));
			}

			StartCoroutine("OnTeamReady");
		}

		/// <summary>
		/// Builds one actor from a spawn descriptor at the engine's spawn point for this team's
		/// side. The actor is parented under the team, named from its unit data, wired to this
		/// team, match and engine, and initialized. A keeper becomes GoalKeeper and does not join
		/// Units.
		/// </summary>
		protected virtual IEnumerator SpawnUnit(TeamData.SpawnPlayerDescriptor spawner)
		{
			if (spawner == null)
			{
				Debug.LogError("Missing Spawn Descriptor");
				yield break;
			}

			Unit unitData = Match.Database.GetPlayer(spawner.ActorSettings);
			SpawnPoint pos = Engine.GetSpawnPoint(spawner.SpawnPoint, CurrentSide);
			var go = (GameObject)Instantiate(spawner.Prefab, pos.transform.position, pos.transform.rotation);
			go.transform.parent = transform;
			go.name = unitData.Name;

			// AI units, and their threat trigger zones, are moved onto fixed layers that differ
			// from the human team's.
			if (AI)
			{
				go.GetComponentInChildren<ThreatTriggerZone>().gameObject.layer = 20;
				go.layer = 19;
			}

			SoccerActor unitComponent;
			if (unitData.UnitType == UnitType.Keeper)
			{
				unitComponent = go.GetComponent<GoalKeeperActor>();
				GoalKeeper = (GoalKeeperActor)unitComponent;
			}
			else
			{
				unitComponent = go.GetComponent<FieldPlayerActor>();
				// Only field players are added to Units, in spawner order; GetSpecificUnit and the
				// ties in the closest-player searches depend on that order.
				Units.Add(unitComponent);

				// When threat debugging is on, a copy of the match's threat indicator is attached
				// just above the player and pointed at it.
				if (Match.DebugThreat)
				{
					GameObject threatM = Instantiate(Match.ThreatIndicator.gameObject) as GameObject;
					threatM.SetActive(true);
					threatM.transform.parent = go.transform;
					threatM.transform.localPosition = new Vector3(0, 0.05f, 0);
					threatM.GetComponent<Indicator>().SetTarget(unitComponent);
				}
			}

			// A prefab without the expected actor component gives null here; the unit then stays
			// unconfigured and only an error is logged.
			if (unitComponent != null)
			{
				unitComponent.Data = unitData;
				unitComponent.Team = this;
				unitComponent.Match = Match;
				unitComponent.Engine = Engine;
				// Activation follows the descriptor's Enabled flag and happens before Initialize
				// runs.
				unitComponent.gameObject.SetActive(spawner.Enabled);
				unitComponent.Spawner = spawner;
				unitComponent.Initialize();
			}
			else
			{
				Debug.LogError("Could not spawn unit " + spawner.ActorSettings + " " + unitData);
			}

			yield return null;
		}

		/// <summary>
		/// Marks the team ready and lets the engine forward the event, started by name from
		/// SpawnUnits after all units are spawned.
		/// </summary>
		protected virtual void OnTeamReady()
		{
			IsTeamReady = true;
			this.Engine.ForwardTeamReadyEvent(this);
		}

		/// <summary>
		/// Must be called before either GetClosestPlayerToGoal overload, since both read
		/// TargetGoalTransform.
		/// </summary>
		public void SetTargetGoal(GameObject goal)
		{
			_targetGoal = goal;
			TargetGoalTransform = goal.transform;
		}

		/// <summary>
		/// Refreshes the closest player for both kinds of team. A human team then auto-switches to
		/// that player once the match is running, at least 0.75 seconds have passed since the last
		/// switch, and the current unit is more than 4 units from the ball.
		/// </summary>
		public void Update()
		{
			if (Match == null)
				return;

			FindClosestPlayerToBall();

			if (!this.AI)
			{
				// if we are human and there is not ball player so switch
				if (CurrentlyControlledUnit != null)
				{
					if (Match.MatchStatus == MatchStatus.Running)
					{
						if (_lastPlayerSwitchTime == 0 || Time.time > _lastPlayerSwitchTime + 0.75f)
						{
							var d = Vector3.Distance(CurrentlyControlledUnit.Pos(), Engine.Ball.Pos());

							if (Engine.Ball.TargetPlayer != this && d > 4)
							{
								if (CanSwitchPlayer)
								{
									// Switching to a null closest player releases the current unit
									// through SetControlledUnit's null branch.
									SetControlledUnit(ClosestPlayerToBall,false);
									_lastPlayerSwitchTime = Time.time;
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// While a human team defends and the ball is not targeted at one of its own players, the
		/// pass reduction cycle restarts so the next attack begins with no penalty.
		/// </summary>
		public void LateUpdate()
		{
			if (Match == null)
				return;

			var ball = Engine.Ball;

			if (CurrentState == TeamState.Defending)
			{
				if (!AI)
				{
					// player opponent has no ball so reset pass chance modifier
					if (_passReductionLevel > 0)
					{
						if ((ball.TargetPlayer != null && ball.TargetPlayer.Team != this) || ball.TargetPlayer == null)
						{
							_passReductionLevel = 0;
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Runs on the physics step: it records the ball holder, updates the holder's vision for a
		/// human team (or hides the best-pass indicator when nobody holds the ball), and assigns a
		/// first controlled unit to a human team that has none.
		/// </summary>
		public void FixedUpdate()
		{
			if (Match == null)
				return;

			if (Units != null)
			{
				// Reset every step so that a lost ball gives null; only the first holder found in
				// Units is kept.
				BallPlayer = null;
				for (int index = 0; index < Units.Count; index++)
				{
					SoccerActor a = Units[index];
					if (a.GetBall() != null)
					{
						BallPlayer = a;
						break;
					}
				}

				if (BallPlayer != null && !AI)
					BallPlayer.VisionController.Update();
				else if (BallPlayer == null && !AI)
					Match.ToggleBestPassIndicator(false, null);

				// Gives a human team control of the closest player when it has no ball holder and
				// no controlled unit, but only while the match is running and switching is
				// allowed.
				if (!AI)
				{
					if (BallPlayer == null)
					{
						if (CurrentlyControlledUnit == null)
						{
							if (Match.MatchStatus != MatchStatus.GoalEmotions)
							{
								if (CanSwitchPlayer)
								{
									if (ClosestPlayerToBall != null)
									{
										if (Match.MatchStatus == MatchStatus.Running)
										{
											SetControlledUnit(ClosestPlayerToBall, false);
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// True when every field player reports AtTarget; the keeper is not checked, and an empty
		/// Units gives true.
		/// </summary>
		public bool AllPlayersAtHome()
		{
			return Units.All(a => a.AtTarget());
		}

		/// <summary>
		/// Central switch for the user-controlled actor. Control is released for a null or keeper
		/// actor, handed to the requested actor of the controlled team, or redirected to
		/// ClosestPlayerToBall when the actor belongs to another team. With aiOnly, an existing
		/// unit is released and reset instead. Indicators and the engine's ball-owner event follow
		/// each change. An AI team that already has a unit keeps it.
		/// </summary>
		public void SetControlledUnit(SoccerActor actor, bool aiOnly = false)
		{
			if (CanSwitchPlayer == false)
				return;

			if (actor != null)
			{
				// An actor still running an ability gets its rotation and movement locks cleared
				// before any control decision is made.
				if (actor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
				{
					if (actor.Animator.Motor.LockRotation)
						actor.Animator.Motor.LockRotation = false;
					if (actor.Animator.LockMovement)
						actor.Animator.LockMovement = false;
				}
			}

			// Null or keeper means no field player should be steered: indicators are hidden and
			// the current unit, if any, is released.
			if (actor == null || actor.Data.UnitType == UnitType.Keeper)
			{
				Match.TogglePowerIndicator(false, CurrentlyControlledUnit);
				Match.ToggleThreatIndicator(false, CurrentlyControlledUnit);

				// release current
				if (CurrentlyControlledUnit != null)
				{
					CurrentlyControlledUnit.ReleasePlayerControl();
					CurrentlyControlledUnit = null;
				}

				return;
			}

			// The requested actor's own team flag is checked as well as this team's.
			if (!actor.Team.AI)
			{
				if (actor.Team.CanSwitchPlayer == false)
					return;
			}

			Team controlledTeam = Match.ControlledTeam;
			// With aiOnly and a current unit, control goes back to AI and the engine is told the
			// owner is now null; with no current unit the call falls through to the normal
			// handling.
			if (aiOnly)
			{
				if (CurrentlyControlledUnit != null)
				{
					CurrentlyControlledUnit.ReleasePlayerControl();
					Match.TogglePowerIndicator(false, CurrentlyControlledUnit);
					Match.ToggleThreatIndicator(false, CurrentlyControlledUnit);

					CurrentlyControlledUnit.ResetControlledBehaviour();
					CurrentlyControlledUnit = null;

					Engine.ForwardBallOwnerChanged(CurrentlyControlledUnit);

					return;
				}
			}
	
			// if we are a human team and new actor is null or is on another side
			if ((!AI && actor == null) || (!AI && actor.Team != controlledTeam))
			{
				if (!AI && CurrentlyControlledUnit != null)
				{
					if (CurrentlyControlledUnit != null && CurrentlyControlledUnit != actor)
					{
						if (ClosestPlayerToBall != null)
							CurrentlyControlledUnit.ReleasePlayerControl();
					}
				}

				// For a human team asked to control an actor outside Match.ControlledTeam, the
				// closest player to the ball is taken instead; with no closest player, control is
				// left as it is.
				if (ClosestPlayerToBall != null)
				{
					CurrentlyControlledUnit = ClosestPlayerToBall;
					CurrentlyControlledUnit.ResetControlledBehaviour();
					CurrentlyControlledUnit.GivePlayerControl();
					Engine.ForwardBallOwnerChanged(CurrentlyControlledUnit);
					Match.TogglePowerIndicator(true, CurrentlyControlledUnit);
					Match.ToggleThreatIndicator(true, CurrentlyControlledUnit);
				}
				return;
			}

			// if we have a unit
			if (CurrentlyControlledUnit != null)
			{
				// Replaces the current unit with the requested one, releasing the old unit first
				// unless it is the same actor.
				if (!AI && actor.Team == controlledTeam)
				{
					if (!AI && CurrentlyControlledUnit != null && CurrentlyControlledUnit != actor)
					{
						CurrentlyControlledUnit.ReleasePlayerControl();
						CurrentlyControlledUnit = null;
					}

					CurrentlyControlledUnit = actor;
					CurrentlyControlledUnit.GivePlayerControl();
					CurrentlyControlledUnit.Animator.LockMovement = false; // always unlock the actors movement as player is switching

					Engine.ForwardBallOwnerChanged(CurrentlyControlledUnit);
					Match.TogglePowerIndicator(true, CurrentlyControlledUnit);
					Match.ToggleThreatIndicator(true, CurrentlyControlledUnit);
				}
				// if we have no unit and the actor is on the controlled team
			}
			else if (actor != null)
			{
				// First assignment when nothing is controlled yet; actors outside the controlled
				// team are ignored here.
				if (actor.Team == controlledTeam)
				{
					CurrentlyControlledUnit = actor;
					CurrentlyControlledUnit.GivePlayerControl();
					CurrentlyControlledUnit.Animator.LockMovement = false; // always unlock the actors movement as player is switching

					Engine.ForwardBallOwnerChanged(CurrentlyControlledUnit);
					Match.TogglePowerIndicator(true, CurrentlyControlledUnit);
					Match.ToggleThreatIndicator(true, CurrentlyControlledUnit);
				}
			}
		}

		public SoccerActor GetBallPlayer()
		{
			return BallPlayer;
		}

		/// <summary>
		/// Searches only Units, so the goalkeeper is reported as not in the team.
		/// </summary>
		public bool IsPlayerInTeam(SoccerActor actor)
		{
			return Units.Any(u => u == actor);
		}

		public void SetSupportingPlayer(SoccerActor actor)
		{
			SupportingPlayer = actor;
		}

		public void SetReceiver(SoccerActor actor)
		{
			ReceivingPlayer = actor;
		}

		public void SetCurrentSide(int index)
		{
			CurrentSide = index;
		}

		/// <summary>
		/// Compares squared distances, starting from a cutoff of 1000, so only players within about
		/// 31.6 units qualify. A player 20 units away (400) can win, while one 40 units away (1600)
		/// cannot. It also writes each candidate's squared distance to CurrentDistanceFromBall.
		/// </summary>
		private void FindClosestPlayerToBall()
		{
			SoccerActor closestPlayer = null; // actor
			float closestDistance = 1000;

			for (int i = 0; i < Units.Count; i++)
			{
				SoccerActor actor = Units[i];
				// Keepers and the ball holder are skipped and keep their previous
				// CurrentDistanceFromBall.
				if (actor.Data.UnitType == UnitType.Keeper || actor.GetBall() != null) continue;

				var d = Engine.Ball.Pos() - actor.Pos();
				var distanceFromBall = d.sqrMagnitude;

				actor.CurrentDistanceFromBall = distanceFromBall;
				if (distanceFromBall < closestDistance)
				{
					closestDistance = distanceFromBall;
					closestPlayer = actor;
				}
			}

			ClosestPlayerToBall = closestPlayer; // actor. final closest player
			ClosestPlayerToBallDistance = closestDistance;
		}

		/// <summary>
		/// Same search as the private overload, but it skips one given actor instead of the ball
		/// holder and returns the result without storing it; it also overwrites
		/// CurrentDistanceFromBall for each candidate.
		/// </summary>
		public SoccerActor FindClosestPlayerToBall(SoccerActor soccerActor)
		{
			SoccerActor closestPlayer = null; // actor
			float closestDistance = 1000;

			foreach (SoccerActor actor in Units)
			{
				if (actor.Data.UnitType == UnitType.Keeper || actor == soccerActor) continue;

				var d = Engine.Ball.Pos() - actor.Pos();
				var distanceFromBall = d.sqrMagnitude;

				actor.CurrentDistanceFromBall = distanceFromBall;
				if (distanceFromBall < closestDistance)
				{
					closestDistance = distanceFromBall;
					closestPlayer = actor;
				}
			}

			return closestPlayer;
		}

		/// <summary>
		/// Returns the field player nearest the target goal, or null with no Units; because of the
		/// &lt;= comparison, ties go to the later unit.
		/// </summary>
		public SoccerActor GetClosestPlayerToGoal()
		{
			SoccerActor closestActor = null;

			for (int index = 0; index < Units.Count; index++)
			{
				if (closestActor == null)
					closestActor = Units[index];

				if (Vector3.Distance(TargetGoalTransform.position, Units[index].transform.position)
					<= Vector3.Distance(TargetGoalTransform.position, closestActor.transform.position))
				{
					closestActor = Units[index];
				}
			}
			return closestActor;
		}

		/// <summary>
		/// Like the overload above, but it skips one actor; it returns null when no other unit
		/// exists.
		/// </summary>
		public SoccerActor GetClosestPlayerToGoal(SoccerActor actor)
		{
			SoccerActor closestActor = null;
			float closest = float.MaxValue;

			for (int index = 0; index < Units.Count; index++)
			{
				if (Units[index] != actor)
				{
					var distance = Vector3.Distance(TargetGoalTransform.position, Units[index].transform.position);
					if (distance <= closest)
					{
						closestActor = Units[index];
						closest = distance;
					}
				}
			}
			return closestActor;
		}

		/// <summary>
		/// True when the actor's vision finds a clear path 35 units straight ahead. Left and right
		/// forwards are also refused when they are closer than 10 units to the goal point on the x
		/// axis. For example, with side 1 and half length 50 that point is (-50, 0, 0), so a
		/// forward at (-45, 0, 3), about 5.8 units away, cannot shoot.
		/// </summary>
		public bool CanShoot(Actor actor)
		{
			var soccerActor = (SoccerActor)actor;

			var isTargetFree = soccerActor.VisionController.IsPathClear(soccerActor.transform.forward * 35f);
			var toFar = false;

			if (actor.Data.UnitType == UnitType.ForwardLeft ||
				actor.Data.UnitType == UnitType.ForwardRight)
			{
				var fieldLength = Field.Size.FieldLengthHalf;
				var targetPos = new Vector3(actor.Team.CurrentSide * -fieldLength, 0, 0);
				var d = targetPos - actor.Pos();

				var dist = d.magnitude;
				if (dist < 10)
				{
					toFar = true;
				}
			}

			return isTargetFree && !toFar;
		}

		/// <summary>
		/// Gives target the value of shootdir, which no shown path assigns. With safe false the
		/// method returns true at once. With safe true it returns true if the lane to the opposing
		/// keeper's ShootTarget is clear of opponents, and false after three unsuccessful checks.
		/// The opposing team must have a keeper.
		/// </summary>
		public bool CanShoot(Vector3 fromPos, out ShootDirectionItem target, float maxForce, bool safe)
		{
			int searchAttempts = 3;
			var fieldLength = Field.Size.FieldLength;
			var goalPos = new Vector3(-CurrentSide * fieldLength / 2f, 0f, 0f);
			ShootDirectionItem shootdir = null;
			var opts = fromPos - goalPos;
			GoalKeeperActor otherTeamsKeeper = Engine.GetOpposingTeam(this).GoalKeeper;

			while (searchAttempts-- > 0)
			{
				var randPos = otherTeamsKeeper.ShootTarget.transform.position;
				if (safe)
				{
					if (IsPassSafeFromAllOpponents(fromPos, randPos, null))
					{
						target = shootdir;
						return (true);
					}
				}
				else
				{
					target = shootdir;
					return (true);
				}
			}

			target = shootdir;
			return (false);
		}

		/// <summary>
		/// Chooses the nearest non-keeper teammate farther than minPassDistance from the passer,
		/// comparing squared distances. With minPassDistance 5, a teammate 4 units away (16 &lt;
		/// 25) is skipped. If nobody qualifies, ClosestPlayerToBall is used even if it is within
		/// the minimum, and false is returned only when that is null too.
		/// </summary>
		public bool FindKeeperPass(SoccerActor passer, out SoccerActor receiver, float minPassDistance)
		{
			var closest = float.MaxValue;
			SoccerActor closestActor = null;

			for (int i = 0; i < Units.Count; i++)
			{
				SoccerActor a = Units[i];

				var offsetFromPasser = (passer.Pos() - a.Pos()).sqrMagnitude;
				if (a != passer && a.Data.UnitType != UnitType.Keeper && offsetFromPasser > minPassDistance * minPassDistance && offsetFromPasser < closest)
				{
					closest = offsetFromPasser;
					closestActor = a;
				}
			}

			if (closestActor == null)
				closestActor = ClosestPlayerToBall;

			receiver = closestActor;
			return (closestActor != null);
		}

		/// <summary>
		/// Returns true when a safe pass has been found
		/// false when not safe
		/// </summary>
		public bool FindPass(SoccerActor passer, out SoccerActor receiver, out Vector3 passTarget, float minPassDistance)
		{
			// Picks the nearest teammate that is not the passer or a keeper, is at least
			// minPassDistance away, is not threatened, and has an opponent-free lane. passTarget
			// is that receiver's position, or the zero vector when none is found.
			var closest = float.MaxValue;
			int fSide = CurrentSide;
			var fieldLength = Field.Size.FieldLengthHalf;
			var goalPos = new Vector3(-fSide * fieldLength, 0f, 0f);

			SoccerActor closestActor = null;
			var passTarg = new Vector3();

			for (int i = 0; i < Units.Count; i++)
			{
				SoccerActor a = Units[i];

				if (a == passer || a.Data.UnitType == UnitType.Keeper || (passer.Pos() - a.Pos()).sqrMagnitude < minPassDistance * minPassDistance)
					continue;

				var opts = a.Pos() - passer.Pos();
				var ds = opts.sqrMagnitude;

				// here we check if target is being pressed, or if the pass is unsafe, if so skip
				if (a.IsThreatened() || !IsPassSafeFromAllOpponents(passer.Pos(), a.Pos(), a))
					continue;

				if (ds < closest)
				{
					closest = ds;
					closestActor = a;
					passTarg = a.Pos();
				}
			}

			passTarget = passTarg;
			receiver = closestActor;
			return (closestActor != null);
		}

		/// <summary>
		/// Mirrors along x by side: with CurrentSide 1 and FieldLength 100 this returns (-50, 0,
		/// 0).
		/// </summary>
		public Vector3 GetGoalPos()
		{
			var fieldLength = Field.Size.FieldLength;
			return new Vector3(-CurrentSide * fieldLength / 2f, 0, 0);
		}

		/// <summary>
		/// Logs and returns null only when Units is empty. If the filter on type, keeper and active
		/// ability leaves nobody, indexing the empty list throws, so callers need at least one
		/// eligible player.
		/// </summary>
		public SoccerActor GetRandomPlayerExcludingType(UnitType type)
		{
			if (Units == null || Units.Count == 0)
			{
				Debug.LogError("No Actors have been set up for the game.");
				return null;
			}

			var validSelection =
				Units.Where(
					player => player.Data.UnitType != type && player.Data.UnitType != UnitType.Keeper && !Engine.AbilityFactory.IsActorUsingAbility(player.Id))
					.ToList();
			return validSelection[Random.Range(0, validSelection.Count)];
		}

		/// <summary>
		/// A keeper request returns GoalKeeper; any other type returns the first match in spawn
		/// order, or null.
		/// </summary>
		public SoccerActor GetSpecificUnit(UnitType type)
		{
			if (type == UnitType.Keeper)
			{
				return GoalKeeper;
			}

			for (int index = 0; index < Units.Count; index++)
			{
				if (Units[index].Data.UnitType == type)
				{
					return Units[index];
				}
			}
			return null;
		}

		/// <summary>
		/// With excludeBallOwner true, only players without the ball are candidates; with false,
		/// only the player holding it is. Both exclude the given type, keepers and ability users,
		/// and an empty selection makes the indexing throw.
		/// </summary>
		public SoccerActor GetRandomPlayerExcludingType(UnitType type, bool excludeBallOwner)
		{
			var validSelection = Units.Where(player => player.Data.UnitType != type && (excludeBallOwner ? (player.GetBall() == null && player.Data.UnitType != UnitType.Keeper && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)) : (player.GetBall() != null  && player.Data.UnitType != UnitType.Keeper && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)))).ToList();
			return validSelection[Random.Range(0, validSelection.Count)];
		}

		/// <summary>
		/// Only center forwards not using an ability are candidates; null when there are none.
		/// </summary>
		public SoccerActor GetRandomAttacker()
		{
			var validSelection = Units.Where(player => player.Data.UnitType == UnitType.ForwardCenter && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)).ToList();
			return validSelection.Count == 0 ? null : validSelection[Random.Range(0, validSelection.Count)];
		}

		/// <summary>
		/// Draws from the same selection as the parameterless overload, so it may return the given
		/// actor.
		/// </summary>
		public SoccerActor GetRandomAttacker(SoccerActor actor)
		{
			var validSelection = Units.Where(player => player.Data.UnitType == UnitType.ForwardCenter && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)).ToList();

			if (validSelection.Count <= 0)
				return null;

			return validSelection[Random.Range(0, validSelection.Count)];
		}

		/// <summary>
		/// Candidates are the center defender and the left and right forwards, minus any actor
		/// using an ability.
		/// </summary>
		public SoccerActor GetRandomWinger()
		{
			var validSelection = Units.Where(player => (player.Data.UnitType == UnitType.DefenderCenter || player.Data.UnitType == UnitType.ForwardLeft || player.Data.UnitType == UnitType.ForwardRight) && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)).ToList();
			return validSelection.Count == 0 ? null : validSelection[Random.Range(0, validSelection.Count)];
		}

		/// <summary>
		/// Returns null when the selection is empty or holds only the given actor, since All is
		/// true in both cases. Otherwise it redraws until a different actor comes up, which is
		/// guaranteed to end because another candidate exists.
		/// </summary>
		public SoccerActor GetRandomWinger(SoccerActor actor)
		{
			var validSelection = Units.Where(player => (player.Data.UnitType == UnitType.DefenderCenter || player.Data.UnitType == UnitType.ForwardLeft || player.Data.UnitType == UnitType.ForwardRight) && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)).ToList();
			if (validSelection.All(player => player == actor))
				return null;

			var newActor = actor;
			do
			{
				newActor = validSelection[Random.Range(0, validSelection.Count)];
			} while (newActor == actor);
			return newActor;
		}

		/// <summary>
		/// Center, left and right defenders not using an ability; null when there are none.
		/// </summary>
		public SoccerActor GetRandomDefender()
		{
			var validSelection = Units.Where(player => (player.Data.UnitType == UnitType.DefenderCenter || player.Data.UnitType == UnitType.DefenderLeft || player.Data.UnitType == UnitType.DefenderRight) && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)).ToList();
			return validSelection.Count == 0 ? null : validSelection[Random.Range(0, validSelection.Count)];
		}

		/// <summary>
		/// Same rejection sampling as GetRandomWinger(actor): null if no defender other than actor
		/// exists, otherwise a random different one.
		/// </summary>
		public SoccerActor GetRandomDefender(SoccerActor actor)
		{
			var validSelection = Units.Where(player => (player.Data.UnitType == UnitType.DefenderCenter || player.Data.UnitType == UnitType.DefenderLeft || player.Data.UnitType == UnitType.DefenderRight) && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)).ToList();
			if (validSelection.All(player => player == actor))
				return null;

			var newActor = actor;
			do
			{
				newActor = validSelection[Random.Range(0, validSelection.Count)];
			} while (newActor == actor);
			return newActor;
		}

		/// <summary>
		/// Center, left and right forwards not using an ability; null when there are none.
		/// </summary>
		public SoccerActor GetRandomForward()
		{
			var validSelection = Units.Where(player => (player.Data.UnitType == UnitType.ForwardCenter || player.Data.UnitType == UnitType.ForwardLeft || player.Data.UnitType == UnitType.ForwardRight) && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)).ToList();
			return validSelection.Count == 0 ? null : validSelection[Random.Range(0, validSelection.Count)];
		}

		/// <summary>
		/// Same rejection sampling as the other actor-excluding pickers, over the forward
		/// selection.
		/// </summary>
		public SoccerActor GetRandomForward(SoccerActor actor)
		{
			var validSelection = Units.Where(player => (player.Data.UnitType == UnitType.ForwardCenter || player.Data.UnitType == UnitType.ForwardLeft || player.Data.UnitType == UnitType.ForwardRight) && !Engine.AbilityFactory.IsActorUsingAbility(player.Id)).ToList();
			if (validSelection.All(player => player == actor))
				return null;

			var newActor = actor;
			do
			{
				newActor = validSelection[Random.Range(0, validSelection.Count)];
			} while (newActor == actor);
			return newActor;
		}

		/// <summary>
		/// Only a human team's current ball holder can start charging; otherwise nothing changes.
		/// </summary>
		public void StartChargingShoot()
		{
			if (BallPlayer != null && !AI)
			{
				BallPlayer.IsChargingShot = true;
			}
		}

		/// <summary>
		/// AI teams report their data's base level, while human teams report the user's level.
		/// </summary>
		public float GetLevel()
		{
			return AI ? Data.BaseLevel : Database.User.Level;
		}
	}
}
