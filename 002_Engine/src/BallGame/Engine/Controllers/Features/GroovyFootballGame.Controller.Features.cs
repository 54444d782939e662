/*
 * Wraps a Unity NavMeshAgent behind the INavMeshAgent interface, so callers steer an actor through
 * the interface while this component owns the agent. Awake adds the agent to the same GameObject,
 * and each interface member then forwards straight to it. Removal goes through both the agent and
 * this component, and IsDestroyed reports whether the agent reference now compares equal to null.
 */
using BallGame.Engine.Controllers.Interfaces;
using UnityEngine;

namespace BallGame.Engine.Controllers.Features
{
    sealed class DefaultNavMeshAgent : MonoBehaviour, INavMeshAgent
    {
        /// <summary>
        /// Created in Awake, so it is null before Awake runs and any forwarding member used then
        /// fails.
        /// </summary>
        private UnityEngine.NavMeshAgent _navAgent;

        #region INavMeshAgent
        Vector3 INavMeshAgent.DesiredVelocity
        {
            get
            {
                return _navAgent.desiredVelocity;
            }
        }

        Vector3 INavMeshAgent.Velocity
        {
            get
            {
                return _navAgent.velocity;
            }
            set
            {
                _navAgent.velocity = value; 
            }
        }

        float INavMeshAgent.Radius
        {
            get
            {
                return _navAgent.radius;
            }
            set
            {
                _navAgent.radius = value;
            }
        }

        float INavMeshAgent.Acceleration
        {
            get
            {
                return _navAgent.acceleration;
            }
            set
            {
                _navAgent.acceleration = value;
            }
        }

        float INavMeshAgent.AngularSpeed
        {
            get
            {
                return _navAgent.angularSpeed;
            }
            set
            {
                _navAgent.angularSpeed = value;
            }
        }

        float INavMeshAgent.Speed
        {
            get
            {
                return _navAgent.speed;
            }
            set
            {
                _navAgent.speed = value;
            }
        }

        Vector3 INavMeshAgent.NextPosition
        {
            get
            {
                return _navAgent.nextPosition;
            }
            set
            {
                _navAgent.nextPosition = value;
            }
        }

        /// <summary>
        /// Read-only here; a new destination is set through SetDestination.
        /// </summary>
        Vector3 INavMeshAgent.Destination
        {
            get
            {
                return _navAgent.destination; 
            }
        }

        bool INavMeshAgent.UpdatePosition
        {
            get
            {
                return _navAgent.updatePosition;
            }
            set
            {
                _navAgent.updatePosition = value;
            }
        }

        bool INavMeshAgent.UpdateRotation
        {
            get
            {
                return _navAgent.updateRotation;
            }
            set
            {
                _navAgent.updateRotation = value;
            }
        }

        bool INavMeshAgent.Enabled
        {
            get
            {
                return _navAgent.enabled;
            }
            set
            {
                _navAgent.enabled = value;
            }
        }

        bool INavMeshAgent.IsDestroyed
        {
            // Unity's overloaded equality makes a destroyed agent compare equal to null, so this
            // turns true once the agent is gone, not only when it was never created.
            get { return _navAgent == null; }
        }
        void INavMeshAgent.Stop()
        {
            _navAgent.Stop();
        }

        void INavMeshAgent.Resume()
        {
            _navAgent.Resume();
        }

        void INavMeshAgent.Destroy()
        {
            // Destroys the agent first, then this wrapper; Unity carries out both removals at the
            // end of the frame.
            Destroy(_navAgent);
            Destroy(this);
        }
        void INavMeshAgent.SetDestination(Vector3 target)
        {
            _navAgent.SetDestination(target);
        }
        
        #endregion

        void Awake()
        {
            _navAgent = gameObject.AddComponent<UnityEngine.NavMeshAgent>();
            // A zero base offset keeps the agent's pivot on the navmesh surface instead of raising
            // it.
            _navAgent.baseOffset = 0;
            
        }

        void OnDestroy()
        {
            // Also removes the agent when this wrapper is destroyed directly rather than through
            // INavMeshAgent.Destroy.
            Destroy(_navAgent);
        }
        /// <summary>
        /// Exposed on the class, not the interface, so changing the stopping distance requires the
        /// concrete type.
        /// </summary>
        public float StopDistance
        {
            get
            {
                return _navAgent.stoppingDistance;
            }
            set
            {
                _navAgent.stoppingDistance = value;
            }
        }
    }
}
