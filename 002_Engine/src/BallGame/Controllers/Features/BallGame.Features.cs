/*
 * Pairs a fixed world position with a mutable score; every new spot starts with a score of 0.1.
 */
using BallGame.Controllers.Features;
using UnityEngine;

namespace BallGame.Controllers.Features
{
    public class SupportSpot
    {
        public SupportSpot(Vector3 spot)
        {
            Spot = spot;
            Score = 0.1f;
        }

        public Vector3 Spot { get; private set; }
        public float Score { get; set; }
    }
}
