/*
 * Switches between the in-game and match-results panels, with EndGame also restoring normal time
 * scale. ForceEndGame updates match objectives, waits until the end of the frame, then sets the
 * match phase to regular time up.
 */
using BallGame.Engine.Game;
using UnityEngine;
using System.Collections;
using BallGame.Engine.Game.Enum;

public class GameGUIManager : MonoBehaviour
{
	public GameObject InGame;
	public GameObject MatchResults;

	public void EndGame()
	{
		InGame.SetActive(false);
		MatchResults.SetActive(true);

		Time.timeScale = 1f;
	}

	public void StartGame()
	{
		MatchResults.SetActive(false);
		InGame.SetActive(true);
	}

	public void ForceEndGame()
	{
		StartCoroutine(ForceEnd());
	}

	private IEnumerator ForceEnd()
	{
		FindObjectOfType<Match>().UpdateObjectives();
		yield return new WaitForEndOfFrame();
		FindObjectOfType<Match>().SetMatchPhase(MatchPhase.TimeUpRegularTime);
	}
}
