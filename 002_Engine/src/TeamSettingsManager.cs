/*
 * Popup for editing the team crest and name. While enabled it sets the database's ActivePopup
 * flag, which the other screens check before reacting to Escape. On the first frame the user
 * manager is ready, it fills parallel lists of crest ids and sprite names, points both pickers at
 * the current crest's list position, and rebuilds the crest carousel. UpdateSelectedItem follows
 * the number picker, and UpdateTeamName saves the crest and any non-empty name, then closes the
 * popup.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class TeamSettingsManager : MonoBehaviour
{

    public IPSpritePicker Icon;
    public IPNumberPicker IndexPicker;

    public UISprite CurrentIcon;
    public UIInput TeamInput;

    public GameObject CloseButton;

    private UserManager _userManager;

    private bool _setDefault;
    private CrestDetail _crestDetails;

    private int _currentIndex;

	void OnEnable()
	{
		GameObject.FindObjectOfType<BallGame.Engine.Database.Database>().ActivePopup = true;
		
	}
	
	void OnDisable()
	{
		GameObject.FindObjectOfType<BallGame.Engine.Database.Database>().ActivePopup = false;
	}
	
    // Update is called once per frame
    void Update()
    {
        if (_userManager == null)
        {
            _userManager = FindObjectOfType<UserManager>();
        }


		if(_userManager != null && _userManager.IsReady)
		{
			if(_userManager.GetFlagValue(UserFlag.TutorialComplete))
			{
				// Escape closes the popup only after the tutorial is complete, so a first-time
				// player can't skip naming the team.
				if(Input.GetKeyUp(KeyCode.Escape))
				{
					CloseButton.SendMessage("OnClick");
				}
			}
			
	        // _setDefault keeps this setup to a single run per component, even across later
	        // enables.
	        if (!_setDefault)
	        {
	            _setDefault = true;
	            CurrentIcon.spriteName = _userManager.GetUserIcon();
	            TeamInput.value = _userManager.GetTeamName();
	            _crestDetails = new CrestDetail();
	            foreach (KeyValuePair<int, string> icon in _userManager.Icons)
	            {
	                _crestDetails.CrestId.Add(icon.Key);
	                _crestDetails.SpriteName.Add(icon.Value);
	
	                if (icon.Value == _userManager.GetUserIcon())
	                {
	                    // The pickers and the lists go by list position, not by crest number.
	                    _currentIndex = _crestDetails.CrestId.Count - 1;
	                    Icon.initIndex = _currentIndex;
	                    IndexPicker.initValue = _currentIndex;
	                }
	            }
	            Icon.spriteNames = _crestDetails.SpriteName;
	            // The picker's range is list positions, so 12 crests give 0 to 11.
	            IndexPicker.max = _crestDetails.CrestId.Count - 1;
	            IPCycler CrestCarousal = gameObject.GetComponentInChildren<IPCycler>();
	            // Runs after spriteNames and max are set, so the rebuilt carousel is built from
	            // the loaded crest list.
	            CrestCarousal.RebuildTransforms(7);
	            CrestCarousal.EditorInit();
	            CrestCarousal.SendMessageUpwards("RebuildWidgets", SendMessageOptions.DontRequireReceiver);
	            CrestCarousal.UpdateTrueSpacing();
	            CrestCarousal.Init();
	        }
		}
    }

    public void UpdateTeamName()
    {
        // The list position maps back to a crest id. For example, position 2 saves CrestId[2].
        _userManager.UpdateTeamIcon(_crestDetails.CrestId[_currentIndex],false);
        // The empty check reads the input's value, but the saved name is the label text trimmed.
        // Both updates pass false and are followed by one SaveUser.
        if (TeamInput.value.Length > 0)
        {
            _userManager.UpdateTeamName(TeamInput.label.text.Trim(),false);
        }
        _userManager.SaveUser();
        // Deactivating runs OnDisable, which clears ActivePopup.
        gameObject.SetActive(false);
    }

    public void UpdateSelectedItem()
    {
        if (IndexPicker == null)
        {
            return;
        }
        UILabel text = (IndexPicker.GetCenterWidget() as UILabel);
        // The centered label's text is read as a list position. Convert.ToInt32 throws if the text
        // is not a number.
        _currentIndex = Convert.ToInt32(text.text);
        CurrentIcon.spriteName = _crestDetails.SpriteName[_currentIndex];
    }

    /// <summary>
    /// Parallel lists: entry i in both lists describes the same crest.
    /// </summary>
    public class CrestDetail
    {
        public List<string> SpriteName = new List<string>();
        public List<int> CrestId = new List<int>();
    }
}
