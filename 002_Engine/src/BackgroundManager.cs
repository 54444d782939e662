/*
 * Shows one of five background objects, chosen by Selected: SetBackgroundActive first deactivates
 * all five and then activates the one matching Selected. Each enable resets the choice to Default,
 * so any other background must be selected and applied after the object is enabled.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour {

	public GameObject Default;
	public GameObject Jungle;
	public GameObject Stadium;
	public GameObject Temple;
	public GameObject Carrier;

	public Backgrounds Selected;

	public enum Backgrounds
	{
		Default,
		Jungle,
		Stadium,
		Temple,
		Carrier
	}
	
	void OnEnable () 
	{
		ResetToDefault();
	}

	public void SetBackgroundsOff()
	{
		Default.SetActive(false);
		Jungle.SetActive(false);
		Stadium.SetActive(false);
		Temple.SetActive(false);
		Carrier.SetActive(false);
	}

	public void ResetToDefault()
	{
		Selected = Backgrounds.Default;
		SetBackgroundActive();
	}

	public void SetBackgroundActive()
	{
		SetBackgroundsOff();
		// A Selected value outside the five named cases leaves every background off.
		switch (Selected)
		{
		    case Backgrounds.Default:
		    	Default.SetActive(true);
		    	break;
            case Backgrounds.Jungle:
				Jungle.SetActive(true);
                break;
            case Backgrounds.Stadium:
				Stadium.SetActive(true);
                break;
            case Backgrounds.Temple:
				Temple.SetActive(true);
                break;
            case Backgrounds.Carrier:
				Carrier.SetActive(true);
                break;
		}
	}
}
