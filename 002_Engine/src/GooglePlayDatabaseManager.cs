/*
 * Signs the player in as "Guest" on Start and loads or creates that user in the Database component
 * on the same object. The editor path runs the same setup before the unconditional one.
 * UpdateUserData gives a new user a name, a campaign entry for the first amateur level, a team
 * name, starter stats, 1000 tokens and level 1. For any user, it then replaces null collections
 * with empty ones so later code can use them directly.
 */
using UnityEngine;
using Engine.Database;
using BallGame.Engine.Database;
using Engine.Database.Items;
using GameCenter.Client;
using GameCenter.Client.Commands;

public class GooglePlayDatabaseManager : MonoBehaviour {

	private Database _database;
	public string PlayerLabel;

	// Use this for initialization
	public void Start () {

	    _database = GetComponent<Database>();

        #region Editor Mock;
        if (Application.isEditor) {

            PlayerLabel = "Guest";
            _database.PlayerId = "Guest";
            UpdateUserData();
        }
        #endregion

        PlayerLabel = "Guest";
        _database.PlayerId = "Guest";
        UpdateUserData();
	}

	private void OnPlayerDisconnected() {
		if (_database.User == null) {

		}
	}

	private void OnPlayerConnected() {
		// Asks the GooglePlayManager singleton to load the player's details.
		Singletone<GooglePlayManager>.instance.loadPlayer();
	}

	/// <summary>
	/// Only failures are acted on: the error message is logged when the result carries one.
	/// </summary>
	private void OnPlayerInfoLoaded(CEvent e) {
		var result = e.data as GooglePlayResult;
		if (result != null && result.isSuccess) {

		}
		else if (result != null) {
			Debug.Log("Received error while attempting to connect to Google Play " + result.message);
		}
		else {
			Debug.Log("Received error while attempting to connect to Google Play");
		}
	}

	private void UpdateUserData() {

		if (!_database.UserInfoExists(_database.PlayerId)) {
			Debug.Log("making");
			// Create new User
			GetUserResponse user	= _database.LoadOrCreateUser(_database.PlayerId);
			user.UserName			= PlayerLabel;

			user.Campaigns			= new System.Collections.Generic.Dictionary<string, CampaignProto>();
			// AmateurLevels needs at least one entry, or this index throws.
			user.Campaigns.Add(_database.AmateurLevels[0].Id, new CampaignProto() { SubObjectives = new System.Collections.Generic.List<string>() });
			// A label of "Guest" gives the team name "Guest United".
			user.TeamName			= string.Format("{0} United", PlayerLabel);
			user.Achievements		= new UserAchievementsProto();
            user.UserStatsProto     = new UserStatsProto() {
                MovementCalculated  = 2,
                AttackCalculated    = 2,
                DefenceCalculated   = 10,
                PassingCalculated   = 10,
                Movement            = 1,
                Passing             = 1,
                Attack              = 1,
                Defence             = 1,
            };
			user.IconId				= 0;
			user.Level				= 1;
			user.Tokens				= 1000;
			user.Xp					= 0;
            
			_database.SaveUser(_database.PlayerId);
			_database.User			= user;
		}
		else {
			// Update user
			_database.User = _database.LoadOrCreateUser(_database.PlayerId);
		}
		
		// Users loaded from storage may lack these collections, so each missing one is filled with
		// an empty instance.
		if (_database.User.Achievements == null) {
			_database.User.Achievements = new GameCenter.Client.Commands.UserAchievementsProto();
		}
		
		if (_database.User.InventoryItems == null) {
			_database.User.InventoryItems = new System.Collections.Generic.Dictionary<string, short>();
		}
		
		if (_database.User.EquippedItems == null) {
			_database.User.EquippedItems = new System.Collections.Generic.Dictionary<string, short>();
		}

        if (_database.User.UserFlags == null) {
            _database.User.UserFlags = new System.Collections.Generic.Dictionary<string, bool>();
        }

        // An empty list is not written to the file, so it comes back as null.
        foreach (CampaignProto campaign in _database.User.Campaigns.Values) {
            if (campaign.SubObjectives == null) {
                campaign.SubObjectives = new System.Collections.Generic.List<string>();
            }
        }
	}
}
