/*
 * One level tile of a campaign section, made from CampaignSectionManager's LevelTemplate.
 * SetCampaign shows the level's icon, name and number. A level is open once the player's saved
 * campaigns hold it (the first level at the start, each next one when the one before is won);
 * until then Locked is shown and clicks do nothing. Stars show how many of the level's
 * sub-objectives the player has met. Clicking an open tile sets the level up as the next game,
 * with the current match length, and moves the campaign screen on to the next page.
 */
using BallGame.Engine.Database;
using Engine.Game.Soccer.Engine.Database;
using GameCenter.Client.Commands;
using UnityEngine;

public class CampaignLevel : MonoBehaviour
{
	public UISprite Icon;
	public UILabel NameLabel;
	public UILabel NumberLabel;
	public GameObject Locked;
	public GameObject[] Stars;

	private Campaign _campaign;
	private Database _database;
	private bool _open;

	public void SetCampaign(Campaign campaign)
	{
		_campaign = campaign;
		_database = FindObjectOfType<Database>();

		CampaignProto progress = null;
		if (_database.User.Campaigns != null)
		{
			_database.User.Campaigns.TryGetValue(campaign.Id, out progress);
		}
		_open = progress != null;

		int met = progress != null && progress.SubObjectives != null ? progress.SubObjectives.Count : 0;

		if (Icon != null)
		{
			Icon.spriteName = campaign.Icon.Texture;
		}
		if (NumberLabel != null)
		{
			NumberLabel.text = campaign.LevelNumber;
		}
		if (Locked != null)
		{
			Locked.SetActive(!_open);
		}
		if (Stars != null)
		{
			for (int i = 0; i < Stars.Length; i++)
			{
				Stars[i].SetActive(i < met);
			}
		}

		SetLocal();
	}

	void OnLocalize(Localization loc)
	{
		SetLocal();
	}

	private void SetLocal()
	{
		if (NameLabel != null && _campaign != null)
		{
			NameLabel.text = Localization.instance.Get(_campaign.DisplayName);
		}
	}

	void OnClick()
	{
		if (!_open)
		{
			return;
		}

		_database.SetUpNextGame(_campaign, _database.TotalGameTime);
		FindObjectOfType<CampaignManager>().NextPage();
	}
}
