/*
 * Connects player input, the soccer engine and the special-move panel. Awake hooks engine
 * callbacks and sets the starting button labels. Once the engine has started, Update does the
 * following each frame: picks action button modes from ball possession, counts down special-move
 * slot timers, shows or hides the special-move panel while changing Time.timeScale, and maps the
 * Space and T keys onto the same press handlers as the on-screen buttons. LateUpdate then writes
 * the chosen modes to the labels. Ball owner changes retarget the joystick and camera and can
 * raise a tutorial note that blocks panel toggling until EndLastNote runs.
 */
using UnityEngine;
using System;
using System.Collections;
using Engine.Database;
using Engine.Database.Items;
using Engine.Game.Soccer.Actors;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;

public class GameManager : MonoBehaviour
{
	/// <summary>
	/// Seconds before each half's boundary during which WithinUseTime returns false.
	/// </summary>
	public float				TimeBeforeHalfs = 6.0f;
	
	public JoyStickController 	JoyStickController;
	public Joystick				JoyStick;
	public Engine.Game.Soccer.Engine.SoccerEngine Engine;

	public UILabel Button1Label;
	public UILabel Button2Label;
	
	public GameObject SpecialMovesHolder;
	/// <summary>
	/// Parallel to SmButtonTimeLeft: a true entry marks a slot whose countdown is running, and
	/// Update clears it once that slot's time reaches zero.
	/// </summary>
	public bool[] SmButtonTimers;
	public float[] SmButtonTimeLeft;
	/// <summary>
	/// Flipped by Escape in HandleSpecialMovesHolder; while true, ToggleSmHolder returns without
	/// doing anything.
	/// </summary>
	public bool Paused = false;
	public bool SpecialMovesEnabled = true;
	public bool KeyUsed = false;
	public GameObject LastNoteScreen;

	[HideInInspector]
	public bool	ShowingLastNote;

	[HideInInspector]
	public bool	CanShowBanner;
	
    /// <summary>
    /// Only used for the starting label text in Awake; from then on LateUpdate overwrites the
    /// labels from the engine's action modes.
    /// </summary>
    private ButtonState _button1State;
    private ButtonState _button2State;
	/// <summary>
	/// Counts ball owner changes for the tutorial note; it is bumped again when the note shows, so
	/// the check for 3 cannot match a second time.
	/// </summary>
	private int _ballchangeCount;

	private UserManager _userManager;
	private ItemManager _itemManager;

	/// <summary>
	/// Plain assignment replaces any handler already stored in these engine callbacks.
	/// </summary>
	protected void Awake() {
		this.Engine.OnManagerReady = OnManagerReady;
		this.Engine.OnBallOwnerChanged = OnBallOwnerChanged;
        _button1State = ButtonState.Pass;
        _button2State = ButtonState.Kick;
        Button1Label.text = _button1State.ToString();
        Button2Label.text = _button2State.ToString();
        if (SpecialMovesHolder) {
            SpecialMovesHolder.SetActive(false);
        }
	}

	/// <summary>
	/// Unity runs Start before the first Update, so the timer loop in Update always sees these
	/// four-slot arrays.
	/// </summary>
	protected void Start() {
		SmButtonTimers = new bool[4];
		SmButtonTimeLeft = new float[4];
	}

	private void OnManagerReady() {

	}


    /// <summary>
    /// The UserManager lookup is retried every frame until one is found. CanShowBanner is only ever
    /// set to true here.
    /// </summary>
    public void Update() {
        // Init userManager object
        if (!_userManager) {
            _userManager = FindObjectOfType<UserManager>();
        }

        // Allow banner when tutorial finished
        if (_userManager && _userManager.GetFlagValue(UserFlag.TutorialComplete)) {
            CanShowBanner = true;
        }

        // Nothing below runs before the engine starts, so button modes, the panel and keyboard
        // input are all ignored until then.
        if (Engine.IsStarted == false) {
            return;
        }

        UpdateButtonStates();

        // SpecialMoves
        if (_itemManager == null) {
            _itemManager = FindObjectOfType<ItemManager>();
        }

        if (SpecialMovesEnabled) {
            // Control special move holder timers
            for (var x = 0; x < SmButtonTimers.Length; x++) {
                if (SmButtonTimers[x]) {
                    // A slot set to 1.0 s at about 0.016 s per frame stays flagged for roughly 63
                    // frames.
                    SmButtonTimeLeft[x] -= Time.deltaTime;
                    if (SmButtonTimeLeft[x] <= 0) {
                        SmButtonTimers[x] = false;
                    }
                }
            }
            HandleSpecialMovesHolder();
        }

        EmulateKeyboardInput();
        DoUpdate();
    }

