/*
 * Runs one soccer match as a Unity component. Awake clones indicator and behaviour prefabs, and
 * Initialize wires the teams, goals, referee, stats record, campaign objectives and boosters.
 * Update then drives a status machine each frame: KickOffTime, Running, GoalEmotions, KickOffGoal,
 * HalfTime and FinalWhistle, always switched through SetMatchStatus, which stamps the change time
 * and clears the action-ready flag. Goals found in Update and phase changes from SetMatchPhase
 * start coroutines that step AIBehaviour instances frame by frame and hand control back by setting
 * a new status. Score, MatchResult, the countdown clock and the side multiplier are shared by all
 * of these paths.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Behaviors;
using BallGame.Engine.Controllers;
using BallGame.Engine.Locomotion;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine.Database;
using Engine.Game.Soccer.Engine.Enum;
using Engine.Game.Soccer.Field;
using Engine.Game.Soccer.Targets;
using Engine.Database;
using Engine.Database.Items;
using GameCenter.Client.Commands;
using UnityEngine;
using Random = UnityEngine.Random;

using Database = BallGame.Engine.Database.Database;
using Engine.Game.Soccer.Engine;
using Team = BallGame.Engine.Behaviors.Team;
using SoccerActor = Engine.Game.Soccer.Actors.SoccerActor;
using Time = UnityEngine.Time;
using Campaign = Engine.Game.Soccer.Engine.Database.Campaign;



namespace BallGame.Engine.Game
{
	[Serializable]
	public class Match : MonoBehaviour 
	{					
		/// <summary>
		/// Assigned only by Initialize. It supplies the database, ball, camera and ability factory
		/// used throughout the match.
		/// </summary>
		public SoccerEngine Engine { get; private set; }
		/// <summary>
		/// Whatever is assigned in the inspector is replaced by the engine's database in
		/// Initialize.
		/// </summary>
		public BallGame.Engine.Database.Database Database;
		public Field Field { get; internal set; }
		/// <summary>
		/// TeamOne is stored in Teams[1], starts Away and targets the left goal. TeamTwo is stored
		/// in Teams[0], starts Home and targets the right goal.
		/// </summary>
		public Team TeamOne, TeamTwo;		
		/// <summary>
		/// Returned by GetActiveTeam during the two kick-off statuses. It is set at Initialize,
		/// after each goal, at half time and on restart.
		/// </summary>
		public Team KickoffTeam { get; private set; }		
		/// <summary>
		/// Index 0 holds TeamTwo and index 1 holds TeamOne. Score, _goalTeam, GetGoalDifference and
		/// the kick-off index all use this order, not the order of the names.
		/// </summary>
		public Team[] Teams;  //All teams
		/// <summary>
		/// The first non-AI team in Teams order, or null when both teams are AI. PlayerOneStats in
		/// MatchResult always describe this team.
		/// </summary>
		public Team ControlledTeam;
        public BallGame.Engine.Database.AudioSet AudioSet;
		/// <summary>
		/// Seconds left on the clock. It starts at the database total, drops only on Running frames
		/// and is reset to half the total for the second half.
		/// </summary>
		public float GameTimeCountDown = 0;
		public GameStatsEntryCommand MatchResult { get; private set; }
		public bool IsFullAI { get; private set; }
        public bool TutorialMode;		
		/// <summary>
		/// Changed only through SetMatchStatus, so every change also restamps the change time and
		/// clears the action-ready flag.
		/// </summary>
		public MatchStatus MatchStatus { get; private set; }
		public MatchPhase MatchPhase { get; private set; }	
		public RefereeActor Referee;
        /// <summary>
        /// Cleared here when a goal is scored, at the half-time switch and in RestartExtraHalf.
        /// </summary>
        public bool FirstPassCompleted { get; internal set; }
		
		//Inspector Debug/Help
		
		public bool TeamsFoldOut, SettingsFoldOut, DebugFoldOut, IndicatorsFoldOut;		
		/// <summary>
		/// Awake replaces each assigned prefab with a hidden scene instance. The Toggle methods
		/// later parent these instances to a player and show them.
		/// </summary>
		public Indicator PassTargetIndicator, ControlledPlayerIndicator, BallLandingIndicator, PowerIndicator, ThreatIndicator;
		public bool DebugThreat;
		
		
		//Behaviours
		public AIBehaviour	KickoffBehaviour,
							CelebrateBehaviour, DepressedBehaviour, KickoffGoalBehaviour, HalfTimeBehaviour;
		
		//Components
		public CollisionManager CollisionManager = new CollisionManager();
		/// <summary>
		/// These controllers are created in Initialize and stay null until then; Update checks
		/// Crowd for null before each use.
		/// </summary>
		public Commentator Commentator { get; private set; }			
		public SoundFXController SoundFX { get; private set; }
        public CrowdController Crowd { get; private set; }
		public ParticleFXController ParticleFX { get; private set; }
				
		//Internal properties					
		private float _lastStepTime;
  		/// <summary>
  		/// Time.time of the last SetMatchStatus call. It stays 0 until the first status change,
  		/// which lets Update both allow the BeforeGame frames through and fire the opening kick-off
  		/// exactly once.
  		/// </summary>
  		private float _matchStatusChangeTime;
		/// <summary>
		/// Every status change clears this flag. SetMatchreadyActionReady sets it only for the
		/// active team, and Update moves GoalKick to Running once it is set.
		/// </summary>
		private bool _matchStatusActionReady, _goalGiven;
		/// <summary>
		/// Teams index credited with the latest goal. Before any goal it is 0, so GetGoalTeam and
		/// IsGoalTeam then refer to Teams[0].
		/// </summary>
		private int _goalTeam;	
		/// <summary>
		/// CommentatorEvent pushes this 25 to 34 seconds ahead, and a phase change resets it to 0.
		/// Once it is nonzero and past, Update reports crowd boredom on every Running frame until
		/// it moves again.
		/// </summary>
		private float _nextIdleCommentTime = 0; //the next time we will generate an idle action comment	
		/// <summary>
		/// One-shot latch, so the near-end crowd event fires on the first Running frame at or under
		/// NearingEndTime.
		/// </summary>
		private bool _minute80EventFired;
		/// <summary>
		/// Keeps a single RunFlockBehaviour loop alive. Clearing it ends that loop at the next
		/// physics step, and Update starts a new loop on the next Running frame.
		/// </summary>
		private bool _flockRoutineStarted;
		private Ball _ball;
		/// <summary>
		/// Created only when the selected campaign has an Id. It holds instanced objective prefabs
		/// that the user's campaign record has not already marked as done.
		/// </summary>
		private List<SubObjective> _objectives;
		private ItemManager _itemManager;
        private Banner _banner;

        /// <summary>
        /// Invoked with the counts of goals the referee gave (player one, player two) after each
        /// detected goal, and with (0, 0) on restart.
        /// </summary>
        public Action<int, int> ScoreAction;
		
		/// <summary>
		/// Indexed like Teams. It rises on every goal detection and drops back in the GoalEmotions
		/// frame when the referee does not give the goal.
		/// </summary>
		public int[] Score = new int[]{0, 0};
		/// <summary>
		/// Equals +1 in the first half and is negated at half time. It multiplies the ball's x
		/// coordinate so the goal is credited to the right team after the sides swap.
		/// </summary>
		int _sideChanged = 1;
		/// <summary>
		/// -2 is a sentinel for "no human team found", which Initialize turns into 0. Otherwise it
		/// is the Teams index of the controlled team, and half time gives the kick-off to the index
		/// 1 minus this value.
		/// </summary>
		int _startKickoffTeam = -2;
		/// <summary>
		/// Set to true when the matching coroutine finishes, or right away when no behaviour is
		/// assigned.
		/// </summary>
		private bool _celebrateComplete;
		private bool _upsetComplete;
		/// <summary>
		/// Accumulates Running seconds. When it reaches 60 it is zeroed and one minute is added to
		/// the user's saved play time; for example 59.98 + 0.03 gives floor(60.01 / 60) = 1, so it
		/// resets to 0 and the 0.01 is not carried over.
		/// </summary>
		float _totalTimePlayed;

		/// <summary>
		/// One cached yield instruction is shared by every coroutine here, so no new object is
		/// allocated per yielded frame.
		/// </summary>
		WaitForEndOfFrame _waitForEndOfFrame = new WaitForEndOfFrame();
		
		/// <summary>
		/// Swaps each assigned prefab reference for its own instance before Initialize runs.
		/// Indicators start hidden. Behaviours are parented under this match, so the Reset and
		/// Execute state belongs to this match's copy.
		/// </summary>
		public void Awake()
		{
			_totalTimePlayed = 0f;
			if (PassTargetIndicator != null)
			{
				PassTargetIndicator = (Indicator)Instantiate(PassTargetIndicator);
				PassTargetIndicator.gameObject.SetActive(false);
			}
			
			if (ControlledPlayerIndicator != null)
			{
				ControlledPlayerIndicator = (Indicator)Instantiate(ControlledPlayerIndicator);
				ControlledPlayerIndicator.gameObject.SetActive(false);
			}
			
			if (BallLandingIndicator != null)
			{
				BallLandingIndicator = (Indicator)Instantiate(BallLandingIndicator);
				BallLandingIndicator.gameObject.SetActive(false);
			}		
			
			if (PowerIndicator != null)
			{
				PowerIndicator = (Indicator)Instantiate(PowerIndicator);
				PowerIndicator.gameObject.SetActive(false);
			}

            if (ThreatIndicator != null)
            {
                ThreatIndicator = (Indicator)Instantiate(ThreatIndicator);
                ThreatIndicator.gameObject.SetActive(false);
            }
			
			if (KickoffBehaviour != null)
			{
				var behaviour = (AIBehaviour)Instantiate(KickoffBehaviour);
				behaviour.transform.parent = transform;
				// The field now points at the clone's component, not the prefab, so later Reset
				// and Execute calls change only this match's copy.
				KickoffBehaviour = behaviour.GetComponent<AIBehaviour>();				
			}
			
			if (HalfTimeBehaviour != null)
			{
				var behaviour = (AIBehaviour)Instantiate(HalfTimeBehaviour);
				behaviour.transform.parent = transform;
				HalfTimeBehaviour = behaviour.GetComponent<AIBehaviour>();				
			}
			
			if (KickoffGoalBehaviour != null)
			{
				var behaviour = (AIBehaviour)Instantiate(KickoffGoalBehaviour);
				behaviour.transform.parent = transform;
				KickoffGoalBehaviour = behaviour.GetComponent<AIBehaviour>();				
			}
			
			if (CelebrateBehaviour != null)
			{
				var behaviour = (AIBehaviour)Instantiate(CelebrateBehaviour);
				behaviour.transform.parent = transform;
				CelebrateBehaviour = behaviour.GetComponent<AIBehaviour>();				
			}
			
			
			if (DepressedBehaviour != null)
			{
				var behaviour = (AIBehaviour)Instantiate(DepressedBehaviour);
				behaviour.transform.parent = transform;
				DepressedBehaviour = behaviour.GetComponent<AIBehaviour>();				
			}
			
			if (_itemManager == null)
			{
				// Looked up only if unset. The booster code in Initialize depends on it.
				_itemManager = FindObjectOfType<ItemManager>();
			}
		}
		
		
		/// <summary>
		/// Requires both teams and the referee. If either is missing it logs and returns before
		/// Engine is set, and then nothing later in the match works.
		/// </summary>
		public void Initialize(Field field, SoccerEngine engine)
		{			
			if (TeamOne == null || TeamTwo == null)
			{
				Debug.LogError("You need to spawn atleast two teams before calling StartGame()");
				return;
			}

			if (Referee == null)
			{
				Debug.LogError("Missing referee in Match, please assign one.");
				return;
			}
									
			this.Engine = engine;
            Database = Engine.Database;
			MatchPhase = MatchPhase.BeforeGame;
			Field = field;

            //Set up the match			
			Teams = new Team[2];
			// Teams[0] is filled before the tutorial check, so LoadTeamId below is applied to
			// TeamTwo before TeamTwo.Initialize runs.
			Teams[0] = TeamTwo;
			
			//Need to load the correct team... if its tutorial and tutorial step 1 is done (ie. they have a team now, we need to load that team since its already cached)
			var userManager = FindObjectOfType<UserManager>();

            // Only when a campaign is selected, the tutorial part-one flag is set and the campaign
            // names a team does TeamTwo load that cached team. A UserManager must exist in the
            // scene.
            if (Database.SelectedCampaign != null && userManager.GetFlagValue(UserFlag.TutorialP1Complete) && !string.IsNullOrEmpty(Database.SelectedCampaign.TeamId))
			{
                 Teams[0].LoadTeamId = Database.SelectedCampaign.TeamId;      
			}
			
			Teams[1] = TeamOne;
									
			//Figure out who's side who sets their target goal
			Teams[1].SetTargetGoal(Field.LeftGoal);
			Teams[0].SetTargetGoal(Field.RightGoal);
			
			// Scans Teams[0] (TeamTwo) first, so if both teams are human, TeamTwo becomes the
			// controlled team and kicks off.
			for (var i = 0; i < Teams.Length; i++)
			{
				if (!Teams[i].AI)
				{
					ControlledTeam = Teams[i];
					_startKickoffTeam = i;					
					break;
				}
			}
			
			// Still -2 means both teams are AI, so Teams[0] takes the opening kick-off.
			if (_startKickoffTeam == -2)  //-2 means that no file is support (yet) so he hasnt completed step one... cause the game was never setup
				_startKickoffTeam =  0;									
			
			IsFullAI = TeamOne.AI && TeamTwo.AI;
			TeamOne.Initialize(this, TeamSide.Away);
			TeamTwo.Initialize(this, TeamSide.Home);

			if (Database.SelectedCampaign != null && userManager.GetFlagValue(UserFlag.TutorialP1Complete))
			{
                // These are plain assignments: the campaign's values replace TeamTwo's base stats
                // rather than being added to them.
                TeamTwo.Data.BaseLevel = Database.SelectedCampaign.AddLevel;
                TeamTwo.Data.BaseShooting = Database.SelectedCampaign.AddShooting;
                TeamTwo.Data.BasePassing = Database.SelectedCampaign.AddPassing;
                TeamTwo.Data.BaseDefence = Database.SelectedCampaign.AddDefence;
                TeamTwo.Data.BaseMovement = Database.SelectedCampaign.AddMovement;
			}
						
			//Initialize match-related components
			Referee.Initialize();
			Referee.AI.SetMatch(this);
			// The human team, or Teams[0] when all are AI, kicks off first. GetActiveTeam depends
			// on this value during KickOffTime.
			KickoffTeam = Teams[_startKickoffTeam];
						
			Commentator = new Commentator(this);
			Commentator.Initialize();
			
			SoundFX = new SoundFXController(this);
  			SoundFX.Initialize();

			Crowd = new CrowdController(Engine);
			
			ParticleFX = new ParticleFXController(this);
			ParticleFX.Initialize();  		

			MatchResult = new GameStatsEntryCommand();
			MatchResult.PlayerOneStats = new SaveGameStats();
			MatchResult.PlayerTwoStats = new SaveGameStats();
			MatchResult.UserId = Database.User.UserId;
			// new Guid throws a FormatException if the campaign Id is not in a GUID format.
			if (Database.SelectedCampaign != null && !string.IsNullOrEmpty(Database.SelectedCampaign.Id))
				MatchResult.CampaignId = new Guid(Database.SelectedCampaign.Id);
			
			MatchResult.PlayerOneStats.Goals = new List<short>();
			MatchResult.PlayerTwoStats.Goals = new List<short>();
			
			MatchResult.PlayerOneStats.SpecialMovesUsed = new List<string>();
			MatchResult.PlayerOneStats.BoostersUsed = new List<string>();
			MatchResult.PlayerOneStats.SpecialShotsUsed = new List<string>();
			MatchResult.PlayerTwoStats.SpecialShotsUsed = new List<string>();

			// Called only after both teams and the referee are initialized.
			Engine.ForwardAllTeamsCreated();		
            BallLandingIndicator.Engine = Engine;
            _ball = FindObjectOfType<Ball>();
			
			GameTimeCountDown = Database.TotalGameTime;
			
			if (Database.SelectedCampaign != null && !string.IsNullOrEmpty(Database.SelectedCampaign.Id))
			{
				_objectives = new List<SubObjective>();
				CampaignProto campaignProto;
				// TryGetValue leaves campaignProto null when the user has no record for this
				// campaign; then every objective that resolves is instanced.
				Database.User.Campaigns.TryGetValue(Database.SelectedCampaign.Id, out campaignProto);
				
				// Guarantees a non-null list before the Contains check in the loop.
				if (campaignProto != null && campaignProto.SubObjectives == null)
					campaignProto.SubObjectives = new List<string>();
					
					
				var objectives = Database.SelectedCampaign.Objectives;
				for (var i = 0; i < objectives.Count; i++)
				{
					var objectiveEntry = objectives[i];
					var subObjective = Database.GetObjective(objectiveEntry.ObjectiveId);
					
					// An objective is skipped when the user's record already lists its id, or when
					// the database has no objective for it.
					bool createObjective = campaignProto == null || !campaignProto.SubObjectives.Contains(objectiveEntry.ObjectiveId);
					
					if (subObjective != null && createObjective)
					{
                        var newObj = (SubObjective)Instantiate(subObjective, Vector3.zero, Quaternion.identity);
                        newObj.transform.parent = transform;
                        _objectives.Add(newObj);
					}
				}
			}
			
			//Reset Team Overrides		
			for (var i = 0; i < Teams.Length; i++)
			{
				Team team = Teams[i];
				team.Data.BaseMovementPercent = 0f;
				team.Data.BaseDefencePercent = 0f;
				team.Data.BasePassingPercent = 0f;
				team.Data.BaseShootingPercent = 0f;
				
				team.Data.AttackOverride = 0f;
				team.Data.SaveOverride = 0f;
				team.Data.SpeedOverride = 0f;
				team.Data.PassChanceOverride = 0f;
			}

			if (ControlledTeam != null)
			{
				// Reads Units[0] without a check, so the controlled team needs at least one unit.
				// BoosterA goes to this first unit, and BoosterB goes to the second unit if one
				// exists.
				SoccerActor target = ControlledTeam.Units[0];

	            Consumable con = Database.BoosterA as Consumable;
				if (con != null)
				{
					if (!string.IsNullOrEmpty(con.AbilityId))
					{
						target.Engine.AbilityFactory.UseAbility(con.AbilityId, target, target, OnBoosterAdded);
					}
		
					// A booster is recorded and consumed through the ItemManager even when it has
					// no ability id.
					Engine.MatchController.Match.MatchResult.PlayerOneStats.BoostersUsed.Add(con.Id);
					_itemManager.ConsumeBooster(con.Id, true);
				}
				
				if (ControlledTeam.Units.Count > 1)
				{
					target = ControlledTeam.Units[1];
           			Consumable con2 = Database.BoosterB as Consumable;
					if (con2 != null)
					{
						if (!string.IsNullOrEmpty(con2.AbilityId))
						{
							target.Engine.AbilityFactory.UseAbility(con2.AbilityId, target, target, OnBoosterAdded);
						}
		
						Engine.MatchController.Match.MatchResult.PlayerOneStats.BoostersUsed.Add(con2.Id);
						_itemManager.ConsumeBooster(con2.Id, true);
					}
				}
			}
		}

		/// <summary>
		/// Callback passed to every UseAbility call for boosters; it does nothing.
		/// </summary>
		private void OnBoosterAdded(Ability obj)
		{
		}
		
		public void Update()
		{
			// Before the game only the first kick-off starts here (once initialised, while the status
			// has never changed); restarts start their own.
			if (MatchPhase == MatchPhase.BeforeGame && (_ball == null || _matchStatusChangeTime > 0))
				return;
			
			// Once a keeper is the pass target and the ball is on the ground, the target is
			// dropped.
			if (_ball.TargetPlayer != null && _ball.TargetPlayer.Data.UnitType == UnitType.Keeper && _ball.IsBallGrounded())
				_ball.TargetPlayer = null;
			
			// The first frame through only records the time, so the first step is not measured
			// from zero.
			if (_lastStepTime.Equals(0))
				_lastStepTime = Time.time;
			
			else if (MatchStatus == MatchStatus.Running)
			{
				// Example: last stamp 10.48 and now 10.50 give a step of 0.02, which is taken off
				// the countdown and added to the play-minute counter.
				var step = Time.time - _lastStepTime;
				GameTimeCountDown -= step;
				_totalTimePlayed += step;

				if(Mathf.Floor(_totalTimePlayed/ 60) >= 1)
				{
					_totalTimePlayed = 0;

					if(Database.User != null)
					{
						Database.User.TotalPlayTime++;
						Database.SaveUser(Database.PlayerId);
					}
				}
				
				// A loose ball counts as possession time for PlayerTwo. Idle team states add to
				// neither attack nor defence time.
				if (ControlledTeam != null)
				{
					if (_ball.GetPlayer() != null && _ball.GetPlayer().Team == ControlledTeam)
					{
						MatchResult.PlayerOneStats.BallOwnedTime += step;
					}
					else
					{
						MatchResult.PlayerTwoStats.BallOwnedTime += step;
					}
					
					if (ControlledTeam.CurrentState == TeamState.Defending)
					{
						MatchResult.PlayerOneStats.DefenceTime += step;
					}
					
					if (ControlledTeam.CurrentState == TeamState.Attacking)
					{
						MatchResult.PlayerOneStats.AttackTime += step;
					}
					
					Team opposingTeam = Engine.GetOpposingTeam(ControlledTeam);
					if (opposingTeam.CurrentState == TeamState.Defending)
					{
						MatchResult.PlayerTwoStats.DefenceTime += step;
					}
					
					if (opposingTeam.CurrentState == TeamState.Attacking)
					{
						MatchResult.PlayerTwoStats.AttackTime += step;
					}
				}
			}
			
			// Stamped every frame, including non-Running ones, so time spent in pauses, goals and
			// kick-offs never reaches the clock.
			_lastStepTime = Time.time;
			
            // The change time is 0 only before any SetMatchStatus call, so this starts the opening
            // kick-off once. Setting KickOffTime right away keeps it from repeating.
            if (_matchStatusChangeTime <= 0 && MatchStatus != MatchStatus.KickOffTime)
            {
                StartCoroutine(RunKickoffBehaviour());
                SetMatchStatus(MatchStatus.KickOffTime);
            }	
			else
			{
                if (Crowd != null)
                    Crowd.Update();

				if (MatchStatus == MatchStatus.Running)
				{
                    //Idle, no event for a while, generate idle comment, crowd comment
                    if (_nextIdleCommentTime > 0 && _nextIdleCommentTime < _lastStepTime)
                    {
                        //Crowd idle
                        if (Crowd != null)
                            Crowd.ReportEvent(CrowdController.CrowdMood.Boredom, 0, Score);
                    }
                    
                    // Fires once when the clock first reaches the database's NearingEndTime.
                    if (!_minute80EventFired && GameTimeCountDown <= Database.NearingEndTime)
                    {
                        if (Crowd != null)
                            Crowd.ReportEvent(CrowdController.CrowdMood.Minute80, 0, Score);
						
                        _minute80EventFired = true;
                    }
					
					
					if (!_flockRoutineStarted)
					{
		                _flockRoutineStarted = true;
		                StartCoroutine(RunFlockBehaviour());
					}
                				
					// The ball position is read before the goal handling so the scoring side can
					// be worked out from it.
					var ballPos = Engine.Ball.Pos();
                    
					// A ball in the goal counts only when it is not held in a keeper's hands.
					if (!Engine.Ball.IsInHands() && Engine.Ball.IsInGoal)
					{
                        // Switching to GoalEmotions first makes this block run once per goal.
                        // ShowGoal schedules HideGoal three seconds later, and HideGoal starts the
                        // kick-off after the goal.
                        SetMatchStatus(MatchStatus.GoalEmotions);
						ShowGoal();

						_flockRoutineStarted = false;
						Engine.Camera.Target = null;
						Engine.Ball.CanPickup = false;
                        FirstPassCompleted = false;
                        
                        //Let the ball settle on the field first
                        if (Engine.Ball.GetPlayer() != null)
                        {
                           	Engine.Ball.SetPlayer(null, false);	
                        } 

                        // Drops control, idles both teams, unlocks the keepers and stops
                        // non-special abilities right away. Special abilities are stopped half a
                        // second later by StopSpecialMoves.
                        for (var i = 0; i < Teams.Length; i++)
                        {
                            var team = Teams[i];
							team.SetControlledUnit(null, true);
                            team.CurrentState = TeamState.Idle;

                            if (team.GoalKeeper != null)
                            {
                                team.GoalKeeper.Animator.LockMovement = false;
                                team.GoalKeeper.Animator.Motor.LockRotation = false;
                                team.GoalKeeper.Animator.Animator.SetFloat("Sideways", 0);
                            }

							for (var j = 0; j < team.Units.Count; j++)
							{
								var actor = team.Units[j];
								Engine.AbilityFactory.StopActorNonSpecialAbilities(actor);
							}
                        }

						StartCoroutine(StopSpecialMoves(0.5f));

                        // Example: ball at x = -3 in the first half gives -3 × 1 < 0, so index 1
                        // (TeamOne) scores. After half time the same x gives 3, so index 0 scores.
                        _goalTeam  = ballPos.x * _sideChanged < 0 ? 1 : 0;
                        // The referee decides now whether the goal stands. The score is still
                        // raised below and undone on the next frame if the goal is disallowed.
                        _goalGiven = Referee.AI.Goal(_goalTeam);		

                      
						//Who gets the goal?
						var passOwner = Engine.Ball.GetLastPlayer();
						
						//Handle Goal Kick
						KickoffTeam = _goalTeam == 0 ? TeamOne : TeamTwo;	
						StartCoroutine(RunCelebrateBehaviour());
						StartCoroutine(RunUpsetBehaviour());
						
						var previousScore = new int[2];
						previousScore[0] = Score[0];
						previousScore[1] = Score[1];
                        
                        Engine.Ball.CanPickup = false;
						
						if (ControlledTeam != null && ControlledTeam.CurrentlyControlledUnit != null)
							ControlledTeam.CurrentlyControlledUnit.ControlState = UnitControlState.AIControl;

						// Always adds one here. The GoalEmotions branch removes it again when
						// _goalGiven is false.
						ChangeScore(_goalTeam, 1);

						if (_goalGiven)
						{
							if (Teams[_goalTeam] == ControlledTeam)
							{
								// Stores the elapsed seconds as a short. For example, a total of
								// 180 with 95.4 left records 84.
								MatchResult.PlayerOneStats.Goals.Add((short)(Database.TotalGameTime - GameTimeCountDown));
							}
							else
							{
								MatchResult.PlayerTwoStats.Goals.Add((short)(Database.TotalGameTime - GameTimeCountDown));
							}
						}

                        // The counts come from the recorded goal lists, which hold only given
                        // goals, not from Score.
                        if (ScoreAction != null)
                            ScoreAction(MatchResult.PlayerOneStats.Goals.Count,
                                MatchResult.PlayerTwoStats.Goals.Count);

						//Team assumes its the goal giving team in this scenario.		
						if (!Teams[_goalTeam].IsPlayerInTeam(Engine.Ball.GetLastPlayer()))
						{
						}
						else if (Mathf.Abs(Score[0] - Score[1]) > 2)
						{
						}												
						
                        Engine.Ball.SetPlayer(null, false);	
                        
						if (Crowd != null)
                            Crowd.ReportEvent(CrowdController.CrowdMood.Goal, 0, Score);
						
                        Engine.Ball.SetPlayer(null, false);	
						
						if (ControlledTeam != null && ControlledTeam.CurrentlyControlledUnit != null)
							ControlledTeam.CurrentlyControlledUnit.ReleasePlayerControl();
                    }  
				}
                else if (MatchStatus == MatchStatus.GoalEmotions)
                {                   
                    // Runs on the frame after a goal. Both outcomes disable the buttons, idle the
                    // teams, freeze all FSMs and move to KickOffGoal, which
                    // RunKickoffGoalBehaviour checks after its one-second wait.
                    Engine.ActionTwoMode = ActionButtonMode.Inactive;
                    Engine.ActionOneMode = ActionButtonMode.Inactive;
                    
                    for (var i = 0; i < Teams.Length; i++)
                    {
                        var team = Teams[i];
                        team.CurrentState = TeamState.Idle;
                    }

                    //Goal given
                    if (_goalGiven)
                    {
                        TogglePlayerFsm(false);
                        SetMatchStatus(MatchStatus.KickOffGoal);                       
                    }
                    else
                    {
                        //Undo Goal
                        ChangeScore(_goalTeam, -1);	

                        if (Crowd != null)
                            Crowd.ReportEvent(CrowdController.CrowdMood.GoalNotGiven, 0, Score);	
                        
                        TogglePlayerFsm(false);	
                        SetMatchStatus(MatchStatus.KickOffGoal);                   
                    }

                }
                else if (MatchStatus == MatchStatus.GoalKick && _matchStatusActionReady)
                {
                    SetMatchStatus(MatchStatus.Running);
                }
			}
		}


		public void FixedUpdate()
		{
            //A loose ball no one is meant for is chased, also by teams still Idle from a kick-off pass no one collected
            if ((TeamOne.CurrentState == TeamState.Attacking || MatchStatus == MatchStatus.Running) && Engine.Ball.GetPlayer() == null && Engine.Ball.TargetPlayer == null)
            {
                // During Running, every physics step with a loose ball that has no target puts the
                // team into Defending.
                TeamOne.CurrentState = TeamState.Defending;
            }
            
            if ((TeamTwo.CurrentState == TeamState.Attacking || MatchStatus == MatchStatus.Running) && Engine.Ball.GetPlayer() == null && Engine.Ball.TargetPlayer == null)
            {
                TeamTwo.CurrentState = TeamState.Defending;
            }
		}

		
		/// <summary>
		/// Re-targets only when the player changes. The indicator is parented to the player so it
		/// follows them; the local offset of 0.05 overrides the world position set just before it.
		/// Hiding detaches it before deactivating it.
		/// </summary>
		public void ToggleBestPassIndicator(bool show, SoccerActor player)
		{
			if (show)
			{
				if (player != null && player != PassTargetIndicator.Target)
				{
					PassTargetIndicator.gameObject.SetActive(true);
					PassTargetIndicator.SetTarget(player);				
					PassTargetIndicator.transform.parent = player.transform;
					
					PassTargetIndicator.transform.position = Vector3.zero;
					PassTargetIndicator.transform.localPosition = new Vector3(0f, 0.05f, 0f);
				}
			}
			else
			{
				PassTargetIndicator.transform.parent = null;
				PassTargetIndicator.gameObject.SetActive(false);
			}
		}
		
		
		/// <summary>
		/// Unlike the pass indicator, this re-targets on every show call, and hiding leaves it
		/// parented to the last player.
		/// </summary>
		public void TogglePowerIndicator(bool show, SoccerActor player)
		{
			if (show)
			{
				if (player != null)
				{
					PowerIndicator.gameObject.SetActive(true);
					PowerIndicator.SetTarget(player);				
					PowerIndicator.transform.parent = player.transform;
					
					PowerIndicator.transform.position = Vector3.zero;
					PowerIndicator.transform.localPosition = new Vector3(0f, 0.05f, 0f);
				}
			}
			else
			{
				PowerIndicator.gameObject.SetActive(false);
			}
		}

        public void ToggleThreatIndicator(bool show, SoccerActor player)
        {
            // Without DebugThreat, both show and hide requests are ignored.
            if (DebugThreat)
            {
                if (show)
                {
                    if (player != null)
                    {
                        ThreatIndicator.gameObject.SetActive(true);
                        ThreatIndicator.SetTarget(player);
                        ThreatIndicator.transform.parent = player.transform;

                        ThreatIndicator.transform.position = Vector3.zero;
                        ThreatIndicator.transform.localPosition = new Vector3(0f, 0.05f, 0f);
                    }
                }
                else
                {
                    ThreatIndicator.gameObject.SetActive(false);
                }
            }
        }
		
		/// <summary>
		/// Deactivating first lets a repeated show restart the indicator. It is placed at the
		/// ball's future pass position at a fixed height of 0.10, and the player must be non-null
		/// when showing.
		/// </summary>
		public void TogglePassLandIndicator(bool show, SoccerActor player, float time)
		{
			if (show)
			{	
				if (BallLandingIndicator.gameObject.activeSelf)
				{
					BallLandingIndicator.gameObject.SetActive(false);
				}	

				BallLandingIndicator.SetTarget(player);
				BallLandingIndicator.SetPosition(new Vector3(player.Ball.FuturePassPos.x, 0.10f, player.Ball.FuturePassPos.z));
				BallLandingIndicator.gameObject.SetActive(true);
				BallLandingIndicator.RemoveBallLandTimer(time);				
            }
			else
			{
				BallLandingIndicator.gameObject.SetActive(false);			
			}
		}
		
		/// <summary>
		/// Clears tackle immunity and sets the FSM on every outfield unit of both teams. When
		/// disabling, it also stops each unit and unlocks rotation and movement. Keeper calls sit
		/// inside the unit loops, so a team with no units leaves its keeper untouched.
		/// </summary>
		private void TogglePlayerFsm(bool toggle)
		{			
			for (var i = 0; i < TeamOne.Units.Count; i++)
			{
				var player = TeamOne.Units[i];
				
				if (player.TackleImmunity)
					player.TackleImmunity = false;
				
				player.FSMEnabled(toggle);
				
				if (TeamOne.GoalKeeper != null)
					TeamOne.GoalKeeper.FSMEnabled(toggle);
				
				if (toggle)
					continue;
				
				player.Stop();
				player.Animator.Motor.LockRotation = false;
				player.transform.GetComponent<MecanimAnimator>().LockMovement = false;
						
				if (TeamOne.GoalKeeper != null)
				{
					TeamOne.GoalKeeper.Stop();
					TeamOne.GoalKeeper.Data.SpeedOverride = false;
				}
			}
			
			
			for (var i = 0; i < TeamTwo.Units.Count; i++)
			{
				var player = TeamTwo.Units[i];
				
				if (player.TackleImmunity)
					player.TackleImmunity = false;
				
				player.FSMEnabled(toggle);
				
				if (TeamTwo.GoalKeeper != null)
					TeamTwo.GoalKeeper.FSMEnabled(toggle);
				
				if (toggle)
					continue;
				
				player.Stop();
				player.Animator.Motor.LockRotation = false;
				player.transform.GetComponent<MecanimAnimator>().LockMovement = false;
						
				if (TeamTwo.GoalKeeper != null)
				{
					TeamTwo.GoalKeeper.Stop();
					TeamTwo.GoalKeeper.Data.SpeedOverride = false;
				}
			}
		}


		/// <summary>
		/// Acts only while Running. A null owner with a pass in flight between teammates keeps the
		/// states as they are, and GetLastPlayer must be non-null in that case. Otherwise the
		/// owner's team attacks and the other defends, and both defend when the owner is null.
		/// </summary>
		public void BallOwnerChanged(BallGame.Engine.Behaviors.Actor owner)
		{
			//Match is running, and someone has ownership of the ball
			if (MatchStatus == MatchStatus.Running)
			{
				if (owner == null && Engine.Ball.TargetPlayer != null && Engine.Ball.GetLastPlayer().Team == Engine.Ball.TargetPlayer.Team)
				{
					//Nothing
				}
				else if (owner != null && owner.Team == TeamOne)
				{
					//Team one has the ball, and one of its players have it
					TeamOne.CurrentState = TeamState.Attacking;
					TeamTwo.CurrentState = TeamState.Defending;
				}
				else if (owner != null && owner.Team == TeamTwo)
				{
					TeamOne.CurrentState = TeamState.Defending;
					TeamTwo.CurrentState = TeamState.Attacking;	
				}					
				
				else if (MatchStatus == MatchStatus.GoalEmotions || MatchStatus == MatchStatus.KickOffGoal ||
					MatchStatus == MatchStatus.KickOffTime || MatchStatus == MatchStatus.HalfTime || MatchStatus == MatchStatus.FinalWhistle)
				{
					TeamOne.CurrentState = TeamState.Idle;
					TeamTwo.CurrentState = TeamState.Idle;
					
					if (ControlledTeam != null)
					{
						ControlledTeam.SetControlledUnit(null, false);
					}
				}
				else
				{
					TeamOne.CurrentState = TeamState.Defending;
					TeamTwo.CurrentState = TeamState.Defending;						
				}
			}
		}		


		
		
		/// <summary>
		/// No bounds check: the team index must be 0 or 1.
		/// </summary>
		private void ChangeScore(int team, int change)
		{
			Score[team] += change;
		}
		
		/// <summary>
		/// The delay is raised from 12 to 25, then 0 to 9 is added, giving 25 to 34 seconds. The
		/// idle timer moves even when the sound is null, and the method returns false when there is
		/// no commentator or no sound.
		/// </summary>
		public bool CommentatorEvent(SoundEntry sound)
		{
            float randomCommentDelay = 12f;

            if (randomCommentDelay < 25f)
                randomCommentDelay = 25f;
            
            randomCommentDelay += Random.Range(0, 10);
            
            _nextIdleCommentTime = Time.time + randomCommentDelay;

            if (Commentator != null && sound != null)
            {
                return Commentator.NewEvent(sound);
            }
			
			
			return false;
		}
		
		public void ActivePlayerChanged(SoccerActor actor)
		{
		}


		/// <summary>
		/// Example: TeamOne gives -1, and while Away it flips to 1, so the result is 1. TeamTwo
		/// while Away gives -1, so the result is 2. A team that is neither gives 0 and therefore 2.
		/// </summary>
		public int GetTeamside1Or2(Team team)
		{
			int side = 0;
			
			if (team == TeamOne)
			{
				side = -1;
			}
			else if (team == TeamTwo)
			{
				side = 1;
			}
			
			if (team.CurrentSide == TeamSide.Away)
				side = -side;
			
			return side == 1 ? 1 : 2;
		}
		
		
		/// <summary>
		/// A team is active only during the two kick-off statuses; in every other status this
		/// returns null.
		/// </summary>
		private Team GetActiveTeam()
		{
			if (MatchStatus == MatchStatus.KickOffTime || MatchStatus == MatchStatus.KickOffGoal)
			{
				return KickoffTeam;
			}

			return null;
		}
		
		/// <summary>
		/// Latches once per status. Only the active team can set it, and the next SetMatchStatus
		/// call clears it.
		/// </summary>
		public void SetMatchreadyActionReady(Team team)
		{
			if (!_matchStatusActionReady)
			{
				if (IsMatchStatusActiveTeam(team))
				{
					_matchStatusActionReady = true;
				}
			}
		}
		
		public bool IsMatchReadyActionReady()
		{
			return _matchStatusActionReady;
		}
		
		
		internal bool IsGoalTeam(Team team)
		{
			if (team == Teams[_goalTeam])
			{ 	
   				return true;
			}			
			
			return false;
		}
		
		/// <summary>
		/// Any team other than Teams[0] is treated as Teams[1]. With Score {2, 1}, Teams[0] gets 1
		/// and the other team gets -1.
		/// </summary>
		public int GetGoalDifference(Team team)
		{
			if(team == Teams[0])
			{
				return Score[0] - Score[1];
			}
			else
			{
				return Score[1] - Score[0];
			}
		}
		
		public Vector3 GetMatchStatusBallPosition()
		{
			// Always returns the world origin.
			return Vector3.zero;
		}
		
		public void KickOff()
		{
			SetMatchStatus(MatchStatus.Running);
		}
		
		public bool IsGameOn()
		{
			return MatchStatus == MatchStatus.Running;
		}
		
		public Team GetGoalTeam()
		{
			return Teams[_goalTeam];
		}
		
		public bool IsMatchStatusActiveTeam(Team team)
		{
			return GetActiveTeam() == team;
		}
		
		//Match sequences
		
		public void SetMatchPhase(MatchPhase phase)
		{
			// Any phase change also resets the idle-comment timer, which stops crowd boredom
			// reports until the next commentator event.
			MatchPhase = phase;
			_nextIdleCommentTime = 0; //reset idle comment result for crowd controller
			
			if (phase == MatchPhase.FirstHalf)
			{
				SetMatchStatus(MatchStatus.Running);
			}
			else if (phase == MatchPhase.HalfTime)
			{
				// Flips the side multiplier and the sides, and exchanges the two target goals. It
				// then freezes the FSMs, refreshes every unit's state and gives the kick-off to
				// the team that did not start. HandleHalfTimeSwitch finishes by setting the
				// HalfTime status.
				_sideChanged = -_sideChanged; //swap sides!
                Teams[0].SetCurrentSide(TeamSide.Away);
				Teams[1].SetCurrentSide(TeamSide.Home);

				var hGoal = Teams[0].TargetGoalTransform;
				var aGoal = Teams[1].TargetGoalTransform;
				
				Teams[0].SetTargetGoal(aGoal.gameObject);
				Teams[1].SetTargetGoal(hGoal.gameObject);
				
				TogglePlayerFsm(false);

				foreach (var u in Teams[0].Units)
				{
					u.UpdateState();
				}
				
				foreach (var u in Teams[1].Units)
				{
					u.UpdateState();
				}

				if (TeamOne.GoalKeeper != null)
				{
					TeamOne.GoalKeeper.UpdateState();
				}
				
				if (TeamTwo.GoalKeeper != null)
				{
					TeamTwo.GoalKeeper.UpdateState();
				}
				
				// Example: if Teams[0] kicked off the match, Teams[1] kicks off the second half.
				KickoffTeam = Teams[1-_startKickoffTeam];
                HandleHalfTimeSwitch();
			}
			else if (phase == MatchPhase.SecondHalf)
			{			
				// The clock is set to exactly half the total, for example 90 of 180, whatever was
				// left over.
				GameTimeCountDown = Database.TotalGameTime / 2f;
				SetMatchStatus(MatchStatus.Running);
			}
			else if (phase == MatchPhase.TimeUpRegularTime)
			{			
				// Freezes the players and releases control before the result is saved and the end
				// screen is scheduled.
				SetMatchStatus(MatchStatus.FinalWhistle);
				TogglePlayerFsm(false);
				ReleaseControlledPlayer();
                HandleEndMatch();
            }
        }	
		
		/// <summary>
		/// Reports each objective whose DidComplete returns true to the RewardsManager, if one
		/// exists. Calls with no objectives do nothing.
		/// </summary>
		public void UpdateObjectives()
		{
			if (_objectives != null)
			{
                var rewards = FindObjectOfType<RewardsManager>();
				
				foreach (var obj in _objectives)
				{
                    if (obj.Objective.DidComplete())
                    {
                        if (rewards != null)
				    	    rewards.CompleteSub(obj.Id);
                    }
				}
			}
		}
		
		/// <summary>
		/// Waits a frame, settles the objectives, then waits 1.5 seconds before asking the
		/// GameGUIManager (which must exist) to end the game.
		/// </summary>
		IEnumerator ShowEndOfGameGUI()
		{
			yield return _waitForEndOfFrame;
			UpdateObjectives();
			yield return new WaitForSeconds(1.5f);
			FindObjectOfType<GameGUIManager>().EndGame();
		}		
		
        private void HandleEndMatch()
        {
	        // The result is stored before the ability wait and the end screen start, and those two
	        // run side by side.
	        Database.SetNewMatchResult(MatchResult);

            ReleaseControlledPlayer();       
                                               
            StartCoroutine(WaitForAbilities());
			StartCoroutine(ShowEndOfGameGUI());
        }

        /// <summary>
        /// SetMatchPhase(HalfTime) flips the multiplier, and the next line then forces it to -1.
        /// The clock becomes half the total. A GameGUIManager and an InGameManager must exist.
        /// </summary>
        public void RestartExtraHalf()
        {
            FirstPassCompleted = false;
            
            SetMatchStatus(MatchStatus.HalfTime);
            SetMatchPhase(MatchPhase.HalfTime);            
            
            _sideChanged = -1;
            GameTimeCountDown = Database.TotalGameTime / 2;
            
            ReleaseControlledPlayer();
           

            FindObjectOfType<GameGUIManager>().StartGame();
            FindObjectOfType<InGameManager>().ExtraHalfReset();
        }
        
        /// <summary>
        /// Because the status becomes HalfTime here, WaitForAbilities ends by starting the
        /// half-time behaviour.
        /// </summary>
        private void HandleHalfTimeSwitch()
        {
            FirstPassCompleted = false;
            SetMatchStatus(MatchStatus.HalfTime);
            ReleaseControlledPlayer();
            
            StartCoroutine(WaitForAbilities());
        }

		/// <summary>
		/// Builds a fresh stats record like Initialize, then resets positions, clock and score
		/// through RestartTeams.
		/// </summary>
		public void RestartMatch()
		{
			MatchResult = new GameStatsEntryCommand();
			MatchResult.PlayerOneStats = new SaveGameStats();
			MatchResult.PlayerTwoStats = new SaveGameStats();
			MatchResult.UserId = Database.User.UserId;
			if (Database.SelectedCampaign != null && !string.IsNullOrEmpty(Database.SelectedCampaign.Id))
				MatchResult.CampaignId = new Guid(Database.SelectedCampaign.Id);
			
			MatchResult.PlayerOneStats.Goals = new List<short>();
			MatchResult.PlayerTwoStats.Goals = new List<short>();
			
			MatchResult.PlayerOneStats.SpecialMovesUsed = new List<string>();
			MatchResult.PlayerOneStats.BoostersUsed = new List<string>();
			MatchResult.PlayerOneStats.SpecialShotsUsed = new List<string>();
			
			StartCoroutine(RestartTeams());
		}

        /// <summary>
        /// Clears the ball owner and every unit's abilities and locks. If the clock shows the
        /// second half, it returns the sides and goals to the first-half layout. It then resets
        /// ball, camera and keepers, and finally starts a fresh kick-off with a full clock and a
        /// 0:0 score.
        /// </summary>
        public IEnumerator RestartTeams()
        {
            //First we need to stop everything
            if (Engine.Ball.GetPlayer() != null)
            {				
				Engine.Ball.SetPlayer(null, false);
				Engine.Ball.CanPickup = false;	
            }  
            
            for (var i = 0; i < Teams.Length; i++)
            {
                var team = Teams[i];
				
				for (var j = 0; j < team.Units.Count; j++)
				{
					var player = team.Units[j];
					
					//Immediately stop any actor abilities
					player.Engine.AbilityFactory.StopActorAbilities(player);
					
					player.Animator.LockMovement = false;
					player.Animator.Motor.LockRotation = false;
				}
			}


			// Example: a total of 180 with 60 left gives 60 ≤ 90, so the sides are swapped back.
			if (GameTimeCountDown <= Database.TotalGameTime / 2f)
			{
			    //Swap Sides
                _sideChanged = 1;

                Teams[0].SetCurrentSide(TeamSide.Home);
                Teams[1].SetCurrentSide(TeamSide.Away);

                var hGoal = Teams[1].TargetGoalTransform;
                var aGoal = Teams[0].TargetGoalTransform;

                Teams[1].SetTargetGoal(aGoal.gameObject);
                Teams[0].SetTargetGoal(hGoal.gameObject);

                foreach (var actor in Teams[0].Units)
                {
                    actor.UpdateState();
                }

                foreach (var actor in Teams[1].Units)
                {
                    actor.UpdateState();
                }

                if (TeamOne.GoalKeeper != null)
                {
                    TeamOne.GoalKeeper.UpdateState();
                    TeamOne.GoalKeeper.Data.SpeedOverride = false;
                }

                if (TeamTwo.GoalKeeper != null)
                {
                    TeamTwo.GoalKeeper.UpdateState();
                    TeamTwo.GoalKeeper.Data.SpeedOverride = false;
                }
            }

            // The last non-AI team in Teams order gets the kick-off. With two AI teams the
            // previous KickoffTeam stays.
            for (var i = 0; i < Teams.Length; i++)
            {
                if (!Teams[i].AI)
                {
                    KickoffTeam = Teams[i];
                }
            }

            if (ControlledTeam != null)
            {
                //Release human player control
                while (ControlledTeam.CurrentlyControlledUnit != null)
                {
                    ReleaseControlledPlayer();
                    Engine.Ball.SetPlayer(null, false);
                    yield return _waitForEndOfFrame;
                }
            }

            Engine.Ball.transform.parent = null;
            Engine.Ball.rigidbody.velocity = Vector3.zero;
            // The ball is placed at the center spot and made kinematic so it stays there.
            Engine.Ball.transform.position = new Vector3(0, 0.1536942f, 0);

            if (!Engine.Ball.rigidbody.isKinematic)
                Engine.Ball.rigidbody.isKinematic = true;

            Engine.Camera.ResetCamera();
            // After this, Update skips BeforeGame frames because the change time is already set,
            // so this routine starts the kick-off itself.
            SetMatchPhase(MatchPhase.BeforeGame);

            //Reset goalies
            if (TeamOne.GoalKeeper != null)
            {
                TeamOne.GoalKeeper.Engine.AbilityFactory.StopActorAbilities(TeamOne.GoalKeeper);
                TeamOne.GoalKeeper.Animator.Motor.LockRotation = false;
                TeamOne.GoalKeeper.Animator.LockMovement = false;

                if (TeamOne.GoalKeeper.Animator.Animator.GetBool("Ball In Hands"))
                    TeamOne.GoalKeeper.Animator.Animator.SetBool("Ball In Hands", false);

                TeamOne.GoalKeeper.Animator.Animator.SetFloat("Sideways", 0);
                TeamOne.GoalKeeper.Animator.Animator.Play(Animator.StringToHash("Actions.Nothing"));
                TeamOne.GoalKeeper.LookAtTarget(Vector3.zero);
            }

            if (TeamTwo.GoalKeeper != null)
            {
                TeamTwo.GoalKeeper.Engine.AbilityFactory.StopActorAbilities(TeamTwo.GoalKeeper);
                TeamTwo.GoalKeeper.Animator.Motor.LockRotation = false;
                TeamTwo.GoalKeeper.Animator.LockMovement = false;

                if (TeamTwo.GoalKeeper.Animator.Animator.GetBool("Ball In Hands"))
                    TeamTwo.GoalKeeper.Animator.Animator.SetBool("Ball In Hands", false);

                TeamTwo.GoalKeeper.Animator.Animator.SetFloat("Sideways", 0);
                TeamTwo.GoalKeeper.Animator.Animator.Play(Animator.StringToHash("Actions.Nothing"));
                TeamTwo.GoalKeeper.LookAtTarget(Vector3.zero);
            }

			SetMatchStatus(MatchStatus.KickOffTime);
			StartCoroutine(RunKickoffBehaviour());
            GameTimeCountDown = Database.TotalGameTime;            
            Score[0] = 0;
            Score[1] = 0;

            if (ScoreAction != null)
                ScoreAction(0, 0);
        }
		
		
		public void ForceEndMatch()
		{
			// Time scale and audio pause are global in Unity and outlast a scene load, so they are
			// restored before the UI scene loads.
			Time.timeScale = 1;
			AudioListener.pause = false;
			UnityEngine.Application.LoadLevel("UI_Scene");
		}
        
        /// <summary>
        /// Waits for the keepers and then each outfield unit to finish their abilities, forcing a
        /// stop every frame once 2 seconds have passed. It then resets animations and facing, waits
        /// 2 more seconds, and starts half time if the status is still HalfTime.
        /// </summary>
        public IEnumerator WaitForAbilities()
        {
			var time = Time.time;
			while (TeamOne.GoalKeeper != null && TeamOne.GoalKeeper.ActiveAbilities.Count > 0)
			{
				if (Time.time > time + 2f)
				{
					TeamOne.GoalKeeper.Engine.AbilityFactory.StopActorAbilities(TeamOne.GoalKeeper);
				}
				yield return _waitForEndOfFrame;
			}
			
			time = Time.time;
			while (TeamTwo.GoalKeeper != null && TeamTwo.GoalKeeper.ActiveAbilities.Count > 0)
			{
				if (Time.time > time + 2f)
				{
					TeamTwo.GoalKeeper.Engine.AbilityFactory.StopActorAbilities(TeamTwo.GoalKeeper);
				}
				
				yield return _waitForEndOfFrame;
			}
			
			//goalies back to norm
			if (TeamOne.GoalKeeper != null)
			{
				TeamOne.GoalKeeper.Data.SpeedOverride = false;
				TeamOne.GoalKeeper.Animator.Motor.LockRotation = false;
				TeamOne.GoalKeeper.Animator.LockMovement = false;
				if (TeamOne.GoalKeeper.Animator.Animator.GetBool("Ball In Hands"))
					TeamOne.GoalKeeper.Animator.Animator.SetBool("Ball In Hands", false);
				TeamOne.GoalKeeper.Animator.Animator.SetFloat("Sideways", 0);
				TeamOne.GoalKeeper.Animator.Animator.Play(Animator.StringToHash("Actions.Nothing"));
				TeamOne.GoalKeeper.LookAtTarget(Vector3.zero);
			}

			if (TeamTwo.GoalKeeper != null)
			{
				TeamTwo.GoalKeeper.Data.SpeedOverride = false;
				TeamTwo.GoalKeeper.Animator.Motor.LockRotation = false;
				TeamTwo.GoalKeeper.Animator.LockMovement = false;
				if (TeamTwo.GoalKeeper.Animator.Animator.GetBool("Ball In Hands"))
					TeamTwo.GoalKeeper.Animator.Animator.SetBool("Ball In Hands", false);
			
				TeamTwo.GoalKeeper.Animator.Animator.SetFloat("Sideways", 0);
				TeamTwo.GoalKeeper.Animator.Animator.Play(Animator.StringToHash("Actions.Nothing"));
				TeamTwo.GoalKeeper.LookAtTarget(Vector3.zero);
			}
			
			// One timestamp covers a whole team. If an earlier unit has already used up the 2
			// seconds, every later unit still busy is stopped on its first frame.
			time = Time.time;
			for (var i = 0; i < TeamOne.Units.Count; i++)
			{
				var actor = TeamOne.Units[i];
				while (actor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
				{
					if (Time.time > time + 2f)
					{
						actor.Engine.AbilityFactory.StopActorAbilities(actor);
					}
					
					yield return _waitForEndOfFrame;
				}
				actor.Stop();
				actor.Animator.Motor.LockRotation = false;
				actor.Animator.LockMovement = false;
				actor.LookAtTarget(Engine.Ball.Pos());
			}
			
			time = Time.time;
			for (var i = 0; i < TeamTwo.Units.Count; i++)
			{
				var actor = TeamTwo.Units[i];
				while (actor.Engine.AbilityFactory.IsActorUsingAbility(actor.Id))
				{
					if (Time.time > time + 2f)
					{
						actor.Engine.AbilityFactory.StopActorAbilities(actor);
					}
					
					yield return _waitForEndOfFrame;
				}
				actor.Stop();
				actor.Animator.Motor.LockRotation = false;
				actor.Animator.LockMovement = false;
				actor.LookAtTarget(Engine.Ball.Pos());
			}
			
			yield return new WaitForSeconds(2f);
			
			if (MatchStatus == MatchStatus.HalfTime)
			{  
                // If the ball is still in the air, WaitForGroundedBall delays the half-time
                // behaviour until it lands.
                if (Engine.Ball.IsBallGrounded())
                {
                    StartCoroutine(RunHalfTimeBehaviour());    
                }
                else
                {
                    StartCoroutine(WaitForGroundedBall());            
                }
            }
        }
		
		/// <summary>
		/// Releases the globally controlled player, only if its the main player
		/// </summary>
		private void ReleaseControlledPlayer()
		{
			// Does nothing when there is no controlled team or no unit under control.
			if (ControlledTeam != null && ControlledTeam.CurrentlyControlledUnit != null)
			{
				ControlledTeam.CurrentlyControlledUnit.ReleasePlayerControl();	
                ControlledTeam.SetControlledUnit(null, false);			
			}
		}
		
		private void SetMatchStatus(MatchStatus status)
		{
			// The change time is what Update checks both to gate the opening kick-off and to allow
			// BeforeGame frames through.
			_matchStatusChangeTime = Time.time;
			MatchStatus = status;
			_matchStatusActionReady = false;
		}

        /// <summary>
        /// The banner is found once and cached. HideGoal is invoked by name after 3 seconds even
        /// when no banner exists, so the kick-off after the goal always starts.
        /// </summary>
        private void ShowGoal()
        {
            if (_banner == null)
                _banner = FindObjectOfType<Banner>();

            if (_banner != null)
                _banner.Show();

            Invoke("HideGoal", 3.0f);
        }

        private void HideGoal()
        {
            if (_banner != null)
                _banner.Hide();
            StartCoroutine(RunKickoffGoalBehaviour());
        }
		
		//Behaviour co-routines	
		IEnumerator RunFlockBehaviour()
		{
			// Steps both teams' flock behaviours once per physics step for as long as the flag is
			// set and the status is Running.
			while (_flockRoutineStarted && MatchStatus == MatchStatus.Running)
			{
                TeamOne.FlockBehaviour.Execute(TeamOne);
                TeamTwo.FlockBehaviour.Execute(TeamTwo);
				
				yield return new WaitForFixedUpdate();
			}
		}

		IEnumerator RunKickoffBehaviour()
		{
            // Allows pickups and clears the flock flag. When the behaviour exits, the status
            // becomes Running and the FSMs come back on, and Update then restarts flocking.
            Engine.Ball.CanPickup = true;
			KickoffBehaviour.Reset();
			_flockRoutineStarted = false;			
            
			while (!KickoffBehaviour.HasExited)
			{
				KickoffBehaviour.Execute(this);
				yield return _waitForEndOfFrame;
			}
			
			if (KickoffBehaviour.HasExited)
			{
				SetMatchStatus(MatchStatus.Running);
				TogglePlayerFsm(true);
			}
		}	
		
        public IEnumerator WaitForGroundedBall()
        {
            // When a keeper holds the ball, there is no wait for a grounded ball, just the
            // one-second pause. After that, any holder is stripped before half time runs.
            bool keeperHasBall = Engine.Ball.GetPlayer() != null && Engine.Ball.GetPlayer().Data.UnitType == UnitType.Keeper;

            if (!keeperHasBall)
            {
                while (!Engine.Ball.BallGrounded)
                {
                    yield return _waitForEndOfFrame;
                }
            }
            yield return new WaitForSeconds(1f);

            if (Engine.Ball.GetPlayer() != null)
                Engine.Ball.SetPlayer(null, false);

            StartCoroutine(RunHalfTimeBehaviour());
        }
        
		public IEnumerator RunHalfTimeBehaviour()
		{
			Engine.Camera.ResetCamera();		
            // A non-kinematic ball is stopped, centered and made kinematic. A kinematic ball is
            // left where it is.
            if (!Engine.Ball.rigidbody.isKinematic)
            {
                Engine.Ball.rigidbody.velocity = Vector3.zero;
                Engine.Ball.transform.position = new Vector3(0, 0.1536942f, 0);

                Engine.Ball.rigidbody.isKinematic = true;
            }
			
			_flockRoutineStarted = false;			
			HalfTimeBehaviour.Reset();
            
			while (!HalfTimeBehaviour.HasExited)
			{
				HalfTimeBehaviour.Execute(this);
				yield return _waitForEndOfFrame;
			}
			
			if (HalfTimeBehaviour.HasExited)
			{
				SetMatchStatus(MatchStatus.KickOffTime);
				StartCoroutine(RunKickoffBehaviour());
			}
		}	
		
		IEnumerator RunKickoffGoalBehaviour()
		{
             // After the one-second wait, the behaviour runs only if the status is still
             // KickOffGoal. The FSMs are re-enabled in either case.
             Engine.Ball.CanPickup = true;			
            yield return new WaitForSeconds(1f);
            
			if (MatchStatus == MatchStatus.KickOffGoal)
			{
				KickoffGoalBehaviour.Reset();
				Engine.Camera.ResetCamera();
				while (!KickoffGoalBehaviour.HasExited)
				{
					KickoffGoalBehaviour.Execute(this);
					
					yield return _waitForEndOfFrame;
				}
			}
			
			TogglePlayerFsm(true);
		}
		
		IEnumerator RunUpsetBehaviour()
		{
			// Runs side by side with RunCelebrateBehaviour, both started by the same goal.
			_upsetComplete = false;
			if (DepressedBehaviour != null)
			{
				DepressedBehaviour.Reset();
				
				while (!DepressedBehaviour.HasExited)
				{
					DepressedBehaviour.Execute(this);
					yield return _waitForEndOfFrame;
				}
				
				_upsetComplete = true;
			}
			else
			{
				_upsetComplete = true;
			}
		}
		
		IEnumerator StopSpecialMoves(float delay)
		{
			// Delayed so that special moves end half a second after the goal, while non-special
			// abilities are stopped right away.
			yield return new WaitForSeconds(delay);
			
			for (int i = 0; i < Teams.Length; i++)
			{
				Team team = Teams[i];
				for (int j = 0; j < team.Units.Count; j++)
				{
					SoccerActor u = team.Units[j];
					Engine.AbilityFactory.StopActorSpecialAbilities(u);
				}
			}
		}
					
		IEnumerator RunCelebrateBehaviour()
		{
			_celebrateComplete = false;
			
			if (CelebrateBehaviour != null)
			{
				CelebrateBehaviour.Reset();
				
				while (!CelebrateBehaviour.HasExited)
				{
					CelebrateBehaviour.Execute(this);
					yield return _waitForEndOfFrame;
				}
				
				_celebrateComplete = true;
			}
			else
			{
				_celebrateComplete = true;
			}
		}		
	}
}
