/*
 * The navigation agent a controller steers a unit with; DefaultNavMeshAgent passes each member on
 * to a Unity NavMeshAgent.
 */
using UnityEngine;

namespace BallGame.Engine.Controllers.Interfaces
{
    public interface INavMeshAgent
    {
        Vector3 DesiredVelocity { get; }
        Vector3 Velocity { get; set; }
        float Radius { get; set; }
        float Acceleration { get; set; }
        float AngularSpeed { get; set; }
        float Speed { get; set; }
        Vector3 NextPosition { get; set; }
        Vector3 Destination { get; }
        bool UpdatePosition { get; set; }
        bool UpdateRotation { get; set; }
        bool Enabled { get; set; }
        bool IsDestroyed { get; }

        void Stop();
        void Resume();
        void Destroy();
        void SetDestination(Vector3 target);
    }
}
