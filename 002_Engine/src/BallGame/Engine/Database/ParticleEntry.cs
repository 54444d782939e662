/*
 * Spawns particle effects from the pool named "ParticlePool" and makes sure each spawned clone has
 * a ParticleThreadFix component, adding it if missing and calling Init either way. The Spawn
 * overloads differ only in placement: under a parent with an offset and rotation, under a parent
 * at its local origin, or at a world position. All but the parent-only overload hand RemoveTime to
 * the pool's Despawn right away, so those clones need no further handling. Clones from the
 * parent-only overload stay spawned until DestroyFX or another despawn releases them.
 */
using UnityEngine;

namespace BallGame.Engine.Database
{
    public class ParticleEntry
    {
        public ParticleEntry()
        {
        }

        /// <summary>
        /// Puts the clone at offset in the parent's local space and sets its world rotation from
        /// Euler angles in degrees.
        /// </summary>
        public Transform Spawn(GameObject Effect, Transform Parent, Vector3 rotation, Vector3 offset, float RemoveTime)
        {

            Transform clone = PoolManager.Pools["ParticlePool"].Spawn(Effect.transform);
            clone.parent = Parent;
            clone.localPosition = Vector3.zero + offset;
            clone.rotation = Quaternion.Euler(rotation);
            // A pooled instance keeps components between uses, so the fix is added only the first
            // time; a reused clone already has it, and Init runs on every spawn.
            if (clone.GetComponent<ParticleThreadFix>() == null)
            {
                var threadFix = clone.gameObject.AddComponent<ParticleThreadFix>();
                threadFix.Init();
            }
            else
            {
                clone.GetComponent<ParticleThreadFix>().Init();
            }
            
            // Despawn is requested straight after setup with RemoveTime as the delay, so the
            // caller does not track the clone's lifetime.
            PoolManager.Pools["ParticlePool"].Despawn(clone, RemoveTime);
            return clone;
        }
        public Transform Spawn(GameObject Effect, Transform Parent, float RemoveTime)
        {
            Transform clone = PoolManager.Pools["ParticlePool"].Spawn(Effect.transform);
            clone.parent = Parent;
            clone.localPosition = Vector3.zero;
            if (clone.GetComponent<ParticleThreadFix>() == null)
            {
                var threadFix = clone.gameObject.AddComponent<ParticleThreadFix>();
                threadFix.Init();
            }
            else
            {
                clone.GetComponent<ParticleThreadFix>().Init();
            }
            
            PoolManager.Pools["ParticlePool"].Despawn(clone, RemoveTime);
            return clone;
        }
        /// <summary>
        /// This overload requests no despawn; the returned clone stays out of the pool until
        /// DestroyFX is called on it.
        /// </summary>
        public Transform Spawn(GameObject Effect, Transform Parent)
        {
            Transform clone = PoolManager.Pools["ParticlePool"].Spawn(Effect.transform);
            clone.parent = Parent;
            clone.localPosition = Vector3.zero;
            if (clone.GetComponent<ParticleThreadFix>() == null)
            {
                var threadFix = clone.gameObject.AddComponent<ParticleThreadFix>();
                threadFix.Init();
            }
            else
            {
                clone.GetComponent<ParticleThreadFix>().Init();
            } 
            return clone;
        }
        /// <summary>
        /// Sets a world position without reparenting, so parent and rotation stay as the pool's
        /// Spawn left them.
        /// </summary>
        public Transform Spawn(GameObject Effect, Vector3 position, float RemoveTime)
        {
            Transform clone = PoolManager.Pools["ParticlePool"].Spawn(Effect.transform);
            clone.position = position;
            if (clone.GetComponent<ParticleThreadFix>() == null)
            {
                var threadFix = clone.gameObject.AddComponent<ParticleThreadFix>();
                threadFix.Init();
            }
            else
            {
                clone.GetComponent<ParticleThreadFix>().Init();
            }
            PoolManager.Pools["ParticlePool"].Despawn(clone, RemoveTime);
            return clone;
        }
        /// <summary>
        /// Unparents first, then despawns only if the pool still counts the object as spawned, so
        /// calling this after a timed despawn has already fired does not despawn it twice.
        /// </summary>
        public void DestroyFX(GameObject clone)
        {
            clone.transform.parent = null;
            if (PoolManager.Pools["ParticlePool"].IsSpawned(clone.transform))
                PoolManager.Pools["ParticlePool"].Despawn(clone.transform);
        }
    }
}
