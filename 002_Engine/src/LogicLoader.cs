/*
 * Starts loading the "Game Logic" scene additively when this object starts.
 */
using UnityEngine;

public class LogicLoader : MonoBehaviour {

	void Start () {
		Application.LoadLevelAdditiveAsync("Game Logic");
	}

}
