using UnityEngine;

public class ScreenReference : MonoBehaviour {

	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
		UISprite sprite = GetComponent<UISprite>();
		sprite.width = (int) ScreenSize.Width;
		sprite.height = (int) ScreenSize.Height;
	}
}
