/*
 * Welcome step of the tutorial. On next it hides both buttons, shows a loading label with animated
 * dots, and starts loading the tutorial stadium scene. The coroutine restarts itself every 0.3
 * seconds, cycling through one to four dots.
 */
using UnityEngine;

using BallGame.Engine.Database;
using System.Collections;

using System.Linq;

using GameCenter.Client.Commands;

public class TutorialWelcomeManager : MonoBehaviour {

	public GameObject NextButton;
	public GameObject SkipButton;

	public UILabel LoadingLbl;
	public UILabel DotsLbl;
	private int _dotIndex;

	private string[] dots = new string [] {".", "..", "...", "...."};
	
	public void OnNext()
	{
		NextButton.SetActive(false);
		SkipButton.SetActive(false);
		LoadingLbl.gameObject.SetActive(true);
		StartCoroutine(CountDown());

		Application.LoadLevel("Stadium Tutorial");
	}
	
	private IEnumerator CountDown ()
	{
		yield return new WaitForSeconds(0.3F);
		DotsLbl.text = dots[_dotIndex];
		_dotIndex++;

		// The index wraps to 0 after the fourth entry.
		if (_dotIndex == dots.Count())
			_dotIndex = 0;

		StartCoroutine(CountDown());
	}
}
