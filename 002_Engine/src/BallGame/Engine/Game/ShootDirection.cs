/*
 * Picks a shot direction from the keeper's z position, with each band scaled by the keeper team's
 * CurrentSide. When the keeper is null or matches none of the four bands, it falls back to a
 * weighted random pick. The four keeper bands are tested in order, and the first match returns.
 * Inside each band, two nested sub-bands (16 to 17.5 and 17.5 to 18 times CurrentSide) are checked
 * before the band's default High Long direction is returned.
 */
using UnityEngine;

namespace BallGame.Engine.Game
{
	public static class ShootDirection
	{
		/// <summary>
		/// Each name pairs a side with a height and a distance. GetRandomShootDirection never
		/// returns None.
		/// </summary>
		public enum Direction
		{
			None,
			CenterLow,
			CenterMed,
			CenterHigh,
			RightHighLong,
			RightHighShort,
			RightMidLong,
			RightLowShort,
			LeftHighLong,
			LeftHighShort,
			LeftMidLong,
			LeftLowShort
		}
		
		public static Direction GetRandomShootDirection(global::Engine.Game.Soccer.Actors.SoccerActor keeper)
		{
			if (keeper != null)
			{
				// Example: with CurrentSide 1 and keeper z at 0.8, this band matches. Because 0.8
				// lies in neither 16..17.5 nor 17.5..18, LeftHighLong is returned.
				if (keeper.Pos().z > 0 && keeper.Pos().z < 1.5f * keeper.Team.CurrentSide)
				{
					if (keeper.Pos().z > 16 * keeper.Team.CurrentSide && keeper.Pos().z < 17.5f * keeper.Team.CurrentSide)
					{
						return Direction.LeftLowShort;
					}

					if (keeper.Pos().z > 17.5f * keeper.Team.CurrentSide && keeper.Pos().z < 18 * keeper.Team.CurrentSide)
					{
						return Direction.LeftMidLong;	
					}

					return Direction.LeftHighLong;
				}
			}
			if (keeper != null)
			{
				// Mirror of the band above on negative z, returning the Right directions instead
				// of the Left ones.
				if (keeper.Pos().z < 0 && keeper.Pos().z > -1.5f * keeper.Team.CurrentSide)
				{
					if (keeper.Pos().z > 16 * keeper.Team.CurrentSide && keeper.Pos().z < 17.5f * keeper.Team.CurrentSide)
					{
						return Direction.RightLowShort;
					}

					if (keeper.Pos().z > 17.5f * keeper.Team.CurrentSide && keeper.Pos().z < 18 * keeper.Team.CurrentSide)
					{
						return Direction.RightMidLong;
					}

					return Direction.RightHighLong;
				}
			}
			if (keeper != null)
			{
				// With CurrentSide 1, z between 1.5 and 3 lands here and maps to Right directions,
				// while the band just inside it (0 to 1.5) maps to Left.
				if (keeper.Pos().z > 1.5f * keeper.Team.CurrentSide && keeper.Pos().z < 3 * keeper.Team.CurrentSide)
				{
					if (keeper.Pos().z > 16 * keeper.Team.CurrentSide && keeper.Pos().z < 17.5f * keeper.Team.CurrentSide)
					{
						return Direction.RightLowShort;
					}

					if (keeper.Pos().z > 17.5f * keeper.Team.CurrentSide && keeper.Pos().z < 18 * keeper.Team.CurrentSide)
					{
						return Direction.RightMidLong;
					}

					return Direction.RightHighLong;
				}
			}
			if (keeper != null)
			{
				// Negative-side counterpart of the 1.5 to 3 band, mapped to Left directions.
				if (keeper.Pos().z < -1.5f * keeper.Team.CurrentSide && keeper.Pos().z > -3 * keeper.Team.CurrentSide)
				{
					if (keeper.Pos().z > 16 * keeper.Team.CurrentSide && keeper.Pos().z < 17.5f * keeper.Team.CurrentSide)
					{
						return Direction.LeftLowShort;
					}

					if (keeper.Pos().z > 17.5f * keeper.Team.CurrentSide && keeper.Pos().z < 18 * keeper.Team.CurrentSide)
					{
						return Direction.LeftMidLong;
					}

					return Direction.LeftHighLong;
				}
			}

			// Random.value lies in 0..1 and is clamped to at most 0.5. For example, 0.73 becomes
			// 0.5, fails every test below and returns CenterHigh. Values under 0.5 split evenly
			// over five directions in 0.1 steps; for example, 0.27 returns LeftHighLong.
			float rand = Mathf.Clamp(Random.value, 0, 0.5f);
			if (rand < 0.1f) return Direction.RightHighLong;
			if (rand < 0.2f) return Direction.RightMidLong;
			if (rand < 0.3f) return Direction.LeftHighLong;
			if (rand < 0.4f) return Direction.LeftMidLong;
			if (rand < 0.5f) return Direction.LeftLowShort;
			
			return Direction.CenterHigh;
		}
	}
}
