using System.Collections;
using System.Collections.Generic;
using BallGame.Engine.Database;
using UnityEngine;
using Assets.UI.Scripts;

/// <summary>
/// Main manager - manages the main_menu screen.
/// </summary>
public class MainManager : MonoBehaviour
{
	/// <summary>
	/// The aditional rewards counter.
	/// </summary>
	public UILabel nextLevel;

	/// <summary>
	/// The coin label.
	/// </summary>
	public UILabel CoinsLabel;

	/// <summary>
	/// The coin label.
	/// </summary>
	public UILabel RewardBLabel;

	/// <summary>
	/// The extra reward label.
	/// </summary>
	public UILabel RewardBDetail;

	/// <summary>
	/// The reward b image.
	/// </summary>
	public UISprite RewardBImg;

	/// <summary>
	/// The coin label.
	/// </summary>
	public UILabel RewardCLabel;

	/// <summary>
	/// The extra reward label.
	/// </summary>
	public UILabel RewardCDetail;

	/// <summary>
	/// The reward c image.
	/// </summary>
	public UISprite RewardCImg;

	/// <summary>
	/// Reference to the background manager.
	/// </summary>
	public BackgroundManager BackgroundManager;

	/// <summary>
	/// The tutorial part one board.
	/// </summary>
	public GameObject TutorialPartOne;

	/// <summary>
	/// The tutorial part two object.
	/// </summary>
	public GameObject TutorialPartTwo;

	/// <summary>
	/// The tutorial part three board.
	/// </summary>
	public GameObject TutorialPartThree;

	/// <summary>
	/// The tutorial layer highlight screen.
	/// </summary>
	public GameObject TutorialLayer;

	/// <summary>
	/// The special offer screen.
	/// </summary>
	public GameObject SpecialOffer;

	/// <summary>
	/// guard the touch display.
	/// </summary>
	public GameObject TouchGuard;

	/// <summary>
	/// The buy double reward button.
	/// </summary>
	public GameObject DoubleBuyButton;

	// Private Variables
	private UserManager _userManager;
	private AnalyticsManager _analyticsManager;
	private ItemManager _itemManager;
	private AdManager _adManager;
	private Database _database;
	private int _currentLevel = -1;
	private bool _checkedForTutorial;
	private bool _showingOffer;
	
	// Use this for initialization
	void OnEnable()
	{
        BackgroundManager.ResetToDefault();

		if (_adManager == null)
		{
			_adManager = FindObjectOfType<AdManager>();
		}
        if (_adManager != null)
        {
        	_adManager.Sleep = false;
        }

		// delay the services until screen is fully displayed (slide down animation)
		StartCoroutine(DelayToEnd());
	}

	void OnDisable()
	{
		TutorialLayer.SetActive(false);
		ClosePartThree();
	}

	IEnumerator DelayToEnd()
	{
		yield return new WaitForEndOfFrame();
		FindObjectOfType<SharedManager>().TweenTo(SharedManager.Position.PositionA);

		yield return new WaitForSeconds(0.5f);

		if (_adManager == null)
		{
			_adManager = FindObjectOfType<AdManager>();
		}

		if (_adManager != null)
		{
			_adManager.HideBanner();
		}

		if (_adManager != null && !_showingOffer)
		{
			_adManager.ShowAd(false);
		}
	}
	
	void OnLocalize(Localization loc)
	{
		SetRewards();
	}

	// Update is called once per frame
	void Update()
	{
		#if UNITY_ANDROID
		if (_database != null && !_database.ActivePopup && Input.GetKeyUp(KeyCode.Escape))
		{
			Application.Quit();;
		}
		#endif
		
		if (_database == null)
		{
			_database = Database.FindObjectOfType<Database>();
		}

		// nullchecks

		if (_userManager == null)
		{
			_userManager = UserManager.FindObjectOfType<UserManager>();
		}

		if (_itemManager == null)
		{
			_itemManager = ItemManager.FindObjectOfType<ItemManager>();
		}

		if (_adManager == null)
		{
			_adManager = AdManager.FindObjectOfType<AdManager>();
		}

		// Analytics manager must be assigned.
		if (_analyticsManager == null)
		{
			_analyticsManager = AnalyticsManager.FindObjectOfType<AnalyticsManager>();
		}

		if (_userManager == null || !_userManager.IsReady || _itemManager == null || !_itemManager.IsReady)
		{
			return;
		}

		if (_userManager.Level == _currentLevel)
		{
			return;
		}

		_currentLevel = _userManager.Level;
		SetRewards();
		TutorialCheck();
		TouchGuard.SetActive(false);

		if (_userManager.GetPlayTime() >= 20 && !_userManager.GetFlagValue(UserFlag.MadeSpecialOffer))
		{
			_showingOffer = true;
			_userManager.AddUserFlag(UserFlag.MadeSpecialOffer, true);
			SpecialOffer.SetActive(true);
		}

		if (_userManager.GetFlagValue(UserFlag.MadeSpecialOffer) && _userManager.GetFlagValue(UserFlag.OfferDeclined) && !_userManager.GetFlagValue(UserFlag.DoublerOwned))
		{
			DoubleBuyButton.SetActive(true);
		}
	}

