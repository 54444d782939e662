/*
 * A loadout slot (two for boosters, four for special moves and power-ups) on the slot's UISprite.
 * Selected is the icon tile placed in it; setting a tile shows the tile item's icon, and setting
 * null puts back the sprite the slot started with.
 */
using UnityEngine;

public class SelectedItem : MonoBehaviour
{
	private UISprite _sprite;
	private string _emptySpriteName;
	private IconConfig _selected;

	public IconConfig Selected
	{
		get
		{
			return _selected;
		}
		set
		{
			Init();
			_selected = value;

			if (_selected != null && _selected.datasource != null)
			{
				_sprite.spriteName = _selected.datasource.Icon.Texture;
			}
			else
			{
				_sprite.spriteName = _emptySpriteName;
			}
		}
	}

	void Awake()
	{
		Init();
	}

	private void Init()
	{
		if (_sprite == null)
		{
			_sprite = GetComponent<UISprite>();
			_emptySpriteName = _sprite.spriteName;
		}
	}
}
