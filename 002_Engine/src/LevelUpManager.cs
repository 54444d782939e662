using UnityEngine;

/// <summary>
/// Level up manager.
/// </summary>
public class LevelUpManager : MonoBehaviour 
{
	/// <summary>
	/// The level label.
	/// </summary>
	public UILabel Level;

	/// <summary>
	/// The coin reward label.
	/// </summary>
	public UILabel CoinReward;

	/// <summary>
	/// Reward A.
	/// </summary>
	public UISprite RewardA;

	/// <summary>
	/// Reward B.
	/// </summary>
	public UISprite RewardB;

	/// <summary>
	/// Skill Reward Label A.
	/// </summary>
	public UILabel SkillOptionA;

	/// <summary>
	/// Skill reward label B.
	/// </summary>
	public UILabel SkillOptionB;

	/// <summary>
	/// Reprsents skill level A.
	/// </summary>
	public StatGrid SkillGridA;

	/// <summary>
	/// Represents skill level B.
	/// </summary>
	public StatGrid SkillGridB;

	// Private Variables
	private UserManager.Skill[] _skills;
	private int _skillAIndex;
	private int _skillBIndex;
	private int _coinsReward;
	private Engine.Database.Items.ItemBase _itemRewardA;
	private Engine.Database.Items.ItemBase _itemRewardB;
	private UserManager _userManager;
	private ItemManager _itemManager;
	private AnalyticsManager _analyticsManager;

	void Start() 
	{
		_skills = new UserManager.Skill[]{UserManager.Skill.Passing, UserManager.Skill.Defence, UserManager.Skill.Movement, UserManager.Skill.Attack};
	}

	/// <summary>
	/// Called from unity
	/// </summary>
	void OnEnable()
	{
		_userManager = FindObjectOfType<UserManager>();
		_itemManager = FindObjectOfType<ItemManager>();
		_analyticsManager = FindObjectOfType<AnalyticsManager>();

		FindObjectOfType<BallGame.Engine.Database.Database>().ActivePopup = true;

		var reward = _userManager.GetRewardsForLevel(0);

		if (reward != null && reward.Count == 3)
		{
			_coinsReward = reward[0].RewardValue;
			_itemRewardA = _itemManager.GetItem(reward[1].RewardId);
			_itemRewardB = _itemManager.GetItem(reward[2].RewardId);

			Level.text = _userManager.Level.ToString();
			CoinReward.text = "+" + _coinsReward;
			RewardA.spriteName = _itemRewardA.Icon.Texture;
			RewardB.spriteName = _itemRewardB.Icon.Texture;
		}
	}

	void OnDisable()
	{
		FindObjectOfType<BallGame.Engine.Database.Database>().ActivePopup = false;
	}

	/// <summary>
	/// Update the UI based on the skill entered
	/// </summary>
	public void UpdateSection()
	{
		_skillAIndex = _userManager.Level % 4;
		_skillBIndex = (_userManager.Level + 1) % 4;

		SkillOptionA.text = _userManager.GetSkillLabel(_skills[_skillAIndex]);
		SkillOptionB.text = _userManager.GetSkillLabel(_skills[_skillBIndex]);

		SkillGridA.Value = (int)_userManager.GetSkillValueBase(_skills[_skillAIndex]);
		SkillGridB.Value = (int)_userManager.GetSkillValueBase(_skills[_skillBIndex]);
	}

	/// <summary>
	/// Add a point to selected skill.
	/// </summary>
	public void AddPointToA()
	{
		Track();
		ApplySkillPoint(_skillAIndex);
	}

	/// <summary>
	/// Add a point to selected skill.
	/// </summary>
	public void AddPointToB()
	{
		Track();
		ApplySkillPoint(_skillBIndex);
	}

	/// <summary>
	/// This is executed after a player makes a choice
	/// </summary>
	private void Track()
	{
		BallGame.Engine.Database.Database database = FindObjectOfType<BallGame.Engine.Database.Database>();
		if (database.uiQuickMatch)
		{
			_analyticsManager.LevelUp(_userManager.Level.ToString(), "qm");
		}
		else
		{
			_analyticsManager.LevelUp(_userManager.Level.ToString(), database.SelectedCampaign != null ? database.SelectedCampaign.LevelNumber : string.Empty);
		}
	}

	/// <summary>
	/// Completes the level up, adding the point to the chosen skill.
	/// </summary>
	/// <param name="index">Skill index.</param>
	private void ApplySkillPoint(int index)
	{
		_userManager.CompleteLevelUp(_userManager.GetRewardsForLevel(0), _skills[index], true);
	}
}
