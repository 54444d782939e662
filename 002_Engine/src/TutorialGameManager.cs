/*
 * Drives an onboarding tutorial as a phase state machine on top of GameManager. DoUpdate waits for
 * the engine to start and the match to run, then launches TutorialSequence once. That coroutine
 * calls one handler per frame for CurrentPhase until the phase reaches Exit. Dialog handlers hide
 * the controls and advance once _clicked is true, while routine handlers poll who holds the ball
 * and show or hide the joystick, buttons and ground indicator to match. PlayerTackledByKeeper
 * interrupts the current phase; the keeper-tackle phases then return the ball and resume the saved
 * phase.
 */
using BallGame.Engine.Behaviors;
using BallGame.Engine.Game.Enum;
using BallGame.Engine.Locomotion;
using Engine.Game.Soccer.Actors;
using System.Collections;
using UnityEngine;
using Engine.Game;

public class TutorialGameManager : GameManager
{
	/// <summary>
	/// Each value except Exit maps to one handler in TutorialSequence. Exit has no handler and ends
	/// the loop.
	/// </summary>
	public enum TutorialPhase
	{
		Welcome = 0,
		TackledByKeeper,
		TackledByKeeperComplete,
		BasicControlsDialog,
		BasicControls,
		ShootingDialog,
		Shooting,
		ShootingChargeDialog,
		ShootingCharge,
		ShootingChargeTryAgain,
		PassingDialog,
		Passing,
		TacklingDialog,
		Tackling,
		Complete,
		Exit
	}

	public Transform[] Waypoints;
	public GameObject Header;
	public GameObject Buttons;
	public GameObject Indicator;
	public GameObject OnBoardingPopUp;

	public TutorialPhase CurrentPhase = TutorialPhase.Welcome;

	/// <summary>
	/// Set by PlayerTackledByKeeper. The shooting routines skip their frame while it is set.
	/// </summary>
	public bool WasTackledByKeeper = false;
	public SoccerActor WasTackledByKeeperActor;

	private bool _tutorialStarted = false;
	/// <summary>
	/// Gate for the dialog phases: each dialog handler advances only once this is true, and most
	/// clear it as they do.
	/// </summary>
	private bool _clicked;
	/// <summary>
	/// True after the shot has reached the keeper. The shooting routines then wait for a striker to
	/// hold the ball again.
	/// </summary>
	private bool _waitingForBall;
	/// <summary>
	/// The striker that last held the ball in a shooting phase. It is paused while the keeper has
	/// the ball, and its charge power is read afterwards.
	/// </summary>
	private SoccerActor _lastOwner;
	/// <summary>
	/// True while the ball holder is patrolling Waypoints in the tackling phase.
	/// </summary>
	private bool _isNavigating;
	private int _waypointIndex;
	private OnBoardingManager _onBoardingManager;
	/// <summary>
	/// Phase to resume once a keeper tackle has been dealt with.
	/// </summary>
	private TutorialPhase _previousPhase;

	/// <summary>
	/// Hides every control on enable. Controls reappear only when a phase handler turns them on.
	/// </summary>
	protected void OnEnable()
	{
		JoyStick.gameObject.SetActive(false);
		Buttons.SetActive(false);
		Header.SetActive(false);
		SpecialMovesHolder.SetActive(false);
	}

	protected override void DoUpdate()
	{
		if(!Engine.IsStarted)
		{
			return;
		}

		// Switching is forced off every frame once a unit is controlled, so the player stays on
		// the unit the tutorial picks.
		if (Engine.MatchSystem.ControlledTeam != null && Engine.MatchSystem.ControlledTeam.CurrentlyControlledUnit != null && Engine.MatchSystem.ControlledTeam.CanSwitchPlayer)
		{
			Engine.MatchSystem.ControlledTeam.CanSwitchPlayer = false;
		}

		if (_onBoardingManager == null)
		{
			_onBoardingManager = FindObjectOfType<OnBoardingManager>();
		}

		Engine.MatchController.Match.TutorialMode = true;

		// _tutorialStarted makes this block run once, on the first frame the match is running.
		if(Engine.MatchSystem.MatchStatus == BallGame.Engine.Game.Enum.MatchStatus.Running && !_tutorialStarted)
		{
			_tutorialStarted = true;
			JoyStick.Disable();
			JoyStick.gameObject.SetActive(false);
			Buttons.SetActive(false);
			Header.SetActive(false);
			OnBoardingPopUp.SetActive(true);
			StartCoroutine(TutorialSequence());
		}
	}

