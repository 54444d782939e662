/*
 * Runs the back action of the pregame loadout screen, which has a boosters stage (Mode -1) and a
 * moves stage. A press, or Escape once the tutorial is complete and no popup is active, either
 * leaves the screen through the manager or slides the grids back from moves to boosters.
 */
using UnityEngine;
using Engine.Database.Items;
using BallGame.Engine.Database;

public class BackButton : MonoBehaviour {

	public PregameLoadOutManager Manager;
	public Vector3 BoostersOn;
	public Vector3 MovesOff;
	public float duration;
	
	private Database _database;
	private UserManager _userManager;

	void OnEnable()
	{
		// The lookups are kept across enables, so the scene is searched only while a reference is
		// still missing.
		if(_database == null)
		{
			_database = FindObjectOfType<Database>();
		}
		
		if(_userManager == null)
		{
			_userManager = FindObjectOfType<UserManager>();
		}
		// Each enable snaps both grids into place without tweening and resets Mode, so the screen
		// reopens on the boosters stage.
		Manager.BoostersGrid.transform.localPosition = BoostersOn;
		Manager.MovesGrid.transform.localPosition = MovesOff;
		Manager.Mode = -1;
	}
	
	void Update()
	{
		if(_userManager != null)
		{
			if(_userManager.GetFlagValue(UserFlag.TutorialComplete))
			{
				if(_database != null)
				{
					if(!_database.ActivePopup && Input.GetKeyUp(KeyCode.Escape))
					{
						OnPress(false);
					}
				}

			}
		}
	}
	
	void OnPress (bool pressed)
	{
		// Acts on release. From the moves stage it reverses what the continue button did: it
		// cancels running tweens, slides back, and shows the booster slots again.
		if(pressed == false)
		{
			if(Manager.Mode == -1)
			{
				Manager.GoBack();
			}
			else
			{
				Manager.Mode = -1;
				LeanTween.cancel(Manager.BoostersGrid.gameObject);
				LeanTween.cancel(Manager.MovesGrid.gameObject);
				LeanTween.moveLocal(Manager.BoostersGrid.gameObject, BoostersOn, duration);
				LeanTween.moveLocal(Manager.MovesGrid.gameObject, MovesOff, duration);
				
				Manager.BoosterSlotA.gameObject.SetActive(true);
				Manager.BoosterSlotB.gameObject.SetActive(true);
				Manager.MovesSlotA.gameObject.SetActive(false);
				Manager.MovesSlotB.gameObject.SetActive(false);
				Manager.MovesSlotC.gameObject.SetActive(false);
				Manager.MovesSlotD.gameObject.SetActive(false);
			}
		}
	}
}
