/*
 * Shows the versus screen before a match: player and opponent crests, the level number, and the
 * three sub-objectives, with a green tick on each one already achieved. It also animates dots
 * while counting down to loading the match scene. OnEnable starts the countdown, clears purchase
 * events and puts ads to sleep. Update waits for a ready user manager and then refreshes the
 * display every frame. On the first ready frame, if part two of the tutorial is not complete, it
 * swaps in the step-five label and the backgrounds.
 */
using UnityEngine;
using System.Collections;

using BallGame.Engine.Database;

using GameCenter.Client.Commands;
using static Engine.Game.Soccer.Engine.Database.Campaign;

using System.Collections.Generic;

using System.Linq;
public class VSManager : MonoBehaviour
{
    public UILabel countDownLbl;
	public GameObject Backgrounds;

	public GameObject Step004Lbl;
	public GameObject Step005Lbl;

	public GameObject FootyBox;

	public UISprite PlayerCrest;
	public UISprite AiCrest;

	public UISprite FootyIconA;
	public UILabel FootyLblA;

	public UISprite FootyIconB;
	public UILabel FootyLblB;

	public UISprite FootyIconC;
	public UILabel FootyLblC;

	public UILabel LevelLbl;
	
	
    private int dotIndex;
    private string[] dots = new string []{".","..","...","...."};
    /// <summary>
    /// Seconds left. Each countdown tick takes off 0.5.
    /// </summary>
    private float time = 7;
	
    private Database _database;
	private UserManager _userManager;
	private bool _checkedForTutorial;
	

    void OnEnable()
    {
        _database = FindObjectOfType<Database>();
        countDownLbl.text = string.Empty;
        StartCoroutine(CountDown(false));
		
		IAPBase iap = FindObjectOfType<IAPBase>();
		if(iap != null)
			iap.clearEvents();
		
		AdManager adManager = FindObjectOfType<AdManager>();
		
		if(adManager != null)
			adManager.Sleep = true;
    }

    void Update()
    {
		if(_userManager == null)
		{
			_userManager = FindObjectOfType<UserManager>();
		}
		
		if(_userManager == null)
		{
			return;
		}
		if(!_userManager.IsReady)
		{
			return;
		}
		
		PlayerCrest.spriteName = _userManager.GetUserIcon();
		
		// An empty TeamId falls back to a fixed crest sprite instead of a team lookup.
		if(_database.SelectedCampaign.TeamId.Length > 0)
		{
			AiCrest.spriteName = _database.GetTeamData(_database.SelectedCampaign.TeamId).Icon;
		}
		else 
		{
			AiCrest.spriteName = "crest_19";
		}
		
		LevelLbl.text = _database.SelectedCampaign.LevelNumber;
		
		// _checkedForTutorial applies the tutorial swap only once, so later frames leave those
		// objects alone.
		if(_userManager.IsReady && !_checkedForTutorial)
		{
			_checkedForTutorial = true;
			
			if(!_userManager.GetFlagValue(UserFlag.TutorialP2Complete))
			{
				Step004Lbl.SetActive(false);
				Step005Lbl.SetActive(true);
				Backgrounds.SetActive(true);
			}
		}
		
		// Quick matches, or having no selected campaign, hide the objectives box.
		if(_database != null && !_database.uiQuickMatch && _database.SelectedCampaign != null)
		{
			
			
			// Exactly indices 0 to 2 are read, so the campaign must have at least three
			// objectives.
			List<ObjectiveEntry> SubObjectives = _database.SelectedCampaign.Objectives;
			
			FootyLblA.text = Localization.instance.Get(_database.GetObjective(SubObjectives[0].ObjectiveId).name);
			FootyLblB.text = Localization.instance.Get(_database.GetObjective(SubObjectives[1].ObjectiveId).name);			
			FootyLblC.text = Localization.instance.Get(_database.GetObjective(SubObjectives[2].ObjectiveId).name);
			
			// The user's progress record is found by campaign id. Any objective id in its
			// SubObjectives gets a green tick.
			CampaignProto campaign = _database.User.Campaigns[_database.SelectedCampaign.Id];
			
			if(campaign.SubObjectives != null)
			{
				if(campaign.SubObjectives.Contains(SubObjectives[0].ObjectiveId))
				{
					FootyIconA.spriteName = "tickGreen";
				}
				
				if(campaign.SubObjectives.Contains(SubObjectives[1].ObjectiveId))
				{
					FootyIconB.spriteName = "tickGreen";
				}
				
				if(campaign.SubObjectives.Contains(SubObjectives[2].ObjectiveId))
				{
					FootyIconC.spriteName = "tickGreen";
				}
				
			}
			

		}
		else
		{
			FootyBox.SetActive(false);
		}
    }

    /// <summary>
    /// Each tick waits 0.5 s and takes 0.5 off time. Starting from 7, time first drops below 2 on
    /// the eleventh tick (1.5, after 5.5 s), and the load starts then. Passing nextLoop on means
    /// the load runs once while the dots keep cycling.
    /// </summary>
    private IEnumerator CountDown(bool launch)
    {
        yield return new WaitForSeconds(0.5F);
        bool nextLoop = launch;
        time -= 0.5F;

        if (time < 2 && !nextLoop)
        {
            nextLoop = true;
			AnalyticsManager am = FindObjectOfType<AnalyticsManager>();
            // Quick matches load their scene name directly and report their difficulty. Campaign
            // levels map their scene name through GetSceneById.
            if (_database.SelectedCampaign is QuickMatch)
            {

				if(am != null)
				{
					am.PlayQuickMatch(_database.SelectedCampaign.SceneName, _database.TotalGameTime.ToString(), (_database.SelectedCampaign as QuickMatch).GetDifficulty());
				}


                Application.LoadLevel(_database.SelectedCampaign.SceneName);
            }
            else
            {
				if(am != null)
				{
                	am.PlayLevel(_database.SelectedCampaign.LevelNumber);
				}
                Application.LoadLevel(_database.GetSceneById(_database.SelectedCampaign.SceneName));
            }
        }

        countDownLbl.text = dots[dotIndex];
        dotIndex++;

        // The dot index wraps to 0 after the fourth entry, as on the welcome screen.
        if (dotIndex == dots.Count())
            dotIndex = 0;

        StartCoroutine(CountDown(nextLoop));
    }
}
