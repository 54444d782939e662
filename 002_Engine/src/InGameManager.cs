using UnityEngine;
using System.Collections.Generic;
using Assets.UI.Scripts;

/// <summary>
/// Main in-game manager - used to display team icons/scores and the match time.
/// </summary>
public class InGameManager : MonoBehaviour
{
	/// <summary>
	/// Team A Score.
	/// </summary>
	public UILabel Team0Score;

	/// <summary>
	/// Team A icon.
	/// </summary>
	public UISprite Team0Icon;

	/// <summary>
	/// Team A name.
	/// </summary>
	public UILabel Team0Name;

	/// <summary>
	/// Team B score.
	/// </summary>
	public UILabel Team1Score;

	/// <summary>
	/// Team B icon.
	/// </summary>
	public UISprite Team1Icon;

	/// <summary>
	/// Team B name.
	/// </summary>
	public UILabel Team1Name;

	/// <summary>
	/// The first half indicator.
	/// </summary>
	public UISprite FirstHalphBar;

	/// <summary>
	/// The second half indicator.
	/// </summary>
	public UISprite SecondHalfBar;

	/// <summary>
	/// Match time label.
	/// </summary>
	public UILabel MatchTime;

	/// <summary>
	/// Booster icon A.
	/// </summary>
	public UISprite BoosterA;

	/// <summary>
	/// Booster icon B.
	/// </summary>
	public UISprite BoosterB;

	/// <summary>
	/// Moved icon A.
	/// </summary>
	public UISprite MoveA;

	/// <summary>
	/// Moved icon B.
	/// </summary>
	public UISprite MoveB;

	/// <summary>
	/// Moved icon C.
	/// </summary>
	public UISprite MoveC;

	/// <summary>
	/// Moved icon D.
	/// </summary>
	public UISprite MoveD;

	// Private Variables
	private BallGame.Engine.Game.Match _match;
	private bool _bannerSet;
	private bool _boostersSet;
	private bool _movesSet;
	private bool _iconSet;
	private bool _myTeamSet;
	private bool _callBackSet;
	private bool _noMoreUpdate;
	private UserManager _userManager;
	private AdManager _adManager;
	private GameManager _gameManager;

	private float _deltaTime;
	private float _deltaDefault;
	private float _timerWidth = 187f;

	void OnEnable()
	{
		_deltaDefault = 0.25f;
		_deltaTime = _deltaDefault;
	}

	void Awake()
	{
		if (_userManager == null)
		{
			_userManager = UserManager.FindObjectOfType<UserManager>();
		}

		if (_adManager == null)
		{
			_adManager = AdManager.FindObjectOfType<AdManager>();
		}

		Team0Icon.spriteName = null;
		Team0Name.text = string.Empty;
		Team1Icon.spriteName = null;
		Team1Name.text = string.Empty;
	}

