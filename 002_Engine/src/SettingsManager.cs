/*
 * While enabled, sets Database.ActivePopup so QuickMatchManager ignores Escape, and Escape clicks
 * this popup's close button.
 */
using UnityEngine;
using BallGame.Engine.Database;

public class SettingsManager : MonoBehaviour {
	public GameObject CloseButton;

	void OnEnable() {
		GameObject.FindObjectOfType<Database>().ActivePopup = true;
	}

	void OnDisable() {
		GameObject.FindObjectOfType<Database>().ActivePopup = false;
	}

	void Update() {
		if(Input.GetKeyUp(KeyCode.Escape)) {
			CloseButton.SendMessage("OnClick");
		}
	}
}
