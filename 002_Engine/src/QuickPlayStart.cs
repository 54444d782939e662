/*
 * Loads the stadium scene chosen in MenuManager's level setting; the scene names match the stadium
 * display texts.
 */
using UnityEngine;

public class QuickPlayStart : MonoBehaviour {

	// Use this for initialization
	void  Start () {
	
	}
	
	// Update is called once per frame
	void  Update () {
	
	}

	public void  StartMatch () {
		// An index outside 0 to 2 loads nothing, but the log below still runs and prints a null
		// name.
		if (MenuManager.Instance.MatchLevelSetting == MenuManager.StadiumChampions) {
			Application.LoadLevel ("Stadium Of Champions");
		} else if (MenuManager.Instance.MatchLevelSetting == MenuManager.StadiumTemple) {
			Application.LoadLevel ("Stadium Temple");
		} else if (MenuManager.Instance.MatchLevelSetting == MenuManager.StadiumJugle) {
			Application.LoadLevel ("Stadium Jungle");
		}
		Debug.Log ("loaded level " + MenuManager.Instance.MatchLevelSetting.ToString() + " " +
		           MenuManager.Instance.GetMatchLevelString ());
	}
}
