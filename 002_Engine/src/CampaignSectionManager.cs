/*
 * Lays out one campaign section's levels as a grid of copies of a level template inside this
 * widget. The level list comes from the database and is chosen by Section. A coroutine waits for
 * the end of the frame, then places four levels per row and moves down one row after every fourth
 * level.
 */
using UnityEngine;
using System.Collections.Generic;
using Engine.Game.Soccer.Engine.Database;
using System.Collections;
using BallGame.Engine.Database;
using Assets.UI.Scripts;



public class CampaignSectionManager : MonoBehaviour {

	public enum Sections
	{
		Amateur, 
		Proffesional,
		Superstar,
		Legendary
	}
	
	public GameObject LevelTemplate;
	public Sections Section;
	public Vector2 LevelDimensions;

	private UIWidget _widget;

	private List<Campaign> dataSource;
	
	private Database _database;

	private bool _built;


	void OnEnable ()
	{
		_database  =FindObjectOfType<Database>();
		_widget = GetComponent<UIWidget>();
		switch(Section)
		{
		case Sections.Amateur:
			dataSource = _database.AmateurLevels;
			break;
		case Sections.Proffesional:
			dataSource = _database.ProLevels;
			break;
		case Sections.Superstar:
			dataSource = _database.SuperstarLevels;
			break;
		case Sections.Legendary:
			dataSource = _database.LegendLevels;
			break;
		}
		
		StartCoroutine(PopulateSection());
	}

	private IEnumerator PopulateSection()
	{
		yield return new WaitForEndOfFrame();
		
		// The gaps split the leftover space between four columns and three rows. For example, a
		// width of 1000 with levels 200 wide gives (1000 - 800) / 3 ≈ 66.7 between columns.
		float xSpace = (_widget.width - (LevelDimensions.x * 4)) / 3;
		float ySpace = (_widget.height - (LevelDimensions.y * 3)) / 2;

		float xPos = 0;
		float yPos = 0;
		
		int index = 0;

		// _built stops a later enable from adding a second set of levels, though dataSource is
		// still reassigned on each enable.
		if(!_built)
		{
			_built = true;
			foreach (Campaign campaign in dataSource)
			{
				GameObject level = (GameObject)Instantiate(LevelTemplate);
				level.transform.parent = _widget.transform;
				level.transform.localScale = new Vector3(1f, 1f, 1f);
				level.transform.localPosition = new Vector3(xPos, yPos, 0f);
				level.GetComponent<CampaignLevel>().SetCampaign(campaign);
				index++;
				
				if(index == 4)
				{
					xPos = 0;
					// Rows run downward, so each new row moves y down by one level height plus the
					// gap.
					yPos += (LevelDimensions.y + ySpace) * -1;
					index = 0;
				}
				else
				{
					xPos += LevelDimensions.x + xSpace;
				}
			}
		}
	}
}
