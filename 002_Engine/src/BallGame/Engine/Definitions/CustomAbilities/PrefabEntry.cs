/*
 * Spawns and despawns prefabs through the pool named "PrefabPool". The overloads either attach the
 * clone to a parent at its local origin or place it at a world position, and may schedule a timed
 * despawn.
 */
using BallGame.Engine.Database;
using System.Xml.Serialization;
using UnityEngine;

namespace BallGame.Engine.Definitions.CustomAbilities
{
    public class PrefabEntry
    {
        public PrefabEntry()
        {
        }

        public Transform Spawn(GameObject Prefab, Transform Parent, float RemoveTime)
        {
            Transform clone = PoolManager.Pools["PrefabPool"].Spawn(Prefab.transform);
            clone.parent = Parent;
            clone.localPosition = Vector3.zero;
            // Schedules the clone's return to the pool after RemoveTime, while handing back the
            // live clone now.
            PoolManager.Pools["PrefabPool"].Despawn(clone, RemoveTime);
            return clone;
        }

        public Transform Spawn(GameObject Prefab, Transform Parent)
        {
            Transform clone = PoolManager.Pools["PrefabPool"].Spawn(Prefab.transform);
            clone.parent = Parent;
            clone.localPosition = Vector3.zero;
            return clone;
        }

        public Transform Spawn(GameObject Prefab, Vector3 position, float RemoveTime)
        {
            Transform clone = PoolManager.Pools["PrefabPool"].Spawn(Prefab.transform);
            PoolManager.Pools["PrefabPool"].Despawn(clone, RemoveTime);
            clone.position = position;
            return clone;
        }

        public void Despawn(GameObject clone)
        {
            // The clone is detached first, so a pooled object no longer follows its former parent.
            clone.transform.parent = null;
            PoolManager.Pools["PrefabPool"].Despawn(clone.transform);
        }
    }
}