    /// <summary>
    /// The controlled player holding the ball gets Pass/Shoot. Otherwise, during a running match
    /// with a controlled team, button one is inactive and button two is Tackle. In any other case
    /// both buttons are inactive.
    /// </summary>
    private void UpdateButtonStates()
    {
        SoccerActor playerWithBall = this.Engine.Ball.GetPlayer();
        if (Engine.MatchController.Match.MatchStatus == MatchStatus.Running && this.Engine.MatchController.Match.ControlledTeam != null)
        {
            SoccerActor controlledPlayer = this.Engine.MatchController.Match.ControlledTeam.CurrentlyControlledUnit;
            if (playerWithBall != null && playerWithBall == controlledPlayer)
            {
                this.Engine.ActionOneMode = global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Pass;
                this.Engine.ActionTwoMode = global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Shoot;
            }
            else
            {
                this.Engine.ActionOneMode = global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Inactive;
                this.Engine.ActionTwoMode = global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Tackle;
            } 
        }
        else
        {
            this.Engine.ActionOneMode = global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Inactive;
            this.Engine.ActionTwoMode = global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Inactive;
        }
    }

    /// <summary>
    /// Hook for subclasses, called last in Update after keyboard emulation.
    /// </summary>
    protected virtual void DoUpdate() {
	}
	
	/// <summary>
	/// Runs after every Update in the frame, so the labels show the modes chosen this frame.
	/// </summary>
	public void LateUpdate() {
        if (this.Engine != null)
        {
            if (Button1Label != null)
            {
                SetButtonState(Button1Label, this.Engine.ActionOneMode);
            }

            if (Button2Label != null)
            {
                SetButtonState(Button2Label, this.Engine.ActionTwoMode);
            }
        }
	}

#region Touch
	/// <summary>
	/// Escape, once the part-one tutorial flag is set, toggles Paused. Pausing turns the panel on
	/// directly, leaving Time.timeScale alone. Unpausing leaves the panel as it is. Otherwise the
	/// panel is hidden while the controlled player performs a special move. It is shown when it is
	/// hidden, the first pass is done, no joystick or action button is held, and the ball holder is
	/// not a keeper. It is hidden again when time is running and a button is held or a keeper has
	/// the ball.
	/// </summary>
	private void HandleSpecialMovesHolder() {

        if (Engine.MatchController.Match.MatchStatus == MatchStatus.Running && Engine != null && SpecialMovesHolder != null) {

            if (_userManager && _userManager.GetFlagValue(UserFlag.TutorialP1Complete) && Input.GetKeyUp(KeyCode.Escape)) {
                if(!Paused) {
                    KeyUsed = true;
                    Paused = true;
                    SpecialMovesHolder.SetActive(true);
                    return;
                }
                else {
                    KeyUsed = true;
                    Paused = false;
                    return;
                }
            }

            // Check if the touch should be used to holder
            bool playerHasPossession = Engine.MatchController.Match.FirstPassCompleted;
            BallGame.Engine.Behaviors.Team team = Engine.MatchController.Match.ControlledTeam;

            bool buttonPress = (JoyStick != null && JoyStick.IsPressed) ||
                          Engine.ActionOnePressed || Engine.ActionTwoPressed;

            bool usingSpecialMove = false;
            bool actorIsKeeper = Engine.Ball.GetPlayer() != null && Engine.Ball.GetPlayer().Data.UnitType == UnitType.Keeper;

            if (team == null) {
                return;
            }

            if (team.CurrentlyControlledUnit != null) {
                usingSpecialMove = Engine.AbilityFactory.IsActorUsingSpecialMove(team.CurrentlyControlledUnit.Id);
            }

            if (team != null && team.CurrentlyControlledUnit != null && usingSpecialMove) {
                ToggleSmHolder(false, true);
            }            
            else if (!SpecialMovesHolder.activeSelf && playerHasPossession && !buttonPress && !actorIsKeeper) {
                ToggleSmHolder(true, true);
            }
            else if (Time.timeScale > 0 && SpecialMovesHolder.activeSelf) {
                if (buttonPress || actorIsKeeper) {
                    ToggleSmHolder(false, true);
                }
            }
        }
        else if (SpecialMovesHolder != null) {
            // ToggleSmHolder returns at once while Paused, so this only hides the panel when not
            // paused.
            if (Time.timeScale < 1f || !Paused) {
                ToggleSmHolder(false, true);
            }
        }
	}
#endregion
	