	public void ChangeOnBoardingPhase(TutorialPhase phase)
	{
		// Stopping first keeps a single sequence loop alive. Two loops would each run a handler
		// every frame.
		StopAllCoroutines();
		CurrentPhase = phase;
		StartCoroutine(TutorialSequence());
	}

	private IEnumerator TutorialSequence()
	{
		Engine.MatchController.Match.TutorialMode = true;

		// Handlers only change CurrentPhase. The handler for the new phase runs on the next pass,
		// after WaitForEndOfFrame.
		while(CurrentPhase != TutorialPhase.Exit)
		{
			switch (CurrentPhase)
			{
				case TutorialPhase.Welcome:
					ShowWelcomeDialog();
					break;
				case TutorialPhase.TackledByKeeper:
					ShowTackledByKeeper();
					break;
				case TutorialPhase.TackledByKeeperComplete:
					ShowTackledByKeeperComplete();
					break;
				case TutorialPhase.BasicControlsDialog:
					ShowBasicControlsDialog();
					break;
				case TutorialPhase.BasicControls:
					RunBasicControlsRoutine();
					break;
				case TutorialPhase.ShootingDialog:
					ShowShootingDialog();
					break;
				case TutorialPhase.Shooting:
					RunShootingRoutine();
					break;
				case TutorialPhase.ShootingChargeDialog:
					ShowShootingChargeDialog();
					break;
				case TutorialPhase.ShootingCharge:
					RunShootingChargeRoutine();
					break;
				case TutorialPhase.ShootingChargeTryAgain:
					ShowShootingChargeTryAgainDialog();
					break;
				case TutorialPhase.PassingDialog:
					ShowPassingDialog();
					break;
				case TutorialPhase.Passing:
					RunPassingRoutine();
					break;
				case TutorialPhase.TacklingDialog:
					ShowTacklingDialog();
					break;
				case TutorialPhase.Tackling:
					RunTacklingRoutine();
					break;
				case TutorialPhase.Complete:
					ShowCompleteDialog();
					break;
			}

			yield return new WaitForEndOfFrame();
		}

		yield return null;
	}

	private void ShowTackledByKeeper()
	{
		Ball ball = Engine.Ball;

		// While nobody or a keeper holds the ball, control and the ball target go back to the
		// tackled actor. Once any other player holds it, the interruption ends.
		if(ball.GetPlayer() == null || (ball.GetPlayer() != null && ball.GetPlayer().Data.UnitType == UnitType.Keeper))
		{
			ball.TargetPlayer = WasTackledByKeeperActor;
			JoyStick.Renable();
			JoyStick.gameObject.SetActive(true);
			Engine.GetPlayerControlledTeam().SetControlledUnit(WasTackledByKeeperActor, false);
			
			WasTackledByKeeperActor.GetComponent<MecanimAnimator>().Pause = false;

			Buttons.SetActive(false);
			Button1Label.transform.parent.gameObject.SetActive(false);
			Button2Label.transform.parent.gameObject.SetActive(false);
		}
		else if(ball.GetPlayer() != null)
		{
			CurrentPhase = TutorialPhase.TackledByKeeperComplete;
		}
	}

	private void ShowTackledByKeeperComplete()
	{
		// The saved phase is restored before Reset, so Reset also clears WasTackledByKeeper.
		CurrentPhase = _previousPhase;
		Reset();
	}

	public void Reset()
	{
		_clicked = false;
		_lastOwner = null;
		_waitingForBall = false;

		// The flag survives resets made during the keeper-tackle phases and is cleared by a reset
		// in any other phase.
		if(CurrentPhase != TutorialPhase.TackledByKeeper && CurrentPhase != TutorialPhase.TackledByKeeperComplete)
		{
			WasTackledByKeeper = false;
		}
	}

