/*
 * Holds the player's profile values and the quick-match settings in one singleton, and converts
 * each setting between an int index and its display text. Start seeds the defaults and builds the
 * equipment slot lists, and LateUpdate copies level and currency into labels. Menu widgets call
 * the Increase/Decrease methods, which step an index and wrap it around its range. Other scripts
 * read the result through Instance, as QuickPlayStart does when it picks which stadium scene to
 * load.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuManager : MonoBehaviour {
	
	/// <summary>
	/// Match length indices run 0 to 4 with no gaps, which the Increase/Decrease methods rely on to
	/// wrap.
	/// </summary>
	public  const int ThreeMins  = 0;
	public  const int FiveMins   = 1;
	public  const int SevenMins  = 2;
	public  const int TenMins    = 3;
	public  const int TweelveMins = 4;

	public  const string ThreeMinsText  = "3 Mins";
	public  const string FiveMinsText   = "5 Mins";
	public  const string SevenMinsText  = "7 Mins";
	public  const string TenMinsText    = "10 Mins";
	public  const string TweelveMinsText = "12 Mins";

	public  const int Easy   = 0;
	public  const int Normal = 1;
	public  const int Hard   = 2;
	public  const int Elite  = 3;
	public  const int Pro    = 4;

	public  const string EasyText   = "Easy";
	public  const string NormalText = "Normal";
	public  const string HardText   = "Hard";
	public  const string EliteText  = "Elite";
	public  const string ProText    = "Pro";

	/// <summary>
	/// Stadium indices 0 to 2; QuickPlayStart maps each one to a scene whose name matches the text
	/// below.
	/// </summary>
	public  const int StadiumChampions = 0;
	public  const int StadiumTemple    = 1;
	public  const int StadiumJugle     = 2;

	public  const string StadiumChampionsText = "Stadium Of Champions";
	public  const string StadiumTempleText    = "Stadium Temple";
	public  const string StadiumJungleText    = "Stadium Jungle";


	/// <summary>
	/// Set in Awake by the most recently awoken MenuManager; other scripts reach the settings
	/// through this reference.
	/// </summary>
	public static MenuManager Instance;

	public int PlayerLevel;

	public int PlayerSkillPoints;
	public int PlayerDefenseSpentSkillPoints;
	public int PlayerOffenseSpentSkillPoints;
	public int PlayerSpecialSpentSkillPoints;



	public int PlayerCurrency;

	public UILabel PlayerLevelLabel;
	public UILabel PlayerSkillPointsLabel;
	public UILabel PlayerCurrencyLabel;


	public string TeamName;

	public int MatchTimeSetting;
	public int MatchDifficultySetting;
	public int MatchLevelSetting;


	/// <summary>
	/// Start appends PowerUpSlots empty slots here, so changing the slot count has effect only
	/// before Start runs.
	/// </summary>
	public List<ItemSlot> EquipedPowerUps = new List<ItemSlot>();
	public int PowerUpSlots = 2;

	public List<ItemSlot> EquipedSpecialMoves = new List<ItemSlot>();
	public int SpecialMovesSlots = 4;


	void  Awake() {
		Instance = this;
		// The object survives scene loads only when it was created in the scene named Application;
		// in any other scene it goes away on the next load.
		if (Application.loadedLevelName == "Application") {
			DontDestroyOnLoad(transform);
		}
	}


	void Start () {
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		PlayerLevel = 999;
		PlayerSkillPoints = 45;
		PlayerCurrency = 999;

		TeamName = "Team Utd";

		MatchLevelSetting = StadiumChampions;
		MatchDifficultySetting = Easy;
		MatchTimeSetting = ThreeMins;



		UpdateInfo();

		// Builds two power-up slots and four special-move slots by default, each tagged with its
		// item type so the two lists stay separate.
		for (int i = 0; i < PowerUpSlots; i++) {
			ItemSlot newitem = new ItemSlot();
			newitem.SlotType = BallGame.Engine.Game.Enum.ItemType.PowerUp;

			EquipedPowerUps.Add(newitem);
		}

		for (int i = 0; i < SpecialMovesSlots; i++) {
			ItemSlot newitem = new ItemSlot();
			newitem.SlotType = BallGame.Engine.Game.Enum.ItemType.SpecialMove;
			
			EquipedSpecialMoves.Add(newitem);
		}

	
	}
	
	/// <summary>
	/// Writes a label only when its text differs from the value, so unchanged numbers do not
	/// rewrite the label every frame.
	/// </summary>
	void LateUpdate() {
		if (PlayerLevelLabel != null) {
			if (PlayerLevelLabel.text != PlayerLevel.ToString()) {
				PlayerLevelLabel.text = PlayerLevel.ToString();
			}
		}
		if (PlayerCurrencyLabel != null) {
			if (PlayerCurrencyLabel.text != PlayerCurrency.ToString()) {
				PlayerCurrencyLabel.text = PlayerCurrency.ToString();
			}
		}

	}

	#region Item
	/// <summary>
	/// True as soon as any slot is unoccupied; false when every slot is taken or the list is empty.
	/// </summary>
	public bool CheckEmptySpecialMovesSlots() {
		for (int i = 0; i < EquipedSpecialMoves.Count; i++) {
			if (!EquipedSpecialMoves[i].SlotOccupied) {
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Returns the index of the first free slot scanning from 0, or -1 when none is free; e.g. with
	/// slots 0 and 1 taken and 2 free, it returns 2.
	/// </summary>
	public int GetEmptySpecialMovesSlot() {
		for (int i = 0; i < EquipedSpecialMoves.Count; i++) {
			if (!EquipedSpecialMoves[i].SlotOccupied) {
				return i;
			}
		}
		return -1;
	}
	
	public bool CheckEmptyPowerUpSlots() {
		for (int i = 0; i < EquipedPowerUps.Count; i++) {
			if (!EquipedPowerUps[i].SlotOccupied) {
				return true;
			}
		}
		return false;
	}
	
	public int GetEmptyPowerUpSlot() {
		for (int i = 0; i < EquipedPowerUps.Count; i++) {
			if (!EquipedPowerUps[i].SlotOccupied) {
				return i;
			}
		}
		return -1;
	}
	#endregion

	#region Update
	public void UpdateInfo() {


	}
	#endregion

	#region Input
	public void OnSubmit(string text) {
		TeamName = text;
	}
	#endregion

	#region Purchases
	public void PurchaseItem() {
		PlayerCurrency -= 5;
	}
	
	/// <summary>
	/// Subtracts the given amount from currency as is; the parameterless overload charges a fixed
	/// 5.
	/// </summary>
	public void PurchaseItem(int value) {
		PlayerCurrency -= value;
	}
	#endregion

	#region Match
	#region Time
	/// <summary>
	/// Maps the current index to its label; any index outside 0 to 4 yields null.
	/// </summary>
	public string GetMatchTimeString() {
		if (MatchTimeSetting == ThreeMins) {
			return ThreeMinsText;
		}else if (MatchTimeSetting == FiveMins) {
			return FiveMinsText;
		}else if (MatchTimeSetting == SevenMins) {
			return SevenMinsText;
		}else if (MatchTimeSetting == TenMins) {
			return TenMinsText;
		}else if (MatchTimeSetting == TweelveMins) {
			return TweelveMinsText;
		}
		return null;
	}

	/// <summary>
	/// Steps forward and wraps: from TweelveMins (4) the increment gives 5, which exceeds 4, so the
	/// setting returns to ThreeMins (0).
	/// </summary>
	public void IncreaseMatchTime() {
		MatchTimeSetting++;
		if (MatchTimeSetting > TweelveMins) {
			MatchTimeSetting = ThreeMins;
		}
	}
	
	public void DecreaseMatchTime() {
		MatchTimeSetting--;
		if (MatchTimeSetting < ThreeMins) {
			MatchTimeSetting = TweelveMins;
		}
	}
	#endregion
	#region Difficulty
	public string GetMatchDifficultyString() {
		if (MatchDifficultySetting == Easy) { 
			return EasyText;
		}else if (MatchDifficultySetting == Normal) { 
			return NormalText;
		}else if (MatchDifficultySetting == Hard) { 
			return HardText;
		}else if (MatchDifficultySetting == Elite) { 
			return EliteText;
		}else if (MatchDifficultySetting == Pro) { 
			return ProText;
		}
		return null;
	}
	public void IncreaseMatchDifficulty() {
		MatchDifficultySetting++;
		if (MatchDifficultySetting > Pro) {
			MatchDifficultySetting = Easy;
		}
	}
	
	public void DecreaseMatchDifficulty() {
		MatchDifficultySetting--;
		if (MatchDifficultySetting < Easy) {
			MatchDifficultySetting = Pro;
		}
	}
	#endregion
	#region Stadium
	/// <summary>
	/// The same index-to-text mapping for stadiums, with null for any index other than 0, 1 or 2.
	/// </summary>
	public string GetMatchLevelString() {
		if (MatchLevelSetting == StadiumChampions) { 
			return StadiumChampionsText;
		}else if (MatchLevelSetting == StadiumTemple) { 
			return StadiumTempleText;
		}else if (MatchLevelSetting == StadiumJugle) { 
			return StadiumJungleText;
		}
		return null;
	}
	
	public void IncreaseMatchLevel() {
		MatchLevelSetting++;
		if (MatchLevelSetting > StadiumJugle) {
			MatchLevelSetting = StadiumChampions;
		}
	}

	public void DecreaseMatchLevel() {
		MatchLevelSetting--;
		if (MatchLevelSetting < StadiumChampions) {
			MatchLevelSetting = StadiumJugle;
		}
	}

	#endregion
	#endregion

	#region Skill Points
	
	/// <summary>
	/// Moves one point from the unspent pool into the defense total; the offense and special
	/// methods do the same for their totals, so spent plus unspent stays constant.
	/// </summary>
	public void SpendDefenseSkillPoint() {
		PlayerDefenseSpentSkillPoints += 1;
		PlayerSkillPoints -= 1;
		UpdateInfo();
	}
	
	public void SpendOffenseSkillPoint() {
		PlayerOffenseSpentSkillPoints  += 1;
		PlayerSkillPoints -= 1;
		UpdateInfo();
	}
	
	public void SpendDSpecialsSkillPoint() {
		PlayerSpecialSpentSkillPoints += 1;
		PlayerSkillPoints -= 1;
		UpdateInfo();
	}
	#endregion
}
