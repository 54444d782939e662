/*
 * Handles OK by calling EndLastNote on the GameManager found in the scene.
 */
using UnityEngine;

public class LastNoteManager : MonoBehaviour 
{
	public void OnOK()
	{
		FindObjectOfType<GameManager>().EndLastNote();
	}
}
