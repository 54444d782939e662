// Stand-in for UnityEngine's NavMeshAgent (Unity 4 namespace): no navmesh; the agent walks straight
// to its destination, speeding up at acceleration to speed, turning at angularSpeed, and stops within
// stoppingDistance. UpdateAll runs once a frame from the loop.
using System.Collections.Generic;

namespace UnityEngine
{
    public class NavMeshAgent : Behaviour
    {
        static readonly List<NavMeshAgent> agents = new List<NavMeshAgent>();

        public float speed = 3.5f;
        public float acceleration = 8f;
        public float angularSpeed = 120f;
        public float radius = 0.5f;
        public float height = 2f;
        public float baseOffset;
        public float stoppingDistance;
        public bool updatePosition = true;
        public bool updateRotation = true;

        Vector3 _destination;
        Vector3 _velocity;
        Vector3 _position;
        bool _hasPath;
        bool _stopped;
        bool _placed;

        public Vector3 destination
        {
            get { return _destination; }
            set { SetDestination(value); }
        }

        public bool hasPath
        {
            get { return _hasPath; }
        }

        public bool pathPending
        {
            // Always false here, since no path is ever computed; in Unity it is true while a
            // requested path is still being calculated.
            get { return false; }
        }

        public float remainingDistance
        {
            // Straight-line distance on the ground plane to the destination; Unity measures along
            // the corners of the computed path.
            get { return _hasPath ? Flat(_destination - nextPosition).magnitude : 0f; }
        }

        public Vector3 velocity
        {
            get { return _velocity; }
            set { _velocity = value; }
        }

        // Where the agent wants to go at full speed; zero once within stoppingDistance or stopped.
        public Vector3 desiredVelocity
        {
            get
            {
                if (!_hasPath || _stopped)
                    return Vector3.zero;
                Vector3 to = Flat(_destination - nextPosition);
                float dist = to.magnitude;
                return dist <= Mathf.Max(stoppingDistance, 1E-3f) ? Vector3.zero : to / dist * speed;
            }
        }

        // The agent's simulated position (the transform's when it follows it).
        public Vector3 nextPosition
        {
            get
            {
                if (!_placed || updatePosition)
                    return transform.position;
                return _position;
            }
            set
            {
                _position = value;
                _placed = true;
            }
        }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            // Always accepts the target and returns true; Unity returns false when the path
            // request fails.
            return true;
        }

        public void ResetPath()
        {
            _hasPath = false;
        }

        public void Stop()
        {
            Stop(false);
        }

        /// <summary>
        /// stopUpdates is ignored here; in Unity 4 it also stops the agent from updating its
        /// position and rotation.
        /// </summary>
        public void Stop(bool stopUpdates)
        {
            _stopped = true;
            _velocity = Vector3.zero;
        }

        public void Resume()
        {
            _stopped = false;
        }

        public void Warp(Vector3 newPosition)
        {
            transform.position = newPosition;
            _position = newPosition;
            _placed = true;
            _velocity = Vector3.zero;
        }

        static Vector3 Flat(Vector3 v)
        {
            return new Vector3(v.x, 0f, v.z);
        }

        internal override void OnAddedToGameObject()
        {
            agents.Add(this);
        }

        internal override void OnDestroyedInternal()
        {
            agents.Remove(this);
        }

        internal static void UpdateAll(float dt)
        {
            foreach (NavMeshAgent a in agents.ToArray())
                if (!a.destroyed && a.enabled && a.gameObject != null && a.gameObject.activeInHierarchy)
                    a.Step(dt);
        }

        void Step(float dt)
        {
            if (dt <= 0f)
                return;
            Vector3 pos = nextPosition;
            _velocity = Vector3.MoveTowards(_velocity, desiredVelocity, acceleration * dt);
            Vector3 step = _velocity * dt;
            float left = _hasPath ? Flat(_destination - pos).magnitude : 0f;
            if (step.magnitude > left)
                step = step.normalized * left;
            pos += step;
            _position = pos;
            _placed = true;
            if (updatePosition)
                transform.position = pos;
            Vector3 flat = Flat(_velocity);
            if (updateRotation && flat.sqrMagnitude > 1E-6f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
        }
    }
}
