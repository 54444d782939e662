/*
 * Holds match-wide tuning values as a serializable Definition. They cover game time and half-time
 * behaviour, pass and shot forces, weights used when scoring pass targets, and the distances that
 * govern receiving, chasing, kicking and viewing. The values are plain fields with defaults, so
 * serialized data overrides them and consumers read them directly.
 */
using UnityEngine;

namespace BallGame.Engine.Database
{
    /// <summary>
    /// Defines game level settings
    /// </summary>
    public class GameSettings : Definition
    {
        [SerializeField]
        public GameObject PassTargetEffect;
        [SerializeField]
        public float GameTime = 240;
        [SerializeField]
        public bool UseHalfTime = true;
        [SerializeField]
        public bool SwapSidesAtHalfTime = true;
        [SerializeField]
        public bool CalculateBestPassTarget = true;
        [SerializeField]
        public string PlayerTag = "Player";
        [SerializeField]
        public bool ShowGizmos = true;
        /// <summary>
        /// This field has no SerializeField attribute, but Unity still serializes it because it is
        /// public, like the others.
        /// </summary>
        public float SeparationCoefficient = 1.0f;
        [SerializeField]
        public float PlayerInTargetRange = 0.5f;
        [SerializeField]
        public float OptimalSupportDistance = 10f;
        [SerializeField]
        public float ChanceOfUsingArriveTypeReceiveBehavior = 0.5f;
        [SerializeField]
        public float BallReceivingRange = 15f;
        [SerializeField]
        public int MaxAttemptsToFindValidStrike = 3;
        [SerializeField]
        public float MaxPassingForce = 3f;
        [SerializeField]
        public float MaxShootingForce = 6f;
        [SerializeField]
        public float PassIsSafeScore = 2;
        [SerializeField]
        public float CanScoreFromPositionScore = 1;
        [SerializeField]
        public float DistanceFromContollingPlayerScore = 2;
        [SerializeField]
        public double KickingDistance = 1.0f;
        [SerializeField]
        public float StartChaseDistance = 10;
        [SerializeField]
        public float MaxDistanceFromPosition = 10;
        [SerializeField]
        public float ViewDistance = 3f;
    }
}
