/*
 * Computes the screen size in UI units by scaling the pixel dimensions by UIRoot.activeHeight over
 * the pixel height, rounding up, and exposes it statically.
 */
using UnityEngine;


public class ScreenSize: MonoBehaviour {

	private static UIRoot root;

	private static float _width;
	private static float _height;
	
	private static int _oldScreenHeight = -1;
	
	
	void Start () {
		root = gameObject.GetComponent<UIRoot>();
		init(gameObject);
	}
	
	public static void init(GameObject go)
	{
		CalculateScreenSize();
	}

	public static float Width
	{
		get { return _width; }
	}

	public static float Height
	{
		get { return _height; }
	}
	
	private static void CalculateScreenSize()
	{
		// Recomputes only when the pixel height changes, and the -1 start value forces the first
		// run. Example: activeHeight 540 on a 1920x1080 screen gives factor 0.5 and size 960x540.
		if(_oldScreenHeight == Screen.height)return;
		_oldScreenHeight = Screen.height;
		
		float factor = (float)root.activeHeight/ Screen.height;
		_width = Mathf.Ceil(Screen.width * factor );
		_height = Mathf.Ceil(Screen.height * factor);	
	}
}
