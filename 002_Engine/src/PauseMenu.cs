/*
 * Handles pause-menu actions for the running match. Restart reports the reset to analytics, as a
 * quick match or with the campaign level number depending on the Database flag, then presses the
 * pause button and restarts the match. BackToMain reports the level end, hides the ad banner and
 * force-ends the match. References are looked up on enable.
 */
using Assets.UI.Scripts;
using BallGame.Engine.Database;
using BallGame.Engine.Game;
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public PauseButton PauseButton;

    private Match _match;

    private AnalyticsManager _analyticsManager;

    private AdManager _adManager;

    void OnEnable()
    {
        if (_match == null)
        {
            _match = FindObjectOfType<Match>();
        }

        if (_analyticsManager == null)
        {
            _analyticsManager = FindObjectOfType<AnalyticsManager>();
        }

		if(_adManager == null)
		{
			_adManager = FindObjectOfType<AdManager>();
		}
    }

    public void Restart()
    {
        Database database = FindObjectOfType<Database>();
        if (_analyticsManager != null && database != null)
        {
            if (database.uiQuickMatch)
            {
                _analyticsManager.ResetLevel(null, true);
            }
            else
            {
                _analyticsManager.ResetLevel(database.SelectedCampaign.LevelNumber, false);
            }
        }

        PauseButton.OnPress(true);
        _match.RestartMatch();
    }

    public void BackToMain()
    {
        if (_analyticsManager != null)
        {
            _analyticsManager.EndLevel(null, true);
        }

		if(_adManager)
		{
			_adManager.HideBanner();
		}

        _match.ForceEndMatch();
    }
}
