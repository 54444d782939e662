/*
 * Lays a grid of candidate support spots over part of the field for one team and scores them to
 * choose where a supporting player should stand. Initialize must run first, because it builds the
 * spots and the one-second regulator. DetermineBestSupportingPosition uses that regulator to
 * rescore at most once per interval and reuses the cached best spot in between.
 * GetBestSupportingSpot computes only when nothing is cached yet.
 */
using System;
using System.Collections.Generic;
using BallGame.Controllers.Features;
using BallGame.Engine.Behaviors;
using BallGame.Engine.FSM;
using BallGame.Engine.Game;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Field;
using UnityEngine;

namespace BallGame.Engine.Controllers
{
    public class SupportSpotController : Controller
    {
        private SupportSpot _bestSupportingSpot;
        private int _numX;
        private int _numY;
        private Team _team;
		  private List<SupportSpot> _spots;
		private float _widthOfSsRegion;
		private float _heightOfSsRegion;
        private Bounds _bounds;
        private Timekeeper _regulator;

        public void Initialize(int numX, int numY, Team team)
        {
            _team = team;
            var fieldSize = _team.Match.Field.Size;

            _spots = new List<SupportSpot>();
            _numX = numX;
            _numY = numY;
				_regulator = new Timekeeper(1f);

            // Calculate the spot
            var relSide = -_team.CurrentSide;
            var fieldLength = fieldSize.FieldLength;
            var fieldDepth = fieldSize.FieldDepth;

            Vector3 goalPos = new Vector3(relSide * fieldLength / 2f, 0f, 0f);
			Vector3 fieldCenter = new Vector3(0f,0f,fieldDepth / 2f);

            // Example: with length 100 and depth 60, relSide 1 gives goal x 50, leftSideOfField 50
            // and rightSideOfField 0, so pitchWidth is 50 and pitchHeight is 60. With relSide -1
            // the x values mirror to -50 and 0.
            var leftSideOfField = relSide == 1 ? (goalPos.x - fieldLength / 4f) * 2 : (goalPos.x + fieldLength / 4f) * 2;
            var rightSideOfField = relSide == 1 ? goalPos.x - fieldLength / 2f : goalPos.x + fieldLength / 2f;
            var topSideOfField = -fieldCenter.z;
            var bottomSideOfField = fieldCenter.z;

            var pitchWidth = Math.Abs(leftSideOfField) + Math.Abs(rightSideOfField);
            var pitchHeight = Math.Abs(topSideOfField) + Math.Abs(bottomSideOfField);

            _widthOfSsRegion = pitchWidth * 0.9f;
			_heightOfSsRegion = pitchHeight * 0.9f;

            // the dimensions of one grid
            var xGap = _widthOfSsRegion / _numX;
            var yGap = _heightOfSsRegion / _numY;

            // Starts are offset by half the 10% margin plus half a gap, so spots sit at cell
            // centres. Continuing with numX 5 and numY 6: the region is 45 by 54 and both gaps are
            // 9. right is 43 and top is -22.5, so relSide 1 spots run x 43, 34, 25, 16, 7 and z
            // from -22.5 to 22.5.
            var left = leftSideOfField + (pitchWidth - _widthOfSsRegion) / 2f + xGap / 2 ;
            var right = leftSideOfField - (pitchWidth - _widthOfSsRegion) / 2f - xGap / 2;
            var top = topSideOfField + Mathf.Abs(bottomSideOfField - _heightOfSsRegion / 2) + yGap / 2;

            for (var i = 0; i < _numX; ++i)
            {
                for (var j = 0; j < _numY; ++j)
                {
                    if (relSide == -1)
                    {
                        _spots.Add(new SupportSpot(new Vector3(left + i * xGap, 0.01f, top + j * yGap)));
                    }
                    else
                    {
                        _spots.Add(new SupportSpot(new Vector3(right - i * xGap, 0.01f, top + j * yGap)));
                    }
                }
            }

            GameEngine.Instance.Timer.SetTimer(Update, 1, true);

        }

        private void Update()
        {
        }

        public Vector3 DetermineBestSupportingPosition()
        {
            // Between regulator ticks the cached spot comes back unchanged; an empty cache forces
            // a rescore even mid-interval.
            if (!_regulator.Up && _bestSupportingSpot != null)
            {
                return _bestSupportingSpot.Spot;
            }
            _regulator.Reset();
            // Reset the best supporting spot
            _bestSupportingSpot = null;

            // The highest value calculated
            var highestScoreSoFar = 0f;

            SoccerActor player = _team.BallPlayer;
				var settings = GameEngine.Instance.GameLevel.Settings;

            foreach (SupportSpot spot in _spots)
            {
                //update the spot value
                spot.Score = 0.1f;

                // Every spot starts at 0.1, so with a non-empty grid one is always chosen. The
                // distance bonus is added only while the team has a supporting player, and it is
                // measured from BallPlayer.
                if (_team.SupportingPlayer != null)
                {
							// optimal distance between the ball player and the support spot
							float idealOptimalDistance = GameEngine.Instance.GameLevel.Settings.OptimalSupportDistance;
							// pos of possesssing player and support spot
							float currentDistance = Vector3.Distance (player.Pos (), spot.Spot);
							// The bonus scales linearly with closeness to the optimal distance.
							// With optimal 10 and a spot 7 away, the deviation is 3 and the bonus
							// is 0.7 times DistanceFromContollingPlayerScore. Spots at distance 0,
							// or at 20 and beyond, get none.
							float distanceFromIdeal = Mathf.Abs (idealOptimalDistance - currentDistance);
							if (distanceFromIdeal < idealOptimalDistance) {
								spot.Score += settings.DistanceFromContollingPlayerScore * (idealOptimalDistance - distanceFromIdeal) / idealOptimalDistance;
							}
                }

                // control threshold whether to update the state of the best spot
                if (spot.Score > highestScoreSoFar)
                {
						// The strict comparison keeps the earliest spot in grid order on ties.
						highestScoreSoFar = spot.Score;
						_bestSupportingSpot = spot;
                }
            }
            return _bestSupportingSpot.Spot;
        }


        /// <summary>
        /// Returns the cached spot even after the regulator interval has passed; only an empty
        /// cache triggers a computation.
        /// </summary>
        public Vector3 GetBestSupportingSpot()
        {
            return _bestSupportingSpot != null ? _bestSupportingSpot.Spot : DetermineBestSupportingPosition();
        }


        public void DrawGizmos()
        {
        }
			
    }
}
