/*
 * MonoBehaviour base that adds an empty virtual Initialize for subclasses to override.
 */
using UnityEngine;

namespace BallGame.Engine.Behaviors
{
    public class Behaviour : MonoBehaviour
    {
        public Behaviour()
        {
        }

        public virtual void Initialize()
        {
        }
    }
}
