/*
 * Toggles game pause from a button press or from a pause state that GameManager flags with
 * KeyUsed, freezing time and audio and showing the pause menu. SetPause is the single path that
 * changes state, icon, time scale and audio, and it clears KeyUsed so a flagged change is applied
 * once.
 */
using UnityEngine;

public class PauseButton : MonoBehaviour {

	public enum ButtonState {Play, Pause}

	public GameObject PauseMenu;

	public UISprite Icon;
	public UIAtlas IconAtlas;
	public string PlayIcon;
	public string PauseIcon;
	public ButtonState State;

	public GameManager GM;

	/// <summary>
	/// Time scale saved when pausing and restored when resuming.
	/// </summary>
	private float _previousTime;


	// Use this for initialization
	void  Awake () {
		// Starts in Play state showing the pause icon, since a press from here will pause.
		Icon.atlas = IconAtlas;
		Icon.spriteName = PauseIcon;
		State = ButtonState.Play;
	}

	void  Start () {
		if(GM == null)
		{
			GM = GameObject.Find("- Logic").GetComponent<GameManager>();
			if(GM == null)
			{
				Debug.LogWarning("No GameManager Linked And Could Not Find In Scene");
			}
		}
	}

	void  OnEnable () {
		if (GM == null) {
			GM = GameObject.Find ("- Logic").GetComponent<GameManager> ();
		}
		if (GM == null) {return;}
		if(GM.KeyUsed && GM.Paused)
		{
			SetPause(true);
		}
	}
	
	// Update is called once per frame
	void  Update () {
		if(GM != null && GM.KeyUsed)
		{
			SetPause(GM.Paused);
		}
	}

	public void  OnPress (bool pressed) {
		if (pressed) {
			if (State == ButtonState.Play) {
				SetPause (true);
				GM.Paused = true;
			} else if (State == ButtonState.Pause) {
				SetPause (false);
				GM.Paused = false;
			}
		}
	}
	

	void SetPause(bool pauseIt)
	{
		GM.KeyUsed = false;
		if(pauseIt)
		{
			State = ButtonState.Pause;
			Icon.atlas = IconAtlas;
			Icon.spriteName = PlayIcon;
						// Saving before zeroing lets a resume restore whatever scale was active
						// rather than assuming 1.
						_previousTime = Time.timeScale;
						AudioListener.pause = true;
						Time.timeScale = 0f;
						PauseMenu.SetActive (true);
				}
				else
				{
			State = ButtonState.Play;
			Icon.atlas = IconAtlas;
			Icon.spriteName = PauseIcon;
			Time.timeScale = _previousTime;
						AudioListener.pause = false;
						PauseMenu.SetActive (false);
				}
	}

}
