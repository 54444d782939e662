/*
 * Describes a quick match as a Campaign whose AddLevel follows the player's level shifted by the
 * chosen difficulty; setting either UserLevel or MatchDifficulty recomputes it.
 */
using System;
using BallGame.Engine.Database;
using Engine.Game.Soccer.Engine.Database;
using UnityEngine;

[Serializable]
public class QuickMatch : Campaign
{
		/// <summary>
		/// Each value is a level offset added to the user level.
		/// </summary>
		public enum Difficulty : int
		{
				Easy = -5,
				Normal = -3,
				Hard = -1,
				Pro = 1,
				Legendry = 2
		}

	private int _userLevel;

	public int MatchTime = 120;

    private Difficulty _matchDifficulty = Difficulty.Normal;

    public Difficulty MatchDifficulty
    {
        get { return _matchDifficulty;}
        set
        {
            _matchDifficulty = value;
            UpdateAddLevel();
        }
    }

    public String GetDifficulty()
    {
        return MatchDifficulty.ToString();
    }

	public int UserLevel
	{
		get { return _userLevel; }
		set
		{
			_userLevel = value;
			UpdateAddLevel();
		}
	}

    private void UpdateAddLevel()
    {
        int val = UserLevel + (int) _matchDifficulty;
        // Clamped to at least 1: user level 3 on Easy gives 3 - 5 = -2, so AddLevel is 1, while
        // level 10 on Hard gives 9.
        AddLevel = val < 1 ? 1 : val;
    }

    public float GetMod()
    {
        switch (MatchDifficulty)
        {
            case Difficulty.Legendry:
                return 1.25f;
            case Difficulty.Pro:
                return 1f;
            case Difficulty.Hard:
                return .75f;
            case Difficulty.Normal:
                return .50f;
            // Easy and any unlisted value give 0.25.
            default:
                return .25f;
        }
    }
}
