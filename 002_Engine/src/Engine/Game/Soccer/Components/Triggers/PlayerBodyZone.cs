/*
 * Links a zone object to its Actor; BallTriggerZone reads it to give that actor the ball.
 */
using BallGame.Engine.Behaviors;
using UnityEngine;

namespace Engine.Game.Soccer.Components.Triggers
{
    public class PlayerBodyZone : MonoBehaviour
    {
        public BallGame.Engine.Behaviors.Actor Actor;
    }
}