	private void TutorialCheck()
	{
		if (_userManager.IsReady && !_checkedForTutorial)
		{
			_checkedForTutorial = true;

			// we take large steps for phase 1, durings part one, part 2 it's fine grained
			if(!_userManager.GetFlagValue(UserFlag.TutorialP1Complete)) 
			{
				TutorialPartOne.SetActive(true);
			}
			else if (!_userManager.GetFlagValue(UserFlag.TutorialP2Complete))
			{
				_userManager.ResetTutorialPhase2settings();
				TutorialPartTwo.SetActive(true);
				TutorialLayer.SetActive(true);
				TouchGuard.SetActive(false);
			}
			else if (!_userManager.GetFlagValue(UserFlag.TutorialP3Complete))
			{
				TutorialPartThree.SetActive(true);
				TouchGuard.SetActive(false);
			}
		}
	}

	private void SetRewards()
	{
		// rewards
		nextLevel.text = Localization.instance.Get("LEVEL UNLOCKS", (_userManager.Level + 1).ToString());
		var reward = _userManager.GetRewardsForLevel(_currentLevel + 1);

		if (reward != null && reward.Count == 3)
		{
			int coinsReward = reward[0].RewardValue;
			Engine.Database.Items.ItemBase itemRewardA = _itemManager.GetItem(reward[1].RewardId);
			Engine.Database.Items.ItemBase itemRewardB = _itemManager.GetItem(reward[2].RewardId);

			CoinsLabel.text = Localization.instance.Get("PLUS COINS", coinsReward.ToString());
			RewardBDetail.text = Localization.instance.Get(itemRewardA.Name);
			RewardBImg.spriteName = itemRewardA.Icon.Texture;
			RewardCDetail.text = Localization.instance.Get(itemRewardB.Name);
			RewardCImg.spriteName = itemRewardB.Icon.Texture;
		}
	}

	/// <summary>
	/// Completes the tutorial.
	/// </summary>
	public void ClosePartThree()
	{
		if (_userManager.GetFlagValue(UserFlag.TutorialP2Complete))
		{
			TutorialPartThree.SetActive(false);
			_userManager.AddUserFlag(UserFlag.TutorialP3Complete, true, false);
			_userManager.AddUserFlag(UserFlag.TutorialComplete, true);
		}
	}

	/// <summary>
	/// Shows the double buy button.
	/// </summary>
	public void ShowDoubleBuyButton()
	{
		DoubleBuyButton.SetActive(true);
	}

	/// <summary>
	/// Shows the offer wall.
	/// </summary>
	public void ShowOfferWall()
	{
		if (_adManager)
		{
			_adManager.ShowOfferWall();
		}
	}

	/// <summary>
	/// Skips the start tutorial.
	/// </summary>
	public void SkipStart()
	{
		if (_analyticsManager != null)
		{
			_analyticsManager.TutorialAction(AnalyticsManager.TUTORIAL_SKIP_START);
		}

		TutorialPartOne.SetActive(false);
		_userManager.AddUserFlag(UserFlag.TutorialP1Complete, true);
		_checkedForTutorial = false;
		TutorialCheck();
	}

	/// <summary>
	/// Skips the phase 2 and partthree tutorial.
	/// </summary>
	public void SkipTutorialSecondPhase()
	{
		if (_analyticsManager != null)
		{
			_analyticsManager.TutorialAction(AnalyticsManager.TUTORIAL_SKIP_IN_UI);
		}

		TutorialLayer.SetActive(false);
		TutorialPartTwo.SetActive(false);
		_userManager.AddUserFlag(UserFlag.TutorialP2Complete, true, false);
		_userManager.AddUserFlag(UserFlag.TutorialP3Complete, true, false);
		_userManager.AddUserFlag(UserFlag.TutorialComplete, true);
	}
}
