/*
 * Runs the pre-match loadout screen, where the player fills two booster slots and four
 * special-move slots from icon grids and each choice is written onto a Database property. Once the
 * UserManager reports ready, Update decides once whether to show the part-two tutorial and then
 * fills both grids through end-of-frame coroutines. Mode picks the section: -1 is boosters, any
 * other value is moves and power-ups, and each change relocalizes the titles. Before a match, the
 * EnoughCoins methods price the unowned selections, BuyItems purchases them, and PromptToBuyCoins
 * lets the coin popup clear the slots when it closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Assets.UI.Scripts;
using Engine.Database.Items;
using BallGame.Engine.Database;

public class PregameLoadOutManager : MonoBehaviour {
	public GameObject quickMatch;
	public GameObject campaign;
	public GameObject vsScreen;
	public GameObject CoinsView;
	public GameObject HUD;
	public BackgroundManager Backgrounds;
	public UISprite BoosterSlotA;
	public UISprite BoosterSlotB;
	public UISprite MovesSlotA;
	public UISprite MovesSlotB;
	public UISprite MovesSlotC;
	public UISprite MovesSlotD;
	public UIGrid BoostersGrid;
	public UIGrid MovesGrid;
	public GameObject IconTemplate;
	public UILabel IconLabel;
	public UILabel IconDescription;
	public UILabel Title;
	public UILabel TitleDescription;
	public GameObject Step002Lbl;
	public GameObject Step003Lbl;
	public GameObject Step004Lbl;
	public GameObject TutorialLayer;
	public GameObject TutorialPartTwo;
	
	private ItemCategory Boosters;
	private ItemCategory Moves;
	private ItemCategory PowerUps;
	
	private int BoostersCost = 0;
	private int MovesCost = 0;
	
	private List<ItemBase> BoostersToBuy;
	private List<ItemBase> MovesToBuy;
	
	private int _mode;
	
	private ItemManager _itemManager;
	private UserManager _userManager;
	private AdManager _adManager;
	private Database _database;
	
	private bool _checkedForTutorial = false;
	private bool _showingTutorial = false;
	private bool _gridSet = false;
	
	/// <summary>
	/// Icons pressed by SetTutorialItems; created only when the tutorial is shown, so it stays null
	/// otherwise.
	/// </summary>
	private List<GameObject> _SMs;

	ItemBase _currentItem;

	/// <summary>
	/// Assigning Mode always reruns SetLocal so the titles follow the section.
	/// </summary>
	public int Mode {
		get { return _mode; }
		set { 
			_mode = value; 
			SetLocal();
		}
	}

	void OnLocalize(Localization loc) {
		SetLocal();
	}

	void SetLocal() {
		UILocalize title = Title.gameObject.GetComponent<UILocalize>();
		UILocalize desc = TitleDescription.gameObject.GetComponent<UILocalize>();
		if(Mode == -1) {
			title.key = "BOOSTERS";
			desc.key = "BOOSTERS_DESC";
		} else {
			title.key = "SPECIAL_MOVES_AND_POWER";
			desc.key = "SPECIAL_MOVES_AND_POWER_DESC";
			// In the tutorial, entering any non-booster mode swaps the step-three hint for step
			// four.
			if(_showingTutorial) {
				Step003Lbl.SetActive(false);
				Step004Lbl.SetActive(true);
			}
		}
		
		title.Localize();
		desc.Localize();

		// Re-translates the last selected item's name and description, so a language change also
		// updates the detail labels.
		if(_currentItem != null) {
			IconLabel.text = Localization.instance.Get(_currentItem.Name);
			IconDescription.text = Localization.instance.Get(_currentItem.Description);
		}
	}

	void Start () {
		_itemManager = GameObject.FindObjectOfType<ItemManager>();
		_userManager = GameObject.FindObjectOfType<UserManager>();
		_database = GameObject.FindObjectOfType<Database>();
	}

	void Update () {
		if(_userManager == null) {
			_userManager = GameObject.FindObjectOfType<UserManager>();
		}

		//Wait for the user manager to be ready before checking flags.
		if(_userManager == null || !_userManager.IsReady) {
			return;
		}

		// The tutorial check runs once and before the grid population below, because the populate
		// coroutines read _showingTutorial and add to _SMs.
		if(_userManager.IsReady && !_checkedForTutorial) {
			_checkedForTutorial = true;

			if(!_userManager.GetFlagValue(UserFlag.TutorialP2Complete)) {
				_showingTutorial = true;
				_SMs = new List<GameObject>();
				Step002Lbl.SetActive(false);
				Step003Lbl.SetActive(true);
				TutorialLayer.SetActive(true);
			}
		}

		//Populate icon lists
		if(!_gridSet && _database != null) {
			// Runs once, since _gridSet is never cleared in this class.
			_gridSet = true;
			// Empties all six slot properties on the Database before the grids are filled.
			_database.BoosterB = _database.BoosterA = null;
			_database.SpecialD =  _database.SpecialC = _database.SpecialB = _database.SpecialA = null;
			if(Boosters == null) {
				StartCoroutine(PopulateBoosters());
			}
			
			// Moves and power-ups load together, so both categories must still be unset.
			if(Moves == null && PowerUps == null) {
				StartCoroutine(PopulateMovesAndPowerUps());
			}
		}
	}
	
	void OnEnable() {
		Backgrounds.SetBackgroundActive();
		// Goes through the setter, so SetLocal runs and the booster titles show on every enable.
		Mode = -1;

		BoostersCost = MovesCost = 0;
		// Slides the shared panel to its fourth offset, the negated width of its RefD widget.
		GameObject.FindObjectOfType<SharedManager>().TweenTo(SharedManager.Position.PositionD);

		if(_adManager == null) {
			_adManager = GameObject.FindObjectOfType<AdManager>();
		}

		if(_adManager != null) {
			_adManager.ShowAd(true);
		}
	}

	void OnDisable() {
		TutorialLayer.SetActive(false);
	}

	public void SetTutorialItems() {
		if(_showingTutorial) {
			// Sends OnPress(false) to the first two special moves and first two power-ups
			// collected during population.
			foreach(GameObject go in _SMs) {
				go.SendMessage("OnPress", false);
			}
		}
	}

	public bool EnoughCoinsForBoostes() {
		int cost = 0;
		BoostersToBuy = new List<ItemBase>();
		cost += AssesCost(_database.BoosterA, BoostersToBuy);
		cost += AssesCost(_database.BoosterB, BoostersToBuy);
		// Stored so EnoughCoinsForMoves can check boosters and moves together.
		BoostersCost = cost;
		return _itemManager.SimulatePurchase(BoostersCost);
	}

	public bool EnoughCoinsForMoves() {
		int cost = 0;
		MovesToBuy = new List<ItemBase>();
		cost += AssesCost(_database.SpecialA, MovesToBuy);
		cost += AssesCost(_database.SpecialB, MovesToBuy);
		cost += AssesCost(_database.SpecialC, MovesToBuy);
		cost += AssesCost(_database.SpecialD, MovesToBuy);
		MovesCost = cost;
		// Checks the combined total, relying on BoostersCost from the last EnoughCoinsForBoostes
		// call or the zero set in OnEnable; e.g. boosters 50 plus moves 30 and 40 simulates a
		// purchase of 120.
		return _itemManager.SimulatePurchase(BoostersCost + MovesCost);
	}

	int AssesCost(ItemBase item, List<ItemBase> target) {
		// Returns 0 for an empty slot or an item with a positive inventory count; otherwise the
		// item is queued in target and its Price counts toward the total.
		if (item != null) {
			if (_database.User.InventoryItems.ContainsKey(item.Id) && _database.User.InventoryItems[item.Id] > 0) {
				return 0;
			}
			target.Add(item);
			return item.Price;
		}
		return 0;
	}
	
	public void GoBack() {
		// Returns to quick match when Database.uiQuickMatch is set, as QuickMatchManager.OnEnable
		// does, and otherwise to the campaign screen.
		if(_database.uiQuickMatch) {
			quickMatch.SetActive(true);
		} else {
			campaign.SetActive(true);
		}
		gameObject.SetActive(false);
	}
	
	public void GoToVs() {

		vsScreen.SetActive(true);
		gameObject.SetActive(false);
		HUD.SetActive(false);
	}
	
	private IEnumerator PopulateBoosters() {
		yield return new WaitForEndOfFrame();
		
		Boosters = _itemManager.GetItemCatagory(ItemManager.Section.Boosters);
		// Sorts the catalog list in place, so the grid follows ItemBase's ordering.
		Boosters.Items.Sort();

		int i = 0;
		foreach(ItemBase item in Boosters.Items) {
			GameObject icon = (GameObject)Object.Instantiate(IconTemplate);
			icon.transform.parent = BoostersGrid.transform;
			// Resets local scale after reparenting, since assigning transform.parent keeps the
			// world scale.
			icon.transform.localScale = new Vector3(1f, 1f, 1f);
			icon.GetComponent<IconConfig>().datasource = item;
			icon.GetComponent<IconConfig>().Manager = this;
			icon.GetComponent<IconConfig>().init();
			// During the tutorial the first two boosters are pressed right away, while move icons
			// are kept for SetTutorialItems.
			if(_showingTutorial && i < 2) {
				icon.SendMessage("OnPress", false);
				i++;
			}
		}
		
		BoostersGrid.Reposition();
	}
	
	private IEnumerator PopulateMovesAndPowerUps() {
		yield return new WaitForEndOfFrame();
		
		Moves = _itemManager.GetItemCatagory(ItemManager.Section.SpecialMoves);
		Moves.Items.Sort();
		
		PowerUps = _itemManager.GetItemCatagory(ItemManager.Section.PowerUps);
		PowerUps.Items.Sort();

		int i = 0;
		foreach(ItemBase item in Moves.Items) {
			GameObject icon = (GameObject)Object.Instantiate(IconTemplate);
			icon.transform.parent = MovesGrid.transform;
			icon.transform.localScale = new Vector3(1f, 1f, 1f);
			icon.GetComponent<IconConfig>().datasource = item;
			icon.GetComponent<IconConfig>().Manager = this;
			icon.GetComponent<IconConfig>().init();
			if(_showingTutorial && i < 2) {
				_SMs.Add(icon);
				i++;
			}
		}

		// Moves and power-ups share MovesGrid; i is reset between them so two of each are
		// collected.
		i = 0;
		foreach(ItemBase item in PowerUps.Items) {
			GameObject icon = (GameObject)Object.Instantiate(IconTemplate);
			icon.transform.parent = MovesGrid.transform;
			icon.transform.localScale = new Vector3(1f, 1f, 1f);
			icon.GetComponent<IconConfig>().datasource = item;
			icon.GetComponent<IconConfig>().Manager = this;
			icon.GetComponent<IconConfig>().init();
			if(_showingTutorial && i < 2) {
				_SMs.Add(icon);
				i++;
			}
		}
		
		MovesGrid.Reposition();
	}
	
	public void SetBooster(IconConfig item) {
		// Fills the first slot that accepts the item, or empties the slot already holding it; e.g.
		// with X in BoosterA, tapping Y puts Y in BoosterB and tapping X again clears BoosterA.
		if(Mode == -1) {
			if(ToggleSlot(BoosterSlotA.GetComponent<SelectedItem>(), item, "BoosterA")) {
				UpdateLabels(item.datasource);
			} else {
				ToggleSlot(BoosterSlotB.GetComponent<SelectedItem>(), item, "BoosterB");
				UpdateLabels(item.datasource);
			}
		} else {
			if(ToggleSlot(MovesSlotA.GetComponent<SelectedItem>(), item, "SpecialA")) {
				UpdateLabels(item.datasource);
			} else if(ToggleSlot(MovesSlotB.GetComponent<SelectedItem>(), item, "SpecialB")) {
				UpdateLabels(item.datasource);
			} else if(ToggleSlot(MovesSlotC.GetComponent<SelectedItem>(), item, "SpecialC")) {
				UpdateLabels(item.datasource);
			} else {
				// The last slot's result is ignored, so when all slots are full the item only
				// updates the labels.
				ToggleSlot(MovesSlotD.GetComponent<SelectedItem>(), item, "SpecialD");
				UpdateLabels(item.datasource);
			}
		}
	}
	
	public bool ToggleSlot(SelectedItem slot, IconConfig item, string prop) {
		// Fills an empty slot only with an inactive item, so one icon cannot occupy two slots;
		// returns false when the slot holds a different item.
		if(slot.Selected == null && !item.Active) {
			item.Active = true;
			slot.Selected = item;
			// prop must exactly name a public property of Database, because it is resolved by
			// reflection at run time.
			_database.GetType().GetProperty(prop).SetValue(_database, item.datasource, null);
			return true;
		} else if(slot.Selected == item) {
			slot.Selected = null;
			item.Active = false;
			_database.GetType().GetProperty(prop).SetValue(_database, null, null);
			return true;
		}
		return false;
	}
	
	private void UpdateLabels(ItemBase item) {
		_currentItem = item;
		SetLocal();
	}
	
	public void PromptToBuyCoins() {
		CoinsView.SetActive(true);
		if(Mode == -1) {
			// OnClose clears the slots of the section showing when the popup opened.
			CoinsView.GetComponent<BuyCoinsPopUpManager>().OnClose = CancelBuyCoinsForBoosters;
		} else {
			CoinsView.GetComponent<BuyCoinsPopUpManager>().OnClose = CancelBuyCoinsForMoves;
		}
	}
	
	public void CancelBuyCoinsForBoosters() {
		if(BoosterSlotA.GetComponent<SelectedItem>().Selected != null) {
			// Passing the slot's own item takes ToggleSlot's removal branch, emptying both the
			// slot and its Database property.
			ToggleSlot(BoosterSlotA.GetComponent<SelectedItem>(), BoosterSlotA.GetComponent<SelectedItem>().Selected, "BoosterA");
		}
		if(BoosterSlotB.GetComponent<SelectedItem>().Selected != null) {
			ToggleSlot(BoosterSlotB.GetComponent<SelectedItem>(), BoosterSlotB.GetComponent<SelectedItem>().Selected, "BoosterB");
		}
	}
	
	public void CancelBuyCoinsForMoves() {
		if(MovesSlotA.GetComponent<SelectedItem>().Selected != null) {
			ToggleSlot(MovesSlotA.GetComponent<SelectedItem>(), MovesSlotA.GetComponent<SelectedItem>().Selected, "SpecialA");
		}
		if(MovesSlotB.GetComponent<SelectedItem>().Selected != null) {
			ToggleSlot(MovesSlotB.GetComponent<SelectedItem>(), MovesSlotB.GetComponent<SelectedItem>().Selected, "SpecialB");
		}
		if(MovesSlotC.GetComponent<SelectedItem>().Selected != null) {
			ToggleSlot(MovesSlotC.GetComponent<SelectedItem>(), MovesSlotC.GetComponent<SelectedItem>().Selected, "SpecialC");
		}
		if(MovesSlotD.GetComponent<SelectedItem>().Selected != null) {
			ToggleSlot(MovesSlotD.GetComponent<SelectedItem>(), MovesSlotD.GetComponent<SelectedItem>().Selected, "SpecialD");
		}
	}
	
	public void BuyItems() {
		// Uses the lists built by the last EnoughCoins calls; they are null until those methods
		// run.
		foreach(ItemBase item in BoostersToBuy) {
			_itemManager.BuyItem(ItemManager.Section.Boosters, item.Id, false);
		}
		
		foreach(ItemBase item in MovesToBuy) {
			_itemManager.BuyItem(ItemManager.Section.SpecialMoves, item.Id, false);
		}

		foreach(ItemBase item in MovesToBuy) {
			_itemManager.BuyItem(ItemManager.Section.PowerUps, item.Id, false);
		}

		_userManager.SaveUser();
	}

	public void SkipTutorialSecondPhase() {
		GameObject.FindObjectOfType<AnalyticsManager>().TutorialAction(AnalyticsManager.TUTORIAL_SKIP_IN_UI);
		TutorialLayer.SetActive(false);
		TutorialPartTwo.SetActive(false);
		//Save the part two AND part three flags cause they're dependent on each other.
		_userManager.AddUserFlag(UserFlag.TutorialP2Complete, true, false);
		_userManager.AddUserFlag(UserFlag.TutorialP3Complete, true, false);
		_userManager.AddUserFlag(UserFlag.TutorialComplete, true, true);
	}
}
