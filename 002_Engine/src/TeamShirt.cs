/*
 * Sets an actor's shirt material once, then stops via hasChanged. If the user has equipped items
 * and the actor is on the controlled team, the wearable's kit is used. Otherwise the team's own
 * kit texture is used. Both are loaded from Resources under Materials/Kit. Assignment waits while
 * CurrentSide equals -2.
 */
using UnityEngine;

public class TeamShirt : MonoBehaviour {

	public Material TeamAShirt;
	public Material TeamBShirt;

	public SkinnedMeshRenderer Shirt;

	bool hasChanged = false;

	Engine.Game.Soccer.Actors.SoccerActor _actor;

    private Material _playerMat;
    private Material _opponentKit;

	public void Update () {
		if (_actor == null)
			_actor = GetComponent<Engine.Game.Soccer.Actors.SoccerActor>();

		if (hasChanged)
			return;

		if (_actor.Team.CurrentSide == -2)
			return;

		var database = _actor.Match.Database;

		// A user with no equipped items falls through to the team kit, even on the controlled
		// team.
		if (database.User != null && database.User.EquippedItems.Count > 0 && _actor.Match.ControlledTeam == _actor.Team)
		{
			foreach (var item in database.User.EquippedItems)
			{
				var wear = (Engine.Database.Items.Wearable) database.GetItemById(item.Key);

				if (wear != null)
				{
					var texture = wear.Texture;
				    
                    // Only the first wearable found loads the material; later items reassign the
                    // same cached one.
                    if (_playerMat == null) {
                        _playerMat = Resources.Load("Materials/Kit/" + texture) as Material;
                    }
                    Shirt.sharedMaterial = _playerMat;
				}
			}
		}
		else
		{
            if (_opponentKit == null) {
                _opponentKit = Resources.Load("Materials/Kit/" + _actor.Team.Data.Texture) as Material;
            }
			Shirt.sharedMaterial = _opponentKit;
		}

		hasChanged = true;
	}
}
