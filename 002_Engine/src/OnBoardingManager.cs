/*
 * Steps the first tutorial scene through a fixed list of phases, swapping which step panel is
 * shown in the center or bottom dialog and telling TutorialGameManager when a gameplay phase
 * begins. NextStep advances an index into that list and dispatches on the phase found there, while
 * FailedChargedShot and SuccessChargedShot rewrite the index to repeat or skip part of the
 * charged-shot section. Update polls the tutorial manager each frame to show and later dismiss the
 * keeper-tackle warning, then restores the bottom panel that was active before it. Finishing or
 * skipping sets the part-one completion flag and loads UI_Scene.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.UI.Scripts;

public class OnBoardingManager : MonoBehaviour {
	public GameObject CenterDialog;
	public GameObject BottomDialog;
	public GameObject Step001;
	public GameObject Step002;
	public GameObject Step003;
	public GameObject Step004;
	public GameObject Step005;
	public GameObject Step006;
	public GameObject Step007;
	public GameObject Step008;
	public GameObject Step009;
	public GameObject Step010;
	public GameObject Step011;
	public GameObject Step012;
	public GameObject TackledWarning;
	public GameObject TackledInstructions;

	private bool _tutorialWarningClosed = false;
	private TutorialGameManager _tutorialManager;
	/// <summary>
	/// Order matters: _phaseStep indexes into this list, and the hard-coded indices in
	/// FailedChargedShot and SuccessChargedShot assume these positions.
	/// </summary>
	private List<TutorialGameManager.TutorialPhase> _phases;
	/// <summary>
	/// Starts at 0 (Welcome); NextStep increments before reading, so its first call handles index
	/// 1.
	/// </summary>
	private int _phaseStep;
	/// <summary>
	/// Panel currently shown inside CenterDialog; HideCenter deactivates it, so it must be set
	/// before the first HideCenter call.
	/// </summary>
	private GameObject _activeCenter;
	private GameObject _activeBottom;
	private AnalyticsManager _analyticsManager;
	
	public OnBoardingManager() {
		_phaseStep = 0;
		_phases = new List<TutorialGameManager.TutorialPhase>{ 
			TutorialGameManager.TutorialPhase.Welcome, 
			TutorialGameManager.TutorialPhase.BasicControlsDialog,
			TutorialGameManager.TutorialPhase.BasicControls,
			TutorialGameManager.TutorialPhase.ShootingDialog,
			TutorialGameManager.TutorialPhase.Shooting,
			TutorialGameManager.TutorialPhase.ShootingChargeDialog,
			TutorialGameManager.TutorialPhase.ShootingCharge,
			TutorialGameManager.TutorialPhase.ShootingChargeTryAgain,
			TutorialGameManager.TutorialPhase.PassingDialog,
			TutorialGameManager.TutorialPhase.Passing, 
			TutorialGameManager.TutorialPhase.TacklingDialog, 
			TutorialGameManager.TutorialPhase.Tackling,
			TutorialGameManager.TutorialPhase.Complete,
			TutorialGameManager.TutorialPhase.Exit
		};
	}

	void Update () {
		if(_tutorialManager == null) {
			//HACK Get the tutorial game manager.
			_tutorialManager = GameObject.FindObjectOfType<TutorialGameManager>();
		}

		if(_analyticsManager == null) {
			//HACK Get the Analytics Manager 
			_analyticsManager = GameObject.FindObjectOfType<AnalyticsManager>();
		}

		//Show keeper warning.
		if(_tutorialManager.WasTackledByKeeper) {
			// Shows the warning only while it has not been dismissed; NextStep sets the flag when
			// the player closes it.
			if(_tutorialManager.CurrentPhase == TutorialGameManager.TutorialPhase.TackledByKeeper && !_tutorialWarningClosed) {
				HideBottom();
				CenterDialog.SetActive(true);
				TackledWarning.SetActive(true);
			}
			
			// Because the flag is reset to false at the end of this block, the whole block,
			// HideCenter included, repeats on each frame while the phase stays
			// TackledByKeeperComplete, and a later tackle can show the warning again.
			if(_tutorialManager.CurrentPhase == TutorialGameManager.TutorialPhase.TackledByKeeperComplete) {
				if(!_tutorialWarningClosed) {
					_tutorialWarningClosed = true;
					HideCenter();
				}
				
				TackledWarning.SetActive(false);
				TackledInstructions.SetActive(false);
				ShowBottom(_activeBottom);
				_tutorialWarningClosed = false;
			}
		}
	}

	public void NextStep() {
		// While the keeper warning is open, the button closes it and shows the tackle instructions
		// instead of advancing, leaving _phaseStep unchanged.
		if(_tutorialManager != null && _tutorialManager.CurrentPhase == TutorialGameManager.TutorialPhase.TackledByKeeper && !_tutorialWarningClosed) {
			_tutorialWarningClosed = true;
			HideCenter();
			TackledInstructions.SetActive(false);
			BottomDialog.SetActive(true);
			TackledInstructions.SetActive(true);
			return;
		}

		_phaseStep++;
		
		// Indices run from 1 (BasicControlsDialog) to 13 (Exit); ShootingChargeTryAgain at index 7
		// has no case, so landing there changes nothing on screen.
		switch(_phases[_phaseStep]) {
			case TutorialGameManager.TutorialPhase.BasicControlsDialog:
				UpdateBasicConrolsDialog();
				break;
			case TutorialGameManager.TutorialPhase.BasicControls:
				_tutorialManager.ChangeOnBoardingPhase(TutorialGameManager.TutorialPhase.BasicControls);
				break;
			case TutorialGameManager.TutorialPhase.ShootingDialog:
				UpdateShootingDialog();
				break;
			case TutorialGameManager.TutorialPhase.Shooting:
				UpdateShootingInstructions();
				break;
			case TutorialGameManager.TutorialPhase.ShootingChargeDialog:
				UpdateShootingChargeDialog();
				break;
			case TutorialGameManager.TutorialPhase.ShootingCharge:
				UpdateShootingChargeInstructions();
				break;
			case TutorialGameManager.TutorialPhase.PassingDialog:
				UpdatePassingDialog();
				break;
			case TutorialGameManager.TutorialPhase.Passing:
				UpdatePassingInstructions();
				break;
			case TutorialGameManager.TutorialPhase.TacklingDialog:
				UpdateTacklingDialog();
				break;
			case TutorialGameManager.TutorialPhase.Tackling:
				UpdateTacklingInstructions();
				break;
			case TutorialGameManager.TutorialPhase.Complete:
				UpdateComplete();
				break;
			case TutorialGameManager.TutorialPhase.Exit:
				ExitScene();
				break;
		}
	}

	private void UpdateBasicConrolsDialog() {
		// Points _activeCenter at Step001 so HideCenter deactivates that panel, since no
		// ShowCenter call has recorded it.
		_activeCenter = Step001;
		HideCenter();
		ShowBottom(Step002);
		_tutorialManager.ChangeOnBoardingPhase(TutorialGameManager.TutorialPhase.BasicControls);
	}

	private void UpdateShootingDialog() {
		HideBottom();
		ShowCenter(Step003);
	}

	private void UpdateShootingInstructions() {
		HideCenter();
		ShowBottom(Step004);
		_tutorialManager.ChangeOnBoardingPhase(TutorialGameManager.TutorialPhase.Shooting);
	}

	private void UpdateShootingChargeDialog() {
		HideBottom();
		ShowCenter(Step005);
	}
	
	private void UpdateShootingChargeInstructions() {
		HideCenter();
		ShowBottom(Step006);
		// Clears Step007, which FailedChargedShot shows in the center, when the player retries the
		// charged shot.
		Step007.SetActive(false);
		_tutorialManager.ChangeOnBoardingPhase(TutorialGameManager.TutorialPhase.ShootingCharge);
	}

	public void FailedChargedShot() {
		// Index 5 is ShootingChargeDialog, so the next NextStep lands on 6 (ShootingCharge) and
		// replays the charged-shot instructions.
		_phaseStep = 5;
		HideBottom();
		ShowCenter(Step007);
	}

	public void SuccessChargedShot() {
		// Index 7 is ShootingChargeTryAgain; NextStep increments to 8, PassingDialog, skipping the
		// retry.
		_phaseStep = 7;
		NextStep();
	}

	private void UpdatePassingDialog() {
		HideBottom();
		ShowCenter(Step008);
		Step007.SetActive(false);
	}

	private void UpdatePassingInstructions() {
		HideCenter();
		ShowBottom(Step009);
		_tutorialManager.ChangeOnBoardingPhase(TutorialGameManager.TutorialPhase.Passing);
	}

	private void UpdateTacklingDialog() {
		HideBottom();
		ShowCenter(Step010);
	}

	private void UpdateTacklingInstructions() {
		HideCenter();
		ShowBottom(Step011);
		_tutorialManager.ChangeOnBoardingPhase(TutorialGameManager.TutorialPhase.Tackling);
	}

	private void UpdateComplete() {
		HideBottom();
		ShowCenter(Step012);
	}

	public void SkipSection() {
		if(_analyticsManager != null) {
			_analyticsManager.TutorialAction(AnalyticsManager.TUTORIAL_SKIP_IN_GAME);
		}

		ExitScene();
	}
	
	private void ExitScene() {
		UserManager userManager = GameObject.FindObjectOfType<UserManager>();
		// Records part one as complete, then loads UI_Scene by name.
		userManager.AddUserFlag(UserFlag.TutorialP1Complete, true, true);
		Application.LoadLevel("UI_Scene");
	}
	
	/// <summary>
	/// ShowCenter and ShowBottom record the step they show so the matching Hide call can deactivate
	/// it later; each Hide needs a prior Show or explicit assignment, or its field is still null.
	/// </summary>
	private void ShowCenter(GameObject step) {
		CenterDialog.SetActive(true);
		step.SetActive(true);
		_activeCenter = step;
	}
	
	private void HideCenter() {
		_activeCenter.SetActive(false);
		CenterDialog.SetActive(false);
	}
	
	private void ShowBottom(GameObject step) {
		BottomDialog.SetActive(true);
		step.SetActive(true);
		_activeBottom = step;
	}
	
	private void HideBottom() {
		_activeBottom.SetActive(false);
		BottomDialog.SetActive(false);
	}
}
