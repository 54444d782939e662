/*
 * Maps three number pickers on the quick-match screen to scene, match length and difficulty on the
 * shared QuickMatch object, passing it to Database.SetUpNextGame after each change. Enabling the
 * screen defers to the end of the frame before reading every picker, and Escape presses the back
 * button unless a popup is open.
 */
using UnityEngine;
using System.Collections;
using BallGame.Engine.Database;
using Assets.UI.Scripts;

public class QuickMatchManager : MonoBehaviour {
	public IPNumberPicker backgrounds;
	public IPNumberPicker MatchTime;
	public IPNumberPicker MatchDifficulty;
	public BackgroundManager BackgroundManager;
	public GameObject BackButton;
	
	private QuickMatch _quickMatch;
	private Database _database;
	private UserManager _userManager;
	private AdManager _adManager;
	
	void OnEnable() {
		_database = GameObject.FindObjectOfType<Database>();
		_userManager = GameObject.FindObjectOfType<UserManager>();
		_quickMatch = GameObject.FindObjectOfType<QuickMatch>();
		_quickMatch.UserLevel = _userManager.Level;
		// Lets PregameLoadOutManager.GoBack return to this screen.
		_database.uiQuickMatch = true;
		BackgroundManager.SetBackgroundsOff();
		StartCoroutine(SetCurrent());
	}

	void Update() {
		// ActivePopup is set while SettingsManager is enabled, so Escape there closes settings and
		// not this screen.
		if(_database != null && !_database.ActivePopup && Input.GetKeyUp(KeyCode.Escape)) {
			BackButton.SendMessage("OnClick");
		}
	}
	
	private IEnumerator SetCurrent() {
		yield return new WaitForEndOfFrame();
		GameObject.FindObjectOfType<SharedManager>().TweenTo(SharedManager.Position.PositionB);
		UpdateMatchScene();
		UpdateMatchTime();
		UpdateMatchDifficulty();
		
		if(_adManager == null) {
			_adManager = GameObject.FindObjectOfType<AdManager>();
		}
		
		if(_adManager != null) {
			_adManager.ShowAd(true);
		}
	}
	
	public void UpdateMatchScene() {
		// Picker labels hold indices as text; an unmatched label leaves the previous scene and
		// background in place.
		switch((backgrounds.GetCenterWidget() as UILabel).text)
		{
		case "0":
			_quickMatch.SceneName = "Stadium Of Champions";
			BackgroundManager.Selected = global::BackgroundManager.Backgrounds.Stadium;
			break;
		case "1":
			_quickMatch.SceneName = "Stadium Jungle";
			BackgroundManager.Selected = global::BackgroundManager.Backgrounds.Jungle;
			break;
		case "2":
			_quickMatch.SceneName = "Stadium Temple";
			BackgroundManager.Selected = global::BackgroundManager.Backgrounds.Temple;
			break;
		case "3":
			_quickMatch.SceneName = "Stadium Carrier";
			BackgroundManager.Selected = global::BackgroundManager.Backgrounds.Carrier;
			break;
		}
		// Called after every change with the current MatchTime, so the last call in SetCurrent
		// carries all three picker values.
		_database.SetUpNextGame(_quickMatch, _quickMatch.MatchTime);
	}
	
	public void UpdateMatchTime() {
		switch((MatchTime.GetCenterWidget() as UILabel).text)
		{
		case "0":
			// Match time is (index + 1) × 120, so label "2" gives 360.
			_quickMatch.MatchTime = 120;
			break;
		case "1":
			_quickMatch.MatchTime = 240;
			break;
		case "2":
			_quickMatch.MatchTime = 360;
			break;
		case "3":
			_quickMatch.MatchTime = 480;
			break;
		case "4":
			_quickMatch.MatchTime = 600;
			break;
		}
		_database.SetUpNextGame(_quickMatch, _quickMatch.MatchTime);
	}
	
	public void UpdateMatchDifficulty() {
		switch((MatchDifficulty.GetCenterWidget() as UILabel).text)
		{
		case "0":
			_quickMatch.MatchDifficulty = QuickMatch.Difficulty.Normal;
			break;
		case "1":
			_quickMatch.MatchDifficulty = QuickMatch.Difficulty.Hard;
			break;
		case "2":
			_quickMatch.MatchDifficulty = QuickMatch.Difficulty.Pro;
			break;
		case "3":
			_quickMatch.MatchDifficulty = QuickMatch.Difficulty.Legendry;
			break;
		case "4":
			// Easy sits at label 4, after Legendry at 3.
			_quickMatch.MatchDifficulty = QuickMatch.Difficulty.Easy;
			break;
		}
		_database.SetUpNextGame(_quickMatch, _quickMatch.MatchTime);
	}
}
