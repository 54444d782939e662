/*
 * Base for behaviours that can be aimed at. It exposes an abstract Radius and a cached transform
 * position, and in the editor it can snap the object onto the ground below it.
 */
using UnityEngine;

namespace BallGame.Engine.Behaviors
{
    public abstract class Targetable : Behaviour
    {
        public abstract float Radius { get; }

        protected Transform CharacterTransform;

        protected Targetable()
        {
            
        }

        public override void Initialize()
        {
            CharacterTransform = transform;
        }

        internal void CheckClamp()
        {
            // Runs only outside play mode, so only editor placement is adjusted, never a running
            // match.
            if (Application.isPlaying)
            {
                return;
            }
            // Casts straight down from 10000 units above and keeps the nearest hit on an object
            // marked static.
            var ray = new Ray(transform.position+Vector3.up*10000, Vector3.down);
            var hit = Physics.RaycastAll(ray);
            var minDistance = float.MaxValue;
            Vector3? hitPos = null;
            for (int i = 0; i < hit.Length; i++)
            {
                var raycastHit = hit[i];
                if (raycastHit.distance < minDistance)
                {
                    if (raycastHit.collider.gameObject.isStatic)
                    {
                        hitPos = raycastHit.point;
                        minDistance = raycastHit.distance;
                    }
                }
            }

            if (hitPos.HasValue)
            {
                var dist = Vector3.Distance(transform.position, hitPos.Value);
                // Moves the object only when it is more than 0.01 units away, which leaves objects
                // already on the ground untouched.
                if (dist>0.01f)
                {
                    transform.position = hitPos.Value;
                }
            }
        }

        public Vector3 Pos()
        {
            // Falls back to the transform when Pos is called before Initialize.
            if (CharacterTransform == null)
            {
                CharacterTransform = transform;
            }

            return CharacterTransform.position;
        }
    }
}
