/*
 * Marks the attached GameObject on Awake so it survives scene loads.
 */
using UnityEngine;


public class DontDestroyOnLoad : MonoBehaviour 
{

    // Use this for initialization
    void Awake () 
    {
	    DontDestroyOnLoad(this.transform.gameObject);
	}
	
}
