/*
 * Fills the team screen with the crest, name, level, XP bar, four stat grids with an overall
 * average, and a panel for the equipped kit. Update looks up the managers until it finds them.
 * Once the user manager is ready, it rewrites the crest, name, XP and labels every frame, but
 * computes the stats only once per enable. OnEnable clears that flag, sets up the kit panel and
 * moves the shared UI to position B. Escape clicks the back button when no popup is active.
 */
using UnityEngine;
using Engine.Database.Items;
using BallGame.Engine.Database;

public class TeamManager : MonoBehaviour
{

    public UISprite TeamIcon;

    public UILabel teamName;
    public UILabel level;

    public UILabel xp;
    public UISlider ProgressBar;

    public StatGrid Overall;
    public StatGrid Attack;
    public StatGrid Defence;
    public StatGrid Movement;
    public StatGrid Passing;

	public UISprite KitSprite;
	public UILabel KitStats;
	public UILabel NoKitLabel;

    public GameObject BackButton;

    private UserManager _userManager;
    private ItemManager _itemManager;
	private Database _database;
    private bool _statsSet;



    // Update is called once per frame
    void Update()
    {

		if(_database != null)
		{
			if(!_database.ActivePopup && Input.GetKeyUp(KeyCode.Escape))
			{
				BackButton.SendMessage("OnClick");
			}
		}

        if (_userManager == null)
        {
            _userManager = FindObjectOfType<UserManager>();
        }

        if (_itemManager == null)
        {
            _itemManager = FindObjectOfType<ItemManager>();
        }

        if (_userManager != null && _userManager.IsReady)
        {
            ProgressBar.value = _userManager.XPPercent;
            // XP shows as current over top, for example "40/100", next to the slider's percentage.
            xp.text = _userManager.XPCurrent + "/" + _userManager.XPTop;

			SetLocal();

            TeamIcon.spriteName = _userManager.GetUserIcon();
            teamName.text = _userManager.GetTeamName();

            // Stats are computed on the first ready frame after each enable, so they pick up the
            // kit equipped at that time.
            if (!_statsSet)
            {
                _statsSet = true;
                Wearable item = _itemManager.GetEquipedItem();
                // Each stat is the base user stat plus the kit's bonus, and attack takes the kit's
                // Shooting value.
                Defence.Value = (int)_userManager.GetUserStats().Defence + item.Defence;
                Attack.Value = (int)_userManager.GetUserStats().Attack + item.Shooting;
                Movement.Value = (int)_userManager.GetUserStats().Movement + item.Movement;
                Passing.Value = (int)_userManager.GetUserStats().Passing + item.Passing;
                // Integer average: grids at 10, 11, 12 and 12 give 45 / 4 = 11.
                Overall.Value = (Defence.Value + Attack.Value + Movement.Value + Passing.Value) / 4;
            }
        }
    }

	void OnEnable ()
	{
		if(_itemManager == null)
		{
			_itemManager = FindObjectOfType<ItemManager>();
		}

		if(_database == null)
		{
			_database = FindObjectOfType<Database>();
		}

		// Clearing the flag makes the next ready Update recompute the stats.
		_statsSet = false;

		Wearable kit = _itemManager.GetEquipedItem();

		// A kit with no icon texture counts as no kit: the label replaces the stats text and the
		// sprite is tinted black.
		if(kit.Icon.Texture == null)
		{
			NoKitLabel.gameObject.SetActive(true);
			KitStats.gameObject.SetActive(false);
			KitSprite.color = new Color(0, 0, 0,255);
        }
		else
		{
			NoKitLabel.gameObject.SetActive(false);
			KitStats.gameObject.SetActive(true);
			KitSprite.color = new Color(255, 255, 255,255);
			KitSprite.spriteName = kit.Icon.Texture;
		}
		SetLocal();

		FindObjectOfType<Assets.UI.Scripts.SharedManager>().TweenTo(Assets.UI.Scripts.SharedManager.Position.PositionB);	
	}
	
	void OnLocalize( Localization loc )
	{
		SetLocal();
	}
		
	private void SetLocal()
	{
		if (level != null && _userManager != null)
		{
			// The LEVEL string gets the level number as its only argument.
			level.text = Localization.instance.Get("LEVEL", new string[] {_userManager.Level.ToString()});
		}
		
		if (_itemManager != null)
		{
			Wearable kit = _itemManager.GetEquipedItem();
		if (kit.Icon.Texture != null)
		{
			// KIT_STATS takes its arguments in the order shooting, defence, movement, passing.
			KitStats.text = Localization.instance.Get("KIT_STATS", new string[] {kit.Shooting.ToString(), kit.Defence.ToString(), kit.Movement.ToString(), kit.Passing.ToString() });
		}
		}
	}

}