	void Update()
	{
		if (_noMoreUpdate)
		{
			return;
		}

		if (_match == null)
		{
			_match = BallGame.Engine.Game.Match.FindObjectOfType<BallGame.Engine.Game.Match>();
			return;
		}

		if (_match.MatchResult == null)
		{
			return;
		}

		if (!_callBackSet && _match != null)
		{
			_callBackSet = true;
			_match.ScoreAction = UpdateScore;
		}

		if (_gameManager == null)
		{
			_gameManager = GameManager.FindObjectOfType<GameManager>();
		}

		// don't show a banner until the main tutorial is done.
		if (!_bannerSet && _adManager != null && _gameManager != null && _gameManager.CanShowBanner)
		{
			_bannerSet = true;
			_adManager.ShowBannerTop();
		}

		// waiting for match to initialise
		if (!_iconSet)
		{
			if (_match.Database.SelectedCampaign != null && !string.IsNullOrEmpty(_match.Database.SelectedCampaign.TeamId))
			{
				if (Team1Icon.spriteName != _match.Database.GetTeamData(_match.Database.SelectedCampaign.TeamId).Icon)
				{
					Team1Icon.spriteName = _match.Database.GetTeamData(_match.Database.SelectedCampaign.TeamId).Icon;
				}

				if (Team1Name.text != _match.Database.GetTeamData(_match.Database.SelectedCampaign.TeamId).Name)
				{
					Team1Name.text = Localization.instance.Get(_match.Database.GetTeamData(_match.Database.SelectedCampaign.TeamId).Name);
				}
			}
			else
			{
				if (_match.TeamTwo != null && _match.TeamTwo.Data != null)
				{
					if (Team1Icon.spriteName != _match.TeamTwo.Data.Icon)
					{
						Team1Icon.spriteName = _match.TeamTwo.Data.Icon;
					}

					if (Team1Name.text != _match.TeamTwo.Data.Name)
					{
						Team1Name.text = Localization.instance.Get(_match.TeamTwo.Data.Name);
					}
				}
			}

			_iconSet = true;
		}

		if (!_myTeamSet && _userManager != null)
		{
			Team0Icon.spriteName = _userManager.GetUserIcon();
			Team0Name.text = _userManager.GetTeamName();
			_myTeamSet = true;
		}

		// set icons for Boosters and Moves
		if (_match.Database == null)
		{
			return;
		}

		if (!_boostersSet)
		{
			_boostersSet = true;
			SetIcon(BoosterA, _match.Database.BoosterA);
			SetIcon(BoosterB, _match.Database.BoosterB);
		}

		if (!_movesSet)
		{
			_movesSet = true;
			SetIcon(MoveA, _match.Database.SpecialA);
			SetIcon(MoveB, _match.Database.SpecialB);
			SetIcon(MoveC, _match.Database.SpecialC);
			SetIcon(MoveD, _match.Database.SpecialD);
		}

		// are we done?
		if (_movesSet && _boostersSet && _myTeamSet && _iconSet && _bannerSet && _callBackSet)
		{
			_noMoreUpdate = true;
		}
	}

	void FixedUpdate()
	{
		// standard updates can be slower for timers etc.
		if (_match == null || _match.Database == null)
		{
			return;
		}

		_deltaTime -= Time.fixedDeltaTime;

		if (_deltaTime <= 0f)
		{
			// 5400sec per full starting counter
			float multiplier = 5400f / _match.Database.TotalGameTime;

			if (_match.Database.TotalGameTime == _match.GameTimeCountDown)
			{
				return;
			}

			System.TimeSpan result = System.TimeSpan.FromSeconds
			                         ((_match.Database.TotalGameTime - _match.GameTimeCountDown) * multiplier);
			int min = (result.Hours * 60) + result.Minutes;

			MatchTime.text = string.Format("{0:D2}:{1:D2}", min, result.Seconds);
			_deltaTime = _deltaDefault;
		}
	}

	/// <summary>
	/// Updates the score.
	/// </summary>
	public void UpdateScore(int player1, int player2)
	{
		Team0Score.text = player1.ToString();
		Team1Score.text = player2.ToString();
	}

	private void SetIcon(UISprite target, Engine.Database.Items.ItemBase item)
	{
		if (item == null)
		{
			target.spriteName = "alpha";
		}
		else
		{
			target.spriteName = item.Icon.Texture;
		}
	}

	/// <summary>
	/// Resets timer.
	/// </summary>
	public void GameReset()
	{
		StartCoroutine(ResetTime());
	}
	/// <summary>
	/// Resets timer.
	/// </summary>
	public void ExtraHalfReset()
	{
		MatchTime.text = _match.Database.TotalGameTime.ToString();
	}

	public System.Collections.IEnumerator ResetTime()
	{
		yield return new WaitForSeconds(0.1f);
		Team0Score.text = _match.MatchResult.PlayerOneStats.Goals.Count.ToString();
		Team1Score.text = _match.MatchResult.PlayerTwoStats.Goals.Count.ToString();
		MatchTime.text = "00:00";
	}
}