	/// <summary>
	/// Does nothing while paused, when the match is full AI, when there is no controlled team, or
	/// while the last note is shown. An instant change sets the panel and jumps time to quarter
	/// speed or back to 1. Otherwise the panel switches at once and iTween eases Time.timeScale
	/// from its current value to 0.15 or 1 over 0.1 s.
	/// </summary>
	public void ToggleSmHolder(bool enable, bool instantChange) {

        if (Paused) {
            return;
        }

        if (Engine.MatchSystem.IsFullAI || Engine.MatchController.Match.ControlledTeam == null) {
            return;
        }

        if (ShowingLastNote) {
            return;
        }

        if (instantChange) {
            if (enable) {
                SpecialMovesHolder.SetActive(true);
                Time.timeScale = 0.25f;
            }
            else {
                SpecialMovesHolder.SetActive(false);
                Time.timeScale = 1f;
            }
        }
        else {

            Hashtable ht;
            if (enable == true)
            {
                // SpecialMove Show!
                SpecialMovesHolder.SetActive(true);
                ht = new Hashtable();
                ht.Add("from", Time.timeScale);
                ht.Add("to", 0.15f);
                ht.Add("time", 0.1f);
                // iTween sends each tweened value to the method named here on this object, so
                // TweenTime must keep its name and float parameter.
                ht.Add("onupdate", "TweenTime");
                iTween.ValueTo(gameObject, ht);
            }
            else {
                // SpecialMove OFF!
                SpecialMovesHolder.SetActive(false);
                ht = new Hashtable();
                ht.Add("from", Time.timeScale);
                ht.Add("to", 1f);
                ht.Add("time", 0.1f);
                ht.Add("onupdate", "TweenTime");
                iTween.ValueTo(gameObject, ht);
            }                     
        }       
	}

	public void TweenTime(float val) {
		Time.timeScale = val;
	}

	/// <summary>
	/// Starts the ability on the controlled unit, consumes the move item through the ItemManager
	/// found in Update, and clears the match database special slot named by pos. Values other than
	/// "a" to "d" leave every slot untouched.
	/// </summary>
	public void UseAction(string abilityid, string moveId, string pos)
    {
        // Fail safe
        if (Engine.GetPlayerControlledTeam() == null || Engine.GetPlayerControlledTeam().CurrentlyControlledUnit == null)
        {
            return;
        }

        Engine.GetPlayerControlledTeam().CurrentlyControlledUnit.UseSpecialMove(abilityid);

        _itemManager.ConsumeMove(moveId, true);

        switch (pos) {
            case "a":
			    Engine.MatchController.Match.Database.SpecialA = null;
                break;
            case "b":
			    Engine.MatchController.Match.Database.SpecialB = null;
                break;
            case "c":
			    Engine.MatchController.Match.Database.SpecialC = null;
                break;
            case "d":
			    Engine.MatchController.Match.Database.SpecialD = null;
                break;
        }
	}
	
