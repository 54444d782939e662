/*
 * Drives the campaign selection screen. On enable it clears the quick-match flag, asks for an ad,
 * and after a frame tweens the shared layout to PositionC; on Start it picks the default
 * difficulty section from the player's completion flags. Update waits for the UserManager to be
 * ready, shows the second tutorial step once if that part is unfinished, and routes the back key
 * to the back button only after the whole tutorial is done and no popup is open.
 */
using System;
using Assets.UI.Scripts;
using BallGame.Engine.Database;
using UnityEngine;
using System.Collections;

public class CampaignManager : MonoBehaviour
{ 
    public GameObject AmateurButton;

    public GameObject ProButton;

    public GameObject SuperstarButton;

    public GameObject LegendaryButton;

    public GameObject NextScreen;

    public GameObject Step001Lbl;

    public GameObject Step002Lbl;

    public GameObject TutorialLayer;

    public GameObject TutorialPartTwo;

    public GameObject BackButton;

    private Database _database;

    private UserManager _userManager;

    private AdManager _adManager;

    private AnalyticsManager _analyticsManager;

    /// <summary>
    /// Never reset, so the tutorial check runs only on the first ready frame of this component's
    /// lifetime.
    /// </summary>
    private bool _checkedForTutorial = false;

	void OnEnable () 
	{
	    if (_database == null)
	    {
	        _database = FindObjectOfType<Database>();
	    }

	    // Marks the next match as a campaign match; PauseMenu reads this flag to report restarts
	    // with the campaign level number.
	    _database.uiQuickMatch = false;

		if(_adManager == null)
		{
			_adManager = FindObjectOfType<AdManager>();
		}

		if(_adManager != null)
		{
			_adManager.ShowAd(true);
		}

		StartCoroutine(OnEnableAnimate());
	}

    void OnDisable()
    {
        // Because the one-time check in Update has already run, this component does not show the
        // layer again.
        TutorialLayer.SetActive(false);
    }

	void Start()
	{
		if(_analyticsManager == null)
    	{
        	_analyticsManager = FindObjectOfType<AnalyticsManager>();
    	}

    StartCoroutine(SetDefaultSection());
	}

    void Update()
    {
        if (_userManager == null)
        {
            _userManager = FindObjectOfType<UserManager>();
        }

        if (_userManager == null || !_userManager.IsReady)
        {
            return;
        }

        if(_userManager.IsReady && !_checkedForTutorial)
        {
            _checkedForTutorial = true;
            if (!_userManager.GetFlagValue(UserFlag.TutorialP2Complete))
            {
                Step001Lbl.SetActive(false);
                Step002Lbl.SetActive(true);
                TutorialLayer.SetActive(true);
            }
        }

	    if (_userManager.IsReady && 
            _userManager.GetFlagValue(UserFlag.TutorialComplete) &&
            _database != null &&
            !_database.ActivePopup &&
            Input.GetKeyUp(KeyCode.Escape))
	    {
	        BackButton.SendMessage("OnClick");
	    }
	}

    private IEnumerator SetDefaultSection()
    {
        if (_userManager == null)
        {
            _userManager = FindObjectOfType<UserManager>();
        }

		yield return new WaitForEndOfFrame();
        GameObject defaultSection = AmateurButton;
        String section = AnalyticsManager.SECTION_CAMPAIGN_AMATEUR;

        // The checks run in order and each later one overrides, so the highest completed tier
        // wins: with AmateurComplete and ProComplete set but not SuperstarComplete, Superstar is
        // chosen.
        if (_userManager.GetFlagValue(UserFlag.AmateurComplete))
        {
            defaultSection = ProButton;
            section = AnalyticsManager.SECTION_CAMPAIGN_PRO;
        }

        if (_userManager.GetFlagValue(UserFlag.ProComplete))
        {
            defaultSection = SuperstarButton;
            section = AnalyticsManager.SECTION_CAMPAIGN_SUPERSTAR;
        }

        if (_userManager.GetFlagValue(UserFlag.SuperstarComplete))
        {
            defaultSection = LegendaryButton;
            section = AnalyticsManager.SECTION_CAMPAIGN_LEGENDARY;
        }

        // Hover then click makes the chosen section button react as if the player had pointed at
        // and tapped it.
        defaultSection.SendMessage("OnHover", true);
        defaultSection.SendMessage("OnClick");

        if (_analyticsManager != null)
        {
            _analyticsManager.NavigatePage(AnalyticsManager.PAGE_CAMPAIGN, section);
        }
    }

    private IEnumerator OnEnableAnimate()
    {
        yield return new WaitForEndOfFrame();
        FindObjectOfType<SharedManager>().TweenTo(SharedManager.Position.PositionC);
    }

	public void NextPage()
    {
        NextScreen.SetActive(true);
        gameObject.SetActive(false);
    }

    public void SkipTutorialSecondPhase()
    {
        if (_analyticsManager != null)
        {
            _analyticsManager.TutorialAction(AnalyticsManager.TUTORIAL_SKIP_IN_UI);
        }

        TutorialLayer.SetActive(false);
        TutorialPartTwo.SetActive(false);
        // Marks both remaining tutorial parts and the whole tutorial complete; only the final call
        // passes true as the third argument.
        _userManager.AddUserFlag(UserFlag.TutorialP2Complete, true, false);
        _userManager.AddUserFlag(UserFlag.TutorialP3Complete, true, false);
        _userManager.AddUserFlag(UserFlag.TutorialComplete, true, true);
    }
}
