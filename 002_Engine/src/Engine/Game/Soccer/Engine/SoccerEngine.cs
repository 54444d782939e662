/*
 * Scene-level engine for a match. The first instance to wake is stored in the static Instance.
 * StartGame loads the Database, initializes the ability, FSM and formula factories from it, checks
 * that a field, a match system and two teams are assigned, then starts the match through a
 * MatchController and sets IsStarted. Other members resolve teams from MatchSystem, look up spawn
 * points by side, and forward ball-owner and teams-created events to subscribed callbacks. Spawn
 * points must be set through SetSpawnPoints before GetSpawnPoint is called.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Controllers;
using BallGame.Engine.Definitions;
using BallGame.Engine.Game;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Components;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.Field;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Engine.Game.Soccer.Engine
{
	public class SoccerEngine : GameEngine
	{
		public MatchController MatchController;
		/// <summary>
		/// Set by the first SoccerEngine to run DoAwake; later instances leave it unchanged.
		/// </summary>
		public static SoccerEngine Instance;
		public Match MatchSystem;
		
		[SerializeField] public Ball Ball;
		public GameObject PassLandTarget;
		[SerializeField] public Field.Field Field;
		public GameMode GameMode;
		
		// Starters
		public bool IsStarted;

		// Action Buttons
		public bool ActionOneConsume;
		public bool ActionOneDown;
		public bool ActionOnePressed;
		public bool ActionTwoConsume;
		public bool ActionTwoDown;
		public bool ActionTwoPressed;
		
		public ActionButtonMode ActionOneMode;
		public ActionButtonMode ActionTwoMode;

		
		// Game Systems
		public Action<SoccerActor> OnBallOwnerChanged { get; set; }

		public Action OnTeamsCreated { get; set; }
		public BallGame.Engine.Database.Database Database { get; private set; }
		public bool AllTeamsReady { get; private set; }
		public Team CurrentBallOwnerTeam { get; private set; }

		public List<SpawnPoint> SpawnPointsLeft { get; private set; }
		public List<SpawnPoint> SpawnPointsRight { get; private set; }
		
		public GameObject LeftGoal { get; private set; }
		public GameObject RightGoal { get; private set; }
		
		#region Engine Functions
		protected override void DoAwake()
		{
			if (Instance == null)
			{
				Instance = this;
			}
			
		}

		protected override void DoUpdate()
		{
			

		}
		
		public void SetSpawnPoints(List<SpawnPoint> left, List<SpawnPoint> right)
		{
			SpawnPointsLeft = left;
			SpawnPointsRight = right;
		}
		
		public void SetGoals(GameObject leftGoal, GameObject rightGoal)
		{
			LeftGoal = leftGoal;
			RightGoal = rightGoal;
		}
		#endregion
		
		
		#region Game Functions
		
		public override void StartGame()
		{
			// Caps the frame rate at 30 before anything else runs.
			Application.targetFrameRate = 30;
			Database = FindObjectOfType<BallGame.Engine.Database.Database>();
			
			SetupBall();

			// The factories and MatchController are set up before the checks below, so they exist
			// even when StartGame returns early.
			AbilityFactory.Initialize(Database);
			FSMFactory.Initialize(Database);
			FormulaFactory.Initialize(Database);

			MatchController = new MatchController(this);
			// Each missing piece logs an error and returns, leaving IsStarted false.
			if (Field == null)
			{
				Debug.LogError("You need to assign a field or game area");
				
				return;
			}
			if (MatchSystem == null)
			{
				Debug.LogError("You need to assign a match system");

				return;
			}
			if (MatchSystem.TeamOne == null || MatchSystem.TeamTwo == null)
			{
				Debug.LogError("You need to spawn atleast two teams before calling StartGame()");

				return;
			}
			
			MatchController.StartMatch(MatchSystem, Field);
			
			IsStarted = true;



		}
		
		/// <summary>
		/// For each unit of the human-controlled team that reports being closest to the ball,
		/// control changes. If that unit is already controlled, control moves to a random other
		/// unit; otherwise it takes control. Example: if unit A is both controlled and closest,
		/// control goes to some unit other than A.
		/// </summary>
		public void ChangePlayer()
		{
			
			for (int i = 0; i < GetPlayerControlledTeam().Units.Count; i++)
			{
				var unit = GetPlayerControlledTeam().Units[i];
				if (!unit.IsClosestTeamMemberToBall())
				{
					continue;
				}

				if (unit == GetPlayerControlledTeam().CurrentlyControlledUnit)
				{
					GetPlayerControlledTeam().SetControlledUnit(GetPlayerControlledTeam().GetRandomUnitExcluding(unit), false);
				}
				else
				{
					GetPlayerControlledTeam().SetControlledUnit(unit, false);
				}
			}
		}

		
		public void StartChargingShoot()
		{
			
			GetPlayerControlledTeam().StartChargingShoot();
		}
		
		public Team GetTeam(TeamId teamId)
		{
			// Any id other than TeamOne maps to TeamTwo.
			return teamId == TeamId.TeamOne ? MatchSystem.TeamOne : MatchSystem.TeamTwo;
		}
		
		private void SetupBall()
		{
			
		}
		
		
		#endregion

		public Vector3 BallPos()
		{
			return Ball.Pos();
		}
		
		public bool AllTeamsInKickoffFormation()
		{
			// True only when both teams report that all their players are at home.
			return MatchSystem.TeamOne.AllPlayersAtHome() && MatchSystem.TeamTwo.AllPlayersAtHome();
		}

		public Team GetOpposingTeam(Team team)
		{
			return team.TeamId == TeamId.TeamOne ? MatchSystem.TeamTwo : MatchSystem.TeamOne;
		}

		public Targetable GetBallOwner()
		{
			// Returns null when no team currently owns the ball.
			return CurrentBallOwnerTeam != null ? CurrentBallOwnerTeam.BallPlayer : null;
		}

		public SoccerActor FindUnit(TeamId teamId, int unitId)
		{
			var team = FindTeam(teamId);
			
			return null;
		}
		
		private Team FindTeam(TeamId teamId)  { return teamId == TeamId.TeamOne ? MatchSystem.TeamOne : MatchSystem.TeamTwo; }
		/// <summary>
		/// Returns the first team whose AI flag is false, checking TeamOne first. Returns null when
		/// both teams are AI.
		/// </summary>
		public Team GetPlayerControlledTeam()
		{
			if (!MatchSystem.TeamOne.AI)
			{
				return MatchSystem.TeamOne;
			}

			if (!MatchSystem.TeamTwo.AI)
			{
				return MatchSystem.TeamTwo;
			}
			
			return null;
		}

		public void ForwardTeamReadyEvent(Team team)
		{
			
		}


		public void ForwardBallOwnerChanged(SoccerActor soccerActor)
		{
			// The null check keeps the call from throwing when no callback is subscribed.
			if (OnBallOwnerChanged != null)
			{
				OnBallOwnerChanged.Invoke(soccerActor);
			}

		}
		
		public void ForwardAllTeamsCreated()
		{
			if (OnTeamsCreated != null)
			{
				OnTeamsCreated.Invoke();
			}

		}

		public static void Log(string m)
		{
			
		}
		
		/// <summary>
		/// A side of -1 reads the left list; any other value, including 0, reads the right list.
		/// Returns null when no spawn point in that list has the id.
		/// </summary>
		public SpawnPoint GetSpawnPoint(SpawnPointIdentifier id, int side)
		{
			if (side == -1)
			{
				return SpawnPointsLeft.FirstOrDefault(s => s.SpawnId == id);
			}

			return SpawnPointsRight.FirstOrDefault(s => s.SpawnId == id);
		}
	}
}