	public void PlayerTackledByKeeper(SoccerActor actor)
	{
		Ball ball = Engine.Ball;
		ball.TargetPlayer = actor;
		ball.SetNextPickupTime(1f);
		// Saved for ShowTackledByKeeperComplete to restore.
		_previousPhase = CurrentPhase;
		CurrentPhase = TutorialPhase.TackledByKeeper;
		WasTackledByKeeperActor = actor;
		WasTackledByKeeper = true;
		Reset();
	}

	private void ShowCompleteDialog()
	{
		SoccerActor player = Engine.Ball.GetPlayer();
		if (player != null)
			player.GetComponent<MecanimAnimator>().Pause = true;
		Indicator.SetActive(false);
		JoyStick.Disable();
		JoyStick.gameObject.SetActive(false);
		Buttons.SetActive(false);
		Button1Label.transform.parent.gameObject.SetActive(false);
		Button2Label.transform.parent.gameObject.SetActive(false);
		// Exit ends the TutorialSequence loop at its next check.
		CurrentPhase = TutorialPhase.Exit;
	}

	private void RunTacklingRoutine()
	{
		SoccerActor player = Engine.Ball.GetPlayer();

		// Before patrolling starts, an Away player holding the ball hands it to a random winger of
		// the other team.
		if(player != null && player.Team.CurrentSide == TeamSide.Away && !_isNavigating)
		{
			SoccerActor target = Engine.GetOpposingTeam(player.Team).GetRandomWinger();
			Engine.Ball.SetPlayer(target, false);
			return;
		}
		else if (player != null)
		{
			if (!_isNavigating)
			{
				_isNavigating = true;
				_waypointIndex = 0;
			}

			// Waypoints must be non-empty here, because it is indexed even on the frame the phase
			// finishes.
			Transform waypoint = Waypoints[_waypointIndex];

			// Once patrolling, the ball reaching an Away player ends the lesson. A random winger
			// of the other team is given its own position as target, and the tutorial moves to
			// Complete.
			if (player.Team.CurrentSide == TeamSide.Away)
			{
				SoccerActor opposingPlayer = Engine.GetOpposingTeam(player.Team).GetRandomWinger();

				if (opposingPlayer != null)
				{
					opposingPlayer.SetTarget(opposingPlayer.Pos(), BallGame.Engine.Game.Enum.SpeedExtension.Speed.Run, false);
				}

				CurrentPhase = TutorialPhase.Complete;
				_onBoardingManager.NextStep();
				_isNavigating = false;
				_waypointIndex = 0;
			}
			else
			{
				Indicator.SetActive(false);
				JoyStick.Renable();
				JoyStick.gameObject.SetActive(true);
				Buttons.SetActive(true);
				Button1Label.transform.parent.gameObject.SetActive(false);
				Button2Label.transform.parent.gameObject.SetActive(true);

				Vector3 heading = waypoint.transform.position - player.Pos();
				player.SetTarget(waypoint.position, BallGame.Engine.Game.Enum.SpeedExtension.Speed.Run, false);

				// Within 0.4 units the next waypoint is chosen, wrapping to 0. With three
				// waypoints, reaching index 2 gives 3, which wraps to 0, so the patrol loops.
				if (heading.magnitude < 0.4f)
				{
					_waypointIndex++;

					if (_waypointIndex >= Waypoints.Length)
						_waypointIndex = 0;
				}
			}
		}
	}

	private void ShowTacklingDialog()
	{
		Indicator.SetActive(false);
		JoyStick.Disable();
		JoyStick.gameObject.SetActive(false);
		Buttons.SetActive(false);

		if (_clicked)
		{
			CurrentPhase = TutorialPhase.Tackling;
			_clicked = false;
		}
	}

