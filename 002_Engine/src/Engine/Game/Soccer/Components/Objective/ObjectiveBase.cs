/*
 * A campaign sub-objective's check. Each SubObjective holds one; at the end of a match Match asks
 * DidComplete of every objective of the campaign and rewards the ones that report true.
 */
using BallGame.Engine.Game;
using UnityEngine;

namespace Engine.Game.Soccer.Components.Objective
{
    public abstract class ObjectiveBase : MonoBehaviour
    {
        public abstract bool DidComplete();

        /// <summary>
        /// The match being played; its MatchResult holds the player's stats (PlayerOneStats) and the opponent's.
        /// </summary>
        protected Match Match
        {
            get { return FindObjectOfType<Match>(); }
        }
    }
}
