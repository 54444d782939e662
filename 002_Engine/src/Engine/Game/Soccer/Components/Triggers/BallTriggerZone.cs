using System.Collections.Generic;
using BallGame.Engine.Behaviors;
using Engine.Game.Soccer.Actors;
using Engine.Game.Soccer.Engine;
using UnityEngine;

namespace Engine.Game.Soccer.Components.Triggers
{
    /// <summary>
    /// The Trigger Zone is used to trigger events that effect a Soccer Actor given some physical condition for the trigger.
    /// </summary>
    public class BallTriggerZone : MonoBehaviour
    {
        public List<SoccerActor> IgnoreList = new List<SoccerActor>();
        public Ball Ball;

        private PlayerBodyZone _player;
        private float _currentDistanceFromTarget;
        private bool _ballHasTarget;
        private bool _useTrigger;

        public void UseTrigger()
        {
            _useTrigger = true;
        }

        /// <summary>
        /// Called as soon as another gameobject enters the collider.
        /// </summary>
        /// <param name="other">The other.</param>
        public void OnTriggerEnter(Collider other)
        {
            if (other.tag == "Field")
            {
                Ball.BallGrounded = true;
            }

            Debug.Log("ENTER  " + other.gameObject.tag);

            if (other.gameObject.tag == "Feet Zone")
            {
                // Claim control if the ball doesn't have a player
                if (Ball.GetPlayer() == null)
                {
                    var playerBodyZone = other.gameObject.GetComponent<PlayerBodyZone>();
                    _player = playerBodyZone;

                    if (Ball.GetPlayer() == null && playerBodyZone != null)
                    {
                        Ball.SetPlayer((SoccerActor)playerBodyZone.Actor, false);
                    }
                }
            }
        }
    }
}