	private void RunPassingRoutine()
	{
		SoccerActor player = Engine.Ball.GetPlayer();

		// The lesson ends when the ball passes from the Striker to the ForwardLeft unit. While the
		// Striker holds it, only the first button is shown.
		if(player != null && player.Data.UnitType == UnitType.Striker)
		{
			player.GetComponent<MecanimAnimator>().Pause = false;
			Indicator.SetActive(false);
			JoyStick.Renable();
			JoyStick.gameObject.SetActive(true);
			Buttons.SetActive(true);
			Button1Label.transform.parent.gameObject.SetActive(true);
			Button2Label.transform.parent.gameObject.SetActive(false);
		}
		else if(player != null && player.Data.UnitType == UnitType.ForwardLeft)
		{
			Indicator.SetActive(false);
			JoyStick.Disable();
			JoyStick.gameObject.SetActive(false);
			Buttons.SetActive(false);
			CurrentPhase = TutorialPhase.TacklingDialog;
			_onBoardingManager.NextStep();
			_clicked = false;
		}
	}

	private void ShowPassingDialog()
	{
		Indicator.SetActive(false);
		JoyStick.Disable();
		JoyStick.gameObject.SetActive(false);
		Buttons.SetActive(false);

		if (_clicked)
		{
			CurrentPhase = TutorialPhase.Passing;
			_waitingForBall = false;
			_clicked = false;
		}
	}

	private void ShowShootingChargeTryAgainDialog()
	{
		Indicator.SetActive(false);
		JoyStick.Disable();
		JoyStick.gameObject.SetActive(false);
		Buttons.SetActive(false);

		if (_clicked)
		{
			CurrentPhase = TutorialPhase.ShootingCharge;
			_waitingForBall = false;
			_clicked = false;
		}
	}

	private void RunShootingChargeRoutine()
	{
		SoccerActor player = Engine.Ball.GetPlayer();

		// The flag is set, so Reset clears the per-attempt state and the flag, and this frame is
		// skipped.
		if(WasTackledByKeeper)
		{
			Reset();
			return;
		}

		// Each attempt has three stages. The striker dribbles toward the indicator, the keeper
		// gets the ball after the shot, and the striker getting it back ends the attempt.
		if(player != null && player.Data.UnitType == UnitType.Striker && !_waitingForBall)
		{
			_lastOwner = player;
			player.GetComponent<MecanimAnimator>().Pause = false;
			Indicator.SetActive(true);
			Indicator.transform.localScale = new Vector3(3f, 1f, 3f);
			Indicator.transform.position = new Vector3(-8f, 0.01f, -8f);
			_clicked = true;
			JoyStick.Renable();
			JoyStick.gameObject.SetActive(true);

			// The shoot button shows only within 2.5 units of the indicator. With the indicator at
			// (-8,0.01,-8), a striker at (-6,0,-8) is about 2 away and may shoot.
			if (Vector3.Distance(Indicator.transform.position, player.transform.position) < 2.5f)
			{
				Buttons.SetActive(true);
				Button1Label.transform.parent.gameObject.SetActive(false);
				Button2Label.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				Buttons.SetActive(false);
			}
		}
		else if (player != null && player.Data.UnitType == UnitType.Keeper && !_waitingForBall)
		{
			// A keeper holding the ball with no striker recorded this attempt, such as at phase
			// start, only resets.
			if(_lastOwner == null)
			{
				Reset();
				return;
			}

			JoyStick.Disable();
			JoyStick.gameObject.SetActive(false);
			_lastOwner.GetComponent<MecanimAnimator>().Pause = true;
			Buttons.SetActive(false);
			Indicator.SetActive(false);
			
			Button1Label.transform.parent.gameObject.SetActive(false);
			Button2Label.transform.parent.gameObject.SetActive(false);

			_waitingForBall = true;
		}
		else if (_waitingForBall && player != null && player.Data.UnitType == UnitType.Striker)
		{
			_waitingForBall = false;
			_clicked = false;

			// Exactly 50 counts as a failed charge. Anything above 50 leads to the passing lesson.
			if (_lastOwner.Info.LastChargePower > 50f)
			{
				CurrentPhase = TutorialPhase.PassingDialog;
				_onBoardingManager.SuccessChargedShot();
			}
			else
			{
				CurrentPhase = TutorialPhase.ShootingChargeTryAgain;
				_onBoardingManager.FailedChargedShot();
			}
		}
	}

