using System;
using GameCenter.Client.Commands;
using UnityEngine;

/// <summary>
/// Match results manager.
/// </summary>
public class MatchResultsManager : MonoBehaviour
{
	/// <summary>
	/// the name of the next scene to load
	/// </summary>
	public string NextScene;

	#region Public Variables

	// side by side team information
	public UISprite TeamALogo;
	public UILabel TeamAName;
	public UILabel TeamAScore;

	public UISprite TeamBLogo;
	public UILabel TeamBName;
	public UILabel TeamBScore;

	// player stats (rewards)
	public UILabel StatGDCount;
	public UILabel StatGDCoins;
	public UILabel StatGDXP;

	public UILabel StatGSCount;
	public UILabel StatGSCoins;
	public UILabel StatGSXP;

	public UILabel StatMUCount;
	public UILabel StatMUCoins;
	public UILabel STatMUXP;

	public UILabel StatPCount;
	public UILabel StatPCoins;
	public UILabel StatPXP;

	public UILabel StatTCount;
	public UILabel StatTCoins;
	public UILabel StatTXP;

	public UILabel TotalCoins;
	public UILabel TotalXP;

	// footy matters
	public UISprite FootyAIcon;
	public UILabel FootyADescription;
	public UISprite FootyBIcon;
	public UILabel FootyBDescription;
	public UISprite FootyCIcon;
	public UILabel FootyCDescription;

	public UILabel CoinsReward;
	public UILabel XPReward;

	// Win/loose/draw
	public UILabel GameResult;

	// sections for hide/show
	public GameObject ResultsSection;
	public GameObject StatsSection;
	public GameObject ResultsButton;

	public GameObject DoublerA;
	public GameObject DoublerB;
	#endregion

	#region Private Variables
	private BallGame.Engine.Game.Match _match;
	private UserManager _userManager;
	private BallGame.Engine.Database.Database _database;
	private RewardsManager _rewardsManager;
	private AdManager _adManager;
	#endregion

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
	{
		_match = BallGame.Engine.Game.Match.FindObjectOfType<BallGame.Engine.Game.Match>();
		_userManager = UserManager.FindObjectOfType<UserManager>();
		_database = BallGame.Engine.Database.Database.FindObjectOfType<BallGame.Engine.Database.Database>();
		_rewardsManager = RewardsManager.FindObjectOfType<RewardsManager>();
		_rewardsManager.CalculateRewards();

		// calculate screen	
		_adManager = AdManager.FindObjectOfType<AdManager>();
		_adManager.ShowInterstitial = true;
		
		// DONT SHOW A BANNER ON THIS SCREEN
		
		// quick match - just hide the bottom part
		// side by side team information
		TeamALogo.spriteName = _userManager.GetUserIcon();
		
		
		if (_database.SelectedCampaign.TeamId.Length > 0)
		{
			TeamBLogo.spriteName = _database.GetTeamData(_database.SelectedCampaign.TeamId).Icon;
		}
		else
		{
			TeamBLogo.spriteName = "crest_19";
		}

		if (_database.uiQuickMatch)
		{
			ResultsSection.SetActive(false);
			StatsSection.SetActive(true);
			ResultsButton.SetActive(false);
		}
		
		if (!_userManager.GetFlagValue(UserFlag.TutorialP2Complete))
		{
			_userManager.AddUserFlag(UserFlag.TutorialP2Complete, true);
		}
		
		// Powerup owned - applies to next game only
		if (_userManager.GetFlagValue(UserFlag.DoublerOwned))
		{
			DoublerA.SetActive(true);
			DoublerB.SetActive(true);
		}
		
		GameResult.text = _rewardsManager.GetWinLabel();
		TeamAScore.text = _match.MatchResult.PlayerOneStats.Goals.Count.ToString();
		TeamBScore.text = _match.MatchResult.PlayerTwoStats.Goals.Count.ToString();

		// reward campaign
		if (!_database.uiQuickMatch)
		{
			if (_rewardsManager.WinStatus == RewardsManager.GameStatus.Victory)
			{
				_userManager.LevelCompleted(_rewardsManager.SubsCompleted, false);
			}
			
			var campaignObjectives = _database.SelectedCampaign.Objectives;
			FootyADescription.text = Localization.instance.Get(_database.GetObjective(campaignObjectives[0].ObjectiveId).Name);
			FootyBDescription.text = Localization.instance.Get(_database.GetObjective(campaignObjectives[1].ObjectiveId).Name);
			FootyCDescription.text = Localization.instance.Get(_database.GetObjective(campaignObjectives[2].ObjectiveId).Name);
			
			CampaignProto campaign = _database.User.Campaigns[_database.SelectedCampaign.Id];
			
			if (campaign.SubObjectives.Contains(campaignObjectives[0].ObjectiveId))
			{
				FootyAIcon.spriteName = "tickGreen";
			}
			if (campaign.SubObjectives.Contains(campaignObjectives[1].ObjectiveId))
			{
				FootyBIcon.spriteName = "tickGreen";
			}
			if (campaign.SubObjectives.Contains(campaignObjectives[2].ObjectiveId))
			{
				FootyCIcon.spriteName = "tickGreen";
			}
		}
		
		// stats
		
		StatGDCount.text = _rewardsManager.GoalsDefended.Count.ToString();
		StatGDCoins.text = _rewardsManager.GoalsDefended.Coins.ToString();
		StatGDXP.text = _rewardsManager.GoalsDefended.Xp.ToString();
		
		StatGSCount.text = _rewardsManager.GoalsScored.Count.ToString();
		StatGSCoins.text = _rewardsManager.GoalsScored.Coins.ToString();
		StatGSXP.text = _rewardsManager.GoalsScored.Xp.ToString();
		
		StatMUCount.text = _rewardsManager.MovesUsed.Count.ToString();
		StatMUCoins.text = _rewardsManager.MovesUsed.Coins.ToString();
		STatMUXP.text = _rewardsManager.MovesUsed.Xp.ToString();
		
		StatPCount.text = (_rewardsManager.Possesion.Count * 100).ToString("F") + "%";
		StatPCoins.text = _rewardsManager.Possesion.Coins.ToString();
		StatPXP.text = _rewardsManager.Possesion.Xp.ToString();
		
		StatTCount.text = _rewardsManager.Tackles.Count.ToString();
		StatTCoins.text = _rewardsManager.Tackles.Coins.ToString();
		StatTXP.text = _rewardsManager.Tackles.Xp.ToString();
		
		TotalCoins.text = _rewardsManager.RawTotals.Coins.ToString();
		TotalXP.text = _rewardsManager.RawTotals.Xp.ToString();
		
		CoinsReward.text = _rewardsManager.Totals.Coins.ToString();
		XPReward.text = _rewardsManager.Totals.Xp.ToString();

		// award the rewards, doubled when the doubler is owned
		if (_userManager.GetFlagValue(UserFlag.DoublerOwned))
		{
			_userManager.UpdateCoins(_rewardsManager.Totals.Coins * 2, false);
			_userManager.UpdateXp(_rewardsManager.Totals.Xp * 2, true);
		}
		else
		{
			_userManager.UpdateCoins(_rewardsManager.Totals.Coins, false);
			_userManager.UpdateXp(_rewardsManager.Totals.Xp, true);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		#if UNITY_ANDROID
		if (_database != null && !_database.ActivePopup && Input.GetKeyUp(KeyCode.Escape))
		{
			Continue();
		}
		#endif
	}

	public void Continue()
	{
		_adManager.HideBanner();
		Application.LoadLevel(NextScene);
	}
}
