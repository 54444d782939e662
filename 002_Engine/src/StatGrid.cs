/*
 * Draws a row of TickCount tick sprites over a background bar, colouring the first Value ticks
 * from Colors and the rest with DefaultColor. The ticks are built on the first Update rather than
 * at start; Recolor does nothing until then, and the build ends by recolouring so that a Value set
 * earlier is applied.
 */
using System.Collections.Generic;
using UnityEngine;

public class StatGrid : MonoBehaviour
{
	public Vector2 TickSize;
	public float TickSpacing;
    public Vector2 TickPadding;
	public int WidgetDepth;

    public GameObject TickTemplate;

    public Color DefaultColor;
    public List<Color> Colors;
    public int TickCount = 1;
	
	private bool _built;

	private List<GameObject> _ticks;

    private int _value = 0;

    public int Value
    {
        get { return _value; }
        set
        {
            if (value == _value)
            {
                return;
            }

            _value = value;
            Recolor();
        }
    }
	
	void Update()
	{
		if(!_built)
		{
			_built = true;
			_ticks = new List<GameObject>();
			UISprite bar = GetComponentInChildren<UISprite>();
			bar.depth = WidgetDepth;
			// Width covers padding on both sides, TickCount - 1 gaps and every tick: padding 4,
			// spacing 2, tick width 10 and count 5 give 8 + 8 + 50 = 66.
			bar.width = (int)((TickPadding.x * 2) + (TickSpacing * (TickCount - 1)) + (TickSize.x * TickCount));
            bar.height = (int)(TickSize.y + (TickPadding.y * 2));
			float tickX = TickPadding.x;
			for (int i = 0; i < TickCount; i++)
	    	{
                 GameObject go = Instantiate(TickTemplate) as GameObject;
    		     go.transform.parent = gameObject.transform;
    		     go.transform.localScale = new Vector3(1, 1, 1);
				
    			 go.transform.localPosition = new Vector3(tickX, 0, 0);
    			
    			 UISprite tickSprite = go.GetComponent<UISprite>();
    			 // Ticks sit three depth levels above the bar so they draw on top of it.
    			 tickSprite.depth = WidgetDepth + 3;
    			 tickSprite.width = (int)TickSize.x;
    			 tickSprite.height = (int)TickSize.y;
    			
    		     tickX += TickSize.x + TickSpacing;
    			
    		     _ticks.Add(go);
	      	}

            Recolor();
        }
    }

    private void Recolor()
    {
        int i = 0;

        if (_ticks == null)
        {
            return;
        }

        foreach (GameObject tick in _ticks)
        {
            if (i < Value)
            {
                // Colors needs at least as many entries as the filled ticks, one per index below
                // Value.
                tick.GetComponent<UISprite>().color = Colors[i];
            }
            else
            {
                tick.GetComponent<UISprite>().color = DefaultColor;
            }
			
            i++;
        }
    }
}