	private void ShowShootingChargeDialog()
	{
		Indicator.SetActive(false);
		JoyStick.Disable();
		JoyStick.gameObject.SetActive(false);
		Buttons.SetActive(false);
		// Cleared here so that a charged attempt never starts already waiting for the keeper.
		_waitingForBall = false;

		if (_clicked)
		{
			CurrentPhase = TutorialPhase.ShootingCharge;
			_clicked = false;
		}
	}

	private void ShowShootingDialog()
	{
		Indicator.SetActive(false);
		JoyStick.Disable();
		JoyStick.gameObject.SetActive(false);
		Buttons.SetActive(false);

		if (_clicked)
		{
			CurrentPhase = TutorialPhase.Shooting;
			_clicked = false;
		}
	}

	private void RunBasicControlsRoutine()
	{
		SoccerActor actor = Engine.Ball.GetPlayer();

		// Until someone picks the ball up, the indicator follows the ball to show where to run.
		if(actor == null)
		{
			JoyStick.Renable();
			JoyStick.gameObject.SetActive(true);
			Buttons.SetActive(false);
			Indicator.SetActive(true);
			Indicator.transform.position = Engine.Ball.Pos();
			return;
		}

		// The first pickup ends this lesson. The holder stays paused until the shooting routine
		// unpauses it.
		actor.GetComponent<MecanimAnimator>().Pause = true;
		Indicator.SetActive(false);
		_clicked = false;
		CurrentPhase = TutorialPhase.ShootingDialog;
		_onBoardingManager.NextStep();
	}

	private void ShowBasicControlsDialog()
	{
		if(_clicked)
		{
			CurrentPhase = TutorialPhase.BasicControls;
		}
	}

	void RunShootingRoutine()
	{
		SoccerActor player = Engine.Ball.GetPlayer();

		if(WasTackledByKeeper)
		{
			Reset();
			return;
		}
		
		if (player != null && player.Data.UnitType == UnitType.Striker && !_waitingForBall)
		{
			_lastOwner = player;
			player.GetComponent<MecanimAnimator>().Pause = false;
			Indicator.SetActive(true);
			Indicator.transform.localScale = new Vector3(3f, 1f, 3f);
			// Same flow as the charged-shot routine, but with a different target spot and no power
			// check.
			Indicator.transform.position = new Vector3(-6f, 0.01f, 0f);
			_clicked = true;
			JoyStick.Renable();
			JoyStick.gameObject.SetActive(true);

			if (Vector3.Distance(Indicator.transform.position, player.transform.position) < 2.5f)
			{
				Buttons.SetActive(true);
				Button1Label.transform.parent.gameObject.SetActive(false);
				Button2Label.transform.parent.gameObject.SetActive(true);
			}
			else
			{
				Buttons.SetActive(false);
			}
		}
		else if(player != null && player.Data.UnitType == UnitType.Keeper && !_waitingForBall)
		{
			if(_lastOwner == null)
			{
				Reset();
				return;
			}

			JoyStick.Disable();
			JoyStick.gameObject.SetActive(false);
			_lastOwner.GetComponent<MecanimAnimator>().Pause = true;
			Buttons.SetActive(false);
			Indicator.SetActive(false);

			Button1Label.transform.parent.gameObject.SetActive(false);
			Button2Label.transform.parent.gameObject.SetActive(false);

			_waitingForBall = true;
		}
		else if (_waitingForBall && player != null && player.Data.UnitType == UnitType.Striker)
		{
			// Any shot that reaches the keeper and comes back to a striker passes this lesson.
			_clicked = false;
			CurrentPhase = TutorialPhase.ShootingChargeDialog;
			_onBoardingManager.NextStep();
		}
	}

	private void ShowWelcomeDialog()
	{
		if(_clicked)
		{
			// Keeps the controls hidden while moving on to the controls dialog.
			JoyStick.Disable();
			JoyStick.gameObject.SetActive(false);
			Buttons.SetActive(false);
			CurrentPhase = TutorialPhase.BasicControlsDialog;
			_clicked = false;
		}
	}
}
