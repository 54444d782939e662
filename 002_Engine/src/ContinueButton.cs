/*
 * Runs the forward action of the pregame loadout screen. In the boosters stage (Mode -1) it checks
 * the booster cost, slides to the moves grid, sets Mode 0 and loads the tutorial items. In the
 * moves stage it checks the moves cost, buys the items and moves on to the versus screen. If
 * either check fails, it prompts the player to buy coins.
 */
using UnityEngine;

public class ContinueButton : MonoBehaviour {
	
	public PregameLoadOutManager Manager;
	public Vector3 BoostersOff;
	public Vector3 MovesOn;
	public float duration;
	
	void OnPress (bool pressed)
	{
		if(pressed == false)
		{
			if(Manager.Mode == -1)
			{
				if(!Manager.EnoughCoinsForBoostes())
				{
					Manager.PromptToBuyCoins();
				}
				else
				{
					
					Manager.Mode = 0;
					// Cancelling first stops a back slide that is still running from fighting the
					// new tween.
					LeanTween.cancel(Manager.BoostersGrid.gameObject);
					LeanTween.cancel(Manager.MovesGrid.gameObject);
					LeanTween.moveLocal(Manager.BoostersGrid.gameObject, BoostersOff, duration);
					LeanTween.moveLocal(Manager.MovesGrid.gameObject, MovesOn, duration);
					
					Manager.BoosterSlotA.gameObject.SetActive(false);
					Manager.BoosterSlotB.gameObject.SetActive(false);
					Manager.MovesSlotA.gameObject.SetActive(true);
					Manager.MovesSlotB.gameObject.SetActive(true);
					Manager.MovesSlotC.gameObject.SetActive(true);
					Manager.MovesSlotD.gameObject.SetActive(true);
					
					Manager.SetTutorialItems();
				}
				
			}
			else
			{
				if(!Manager.EnoughCoinsForMoves())
				{
					Manager.PromptToBuyCoins();
				}
				else
				{
					Manager.BuyItems();
					Manager.GoToVs();
				}	
			}
		}
	}
}
