/*
 * Loads the level under the centered list entry by storing its scene and bundle names in Database,
 * then switching to the Preloading scene.
 */
using UnityEngine;

public class PlayButton : MonoBehaviour {

	public UICenterOnChild        LevelList;
	public BallGame.Engine.Database.Database Database;


	public void  OnClick () {
		UiSceneSelectionSlot scene = LevelList.centeredObject.GetComponent<UiSceneSelectionSlot>();
		Debug.Log ("Loading " + scene.LevelName);
		Database.PreloaderSceneName = scene.LevelName;
		Database.PreloaderAssetBundle = scene.BundleName;
		Application.LoadLevel("Preloading");
	}

}
