using BallGame.Engine.Behaviors;
using BallGame.Engine.Database;
using BallGame.Engine.Game.Enum;
using Engine.Game.Soccer.Actors;
using UnityEngine;

namespace BallGame.Engine.Game
{
    /// <summary>
    /// this is the generic trigger zone to be used in any environment, it passes the triggers
    /// back to the threat handling of the actor it is attached to.
    /// </summary>
    public class ThreatTriggerZone : MonoBehaviour
    {
        public bool StopThreat;

        private SoccerActor _unit;

        public void OnTriggerEnter(Collider other)
        {
            // get Actor if not defined
            if ( _unit == null)
            {
                _unit = (SoccerActor)transform.parent.GetComponent<Actor>();
            }

            // if there is no ball, why bother with threats.
            if(_unit != null && _unit.GetBall() == null)
            {
                return;
            }

            Actor otherActor = other.gameObject.GetComponent<Actor>();

            // return if not an actor
            if (otherActor == null)
            {
                Debug.LogError("Could not get other Actor " + other.gameObject);
                return;
            }

            if (_unit == null)
            {
                Debug.LogError("Could not get Actor");
                return;
            }

            if ((_unit.Team != otherActor.Team) && !StopThreat )
            {
                // if the actor is using any abilities, then really the actor isn't a threat since they
                // won't be tackling etc.  So, do not add them to the threat list.
                if(!otherActor.Engine.AbilityFactory.IsActorUsingAbility(otherActor.Id))
                {
                    // but, even if not using an ability, if there is no ball, we don't want to
                    // add any new enemies to threat list.
                    if(_unit.GetBall() != null) 
                    {
                        _unit.AddThreat(otherActor);
                    } 
                }
            }
        }

        public void OnTriggerExit(Collider other)
        {
            // get Actor if not defined
            if(_unit == null)
            {
                _unit = (SoccerActor)transform.parent.GetComponent<Actor>();
            }

            var otherActor = other.GetComponent<Actor>();
            if (otherActor == null)
            {
                return;
            }

            if (_unit == null)
            {
                Debug.LogError("Could not get Actor");
                return;
            }

            if (_unit.Team != otherActor.Team && !StopThreat)
            {
                _unit.RemoveThreat(otherActor);
            }
        }
    }

}
