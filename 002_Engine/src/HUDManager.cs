/*
 * Refreshes the player HUD every frame once the UserManager reports ready: coins, XP bar and text,
 * localized level, team icon and name. It keeps looking up the UserManager and AdManager until
 * they are found, and hides the free-coins button when ads are off.
 */
using BallGame.Engine.Database;
using UnityEngine;

public class HUDManager : MonoBehaviour 
{
	public UILabel teamName;
	public UILabel money;
	public UILabel level;
	public UILabel xp;
	public UISlider ProgressBar;
	public UISprite TeamIcon;
    public GameObject FreeCoinsButton;

    private UserManager _userManager;

    private AdManager _adManager;

	void Update () 
	{
		if (_userManager == null)
        {
            _userManager = FindObjectOfType<UserManager>();
        }

        if (_adManager == null)
        {
            _adManager = FindObjectOfType<AdManager>();
        }

		if(_userManager != null && _userManager.IsReady)
		{
			money.text = _userManager.Coins.ToString();
			ProgressBar.value = _userManager.XPPercent;
			// Example: XPCurrent 40 and XPTop 100 show as "40/100".
			xp.text = _userManager.XPCurrent + "/" + _userManager.XPTop;

            SetLocal();

            TeamIcon.spriteName = _userManager.GetUserIcon();
			teamName.text = _userManager.GetTeamName();
		}

	    if (_adManager != null && _adManager.AdsOff)
	    {
	        FreeCoinsButton.SetActive(false);
	    }
    }

    /// <summary>
    /// Re-applies the level text when the language changes.
    /// </summary>
    void OnLocalize (Localization loc) { SetLocal(); }
    private void SetLocal()
    {
        level.text = Localization.instance.Get("LEVEL", _userManager.Level.ToString());
    }

    public void ShowOfferWall()
    {
        if (_adManager != null)
        {
            _adManager.ShowOfferWall();
        }
    }
}