	/// <summary>
	/// With TotalGameTime 180 and TimeBeforeHalfs 6, halfTime is 90 and the limit is 96. Countdown
	/// values above 96 return true, and so do values between 6 and 90, both ends excluded. Values
	/// from 90 to 96, and 6 and below, return false.
	/// </summary>
	public bool WithinUseTime() {
		BallGame.Engine.Game.Match currentMatch = Engine.MatchController.Match;
		BallGame.Engine.Database.Database matchDb = currentMatch.Database;
		
		float halfTime			= matchDb.TotalGameTime / 2f;
		float limitBeforeHalfs	= halfTime + TimeBeforeHalfs;
		
		if (currentMatch.GameTimeCountDown > halfTime) {
			if (currentMatch.GameTimeCountDown > limitBeforeHalfs)
				return true;
		}
		else if (currentMatch.GameTimeCountDown < matchDb.TotalGameTime && currentMatch.GameTimeCountDown < halfTime) {
			// TotalGameTime cancels out, so start equals TimeBeforeHalfs.
			float start = matchDb.TotalGameTime - matchDb.TotalGameTime + TimeBeforeHalfs;
			if (currentMatch.GameTimeCountDown > start) {
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Returns false for every requirement, None included, when there is no controlled team. All
	/// other cases need a running match and a controlled player who is not using an ability.
	/// TeamPossesion checks the team's BallPlayer rather than the controlled player.
	/// OpponentHasPossesion compares the ball owner's team with the controlled actor's team.
	/// </summary>
	public bool CheckRequirement(SpecialMoveRequirementType requires) {
		BallGame.Engine.Behaviors.Team controlledTeam			= null;
		SoccerActor controlledActor								= null;
		
		MatchStatus matchStatus									= MatchStatus.None;
		
		bool matchRunning										= false;
		bool controlledPlayerExists								= false;
		bool controlledPlayerHasBall							= false;
		bool controlledPlayerUsesSpecialMove					= false;
		bool controlledTeamHasBall								= false;
		bool ballOwnerExists									= false;
		
		controlledTeam = Engine.MatchController.Match.ControlledTeam;
		if (controlledTeam != null) {
			
			controlledActor		= controlledTeam.CurrentlyControlledUnit;
			matchStatus			= Engine.MatchController.Match.MatchStatus;
			matchRunning		= matchStatus == MatchStatus.Running;
			controlledPlayerExists	= controlledActor != null;
			
			controlledTeamHasBall = controlledTeam.BallPlayer != null;
			ballOwnerExists		= Engine.Ball.GetPlayer() != null;
			
			if (controlledPlayerExists) {
				controlledPlayerHasBall	= controlledActor.Ball != null;
				controlledPlayerUsesSpecialMove	= Engine.AbilityFactory.IsActorUsingAbility(controlledActor.Id);
			}
			
			switch(requires) {
				case SpecialMoveRequirementType.BallOnwer:
				if (matchRunning && controlledPlayerExists && controlledPlayerHasBall && !controlledPlayerUsesSpecialMove) return true;
				break;
				case SpecialMoveRequirementType.ControlledPlayer:
				if (matchRunning && controlledPlayerExists && !controlledPlayerUsesSpecialMove) return true;
				break;
				case SpecialMoveRequirementType.TeamPossesion:
				if (matchRunning && controlledTeamHasBall && !controlledPlayerUsesSpecialMove) return true;
				break;
				case SpecialMoveRequirementType.OpponentHasPossesion:
				if (matchRunning && controlledPlayerExists && ballOwnerExists && 
				    Engine.Ball.GetPlayer().Team != controlledActor.Team && !controlledPlayerUsesSpecialMove) return true;
				break;			
				case SpecialMoveRequirementType.None:
				return true;
			}
		}
		
		return false;
	}
	
	#region Events
	/// <summary>
	/// The joystick target may become null. The camera follows the new owner, or the ball when
	/// there is none.
	/// </summary>
	private void OnBallOwnerChanged(SoccerActor newOwner) {

	    JoyStickController.Target = newOwner;
	    Engine.Camera.Target = (newOwner) ? newOwner.gameObject : Engine.Ball.gameObject;

        _ballchangeCount++;

        // Show last note after the third ball switch
        if (_ballchangeCount == 3 && _userManager != null && !_userManager.GetFlagValue(UserFlag.TutorialP2Complete)) {
            _ballchangeCount++;
            ShowingLastNote = true;
            if (LastNoteScreen) {
                LastNoteScreen.SetActive(true);
            }
        }
	}

	protected void OnButtonOneClick() {
    }

    /// <summary>
    /// ActionOneDown and ActionOnePressed mirror the raw press state on every call.
    /// ActionOneConsume is only set, never cleared, here: on a press during a running match by a
    /// controlled player not using an ability.
    /// </summary>
    protected void OnButtonOnePress(bool pressed)
    {
        this.Engine.ActionOneDown = pressed;
        this.Engine.ActionOnePressed = pressed;
        if (this.Engine != null && this.Engine.IsStarted && this.Engine.MatchController.Match.MatchStatus == MatchStatus.Running && this.Engine.MatchController.Match.ControlledTeam != null && this.Engine.MatchController.Match.ControlledTeam.CurrentlyControlledUnit != null && !this.Engine.AbilityFactory.IsActorUsingAbility(this.Engine.MatchController.Match.ControlledTeam.CurrentlyControlledUnit.Id) && pressed)
        {
            this.Engine.ActionOneConsume = true;
        }
    }

    protected void OnButtonTwoClick() {
    }

    /// <summary>
    /// Same pattern as OnButtonOnePress, for the second action.
    /// </summary>
    protected void OnButtonTwoPress(bool pressed)
    {
        this.Engine.ActionTwoDown = pressed;
        this.Engine.ActionTwoPressed = pressed;
        if (this.Engine != null && this.Engine.IsStarted && this.Engine.MatchController.Match.MatchStatus == MatchStatus.Running && this.Engine.MatchController.Match.ControlledTeam != null && this.Engine.MatchController.Match.ControlledTeam.CurrentlyControlledUnit != null && !this.Engine.AbilityFactory.IsActorUsingAbility(this.Engine.MatchController.Match.ControlledTeam.CurrentlyControlledUnit.Id) && pressed)
        {
            this.Engine.ActionTwoConsume = true;
        }
    }
    #endregion

    /// <summary>
    /// Inactive blanks the label. A mode not listed leaves the previous text in place.
    /// </summary>
    private static void SetButtonState(UILabel button, Engine.Game.Soccer.Engine.Enum.ActionButtonMode mode) {
        switch (mode)
        {
            case global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Inactive:
                button.text = string.Empty;
                break;
            case global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Kick:
                button.text = "Kick";
                break;
            case global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Pass:
                button.text = "Pass";
                break;
            case global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Shoot:
                button.text = "Shoot";
                break;
            case global::Engine.Game.Soccer.Engine.Enum.ActionButtonMode.Tackle:
                button.text = "Tackle";
                break;
        }
    }

    #region Keyboard
    /// <summary>
    /// Space drives button one and T drives button two. Because of the else-if, a key pressed and
    /// released in the same frame only registers the press.
    /// </summary>
    private void EmulateKeyboardInput() {
        if (Input.GetKeyDown(KeyCode.Space)) {
            OnButtonOnePress(true);
        }
        else if (Input.GetKeyUp(KeyCode.Space)) {
            OnButtonOnePress(false);
        }

        if (Input.GetKeyDown(KeyCode.T)) {
            OnButtonTwoPress(true);
        }
        else if (Input.GetKeyUp(KeyCode.T)) {
            OnButtonTwoPress(false);
        }
    }

    #endregion

    /// <summary>
    /// Clearing ShowingLastNote lets ToggleSmHolder work again.
    /// </summary>
    public void EndLastNote() {
        LastNoteScreen.SetActive(false);
        ShowingLastNote = false;
        CanShowBanner = true;
    }
}
