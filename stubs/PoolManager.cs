// Stand-in for Path-o-logical's PoolManager: named spawn pools that hand out clones of a prefab and
// take them back inactive, reusing a despawned clone before making a new one.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public static class PoolManager
{
    public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
}

/// <summary>
/// The pools by name. A pool leaves the list when its GameObject is destroyed.
/// </summary>
public class SpawnPoolsDict
{
    private readonly Dictionary<string, SpawnPool> _pools = new Dictionary<string, SpawnPool>();

    public SpawnPool this[string poolName]
    {
        get { return _pools[poolName]; }
    }

    public bool ContainsKey(string poolName)
    {
        return _pools.ContainsKey(poolName);
    }

    /// <summary>
    /// Makes a pool on a GameObject of its own.
    /// </summary>
    public SpawnPool Create(string poolName)
    {
        return Create(poolName, new GameObject(poolName + "Pool"));
    }

    /// <summary>
    /// Adds a pool to owner; despawned instances wait under owner's transform.
    /// </summary>
    public SpawnPool Create(string poolName, GameObject owner)
    {
        SpawnPool pool = owner.AddComponent<SpawnPool>();
        pool.poolName = poolName;
        _pools[poolName] = pool;
        return pool;
    }

    internal void Remove(SpawnPool pool)
    {
        SpawnPool known;
        if (pool.poolName != null && _pools.TryGetValue(pool.poolName, out known) && ReferenceEquals(known, pool))
        {
            _pools.Remove(pool.poolName);
        }
    }
}

public class SpawnPool : MonoBehaviour
{
    public string poolName = "";

    /// <summary>
    /// Every spawned instance of every prefab in this pool, oldest first.
    /// </summary>
    public List<Transform> _spawned = new List<Transform>();

    private readonly List<PrefabPool> _prefabPools = new List<PrefabPool>();
    // Which spawn each live instance belongs to, so a timed despawn left over from an earlier spawn
    // does not cut a later one short.
    private readonly Dictionary<Transform, int> _spawnIds = new Dictionary<Transform, int>(ReferenceEqualityComparer.Instance);
    private int _lastSpawnId;

    public int Count
    {
        get { return _spawned.Count; }
    }

    /// <summary>
    /// Registers the settings for one prefab and preloads its instances (inactive).
    /// A second pool for the same prefab is ignored.
    /// </summary>
    public void CreatePrefabPool(PrefabPool prefabPool)
    {
        if (GetPrefabPool(prefabPool.prefab) != null)
        {
            return;
        }

        _prefabPools.Add(prefabPool);

        int preload = prefabPool.limitInstances ? Mathf.Min(prefabPool.preloadAmount, prefabPool.limitAmount) : prefabPool.preloadAmount;
        while (prefabPool.despawned.Count < preload)
        {
            Transform inst = MakeInstance(prefabPool.prefab);
            inst.gameObject.SetActive(false);
            prefabPool.despawned.Add(inst);
        }
    }

    /// <summary>
    /// Hands out an active instance of prefab: a despawned one if there is one, else a new clone.
    /// At a prefab pool's instance limit the oldest instance is taken back first (FIFO), or null is
    /// returned.
    /// </summary>
    public Transform Spawn(Transform prefab)
    {
        PrefabPool prefabPool = GetPrefabPool(prefab);
        if (prefabPool == null)
        {
            prefabPool = new PrefabPool(prefab);
            prefabPool.preloadAmount = 0;
            CreatePrefabPool(prefabPool);
        }

        Forget(prefabPool);

        Transform inst;
        if (prefabPool.despawned.Count > 0)
        {
            inst = prefabPool.despawned[0];
            prefabPool.despawned.RemoveAt(0);
        }
        else if (prefabPool.limitInstances && prefabPool.spawned.Count >= prefabPool.limitAmount)
        {
            if (!prefabPool.limitFIFO || prefabPool.spawned.Count == 0)
            {
                return null;
            }

            inst = prefabPool.spawned[0];
            Despawn(inst);
            prefabPool.despawned.RemoveAll(t => ReferenceEquals(t, inst));
        }
        else
        {
            inst = MakeInstance(prefab);
        }

        inst.position = prefab.position;
        inst.rotation = prefab.rotation;
        inst.gameObject.SetActive(true);

        prefabPool.spawned.Add(inst);
        _spawned.Add(inst);
        _spawnIds[inst] = ++_lastSpawnId;

        inst.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
        return inst;
    }

    /// <summary>
    /// Takes an instance back: it gets OnDespawned, moves under the pool and goes inactive.
    /// Instances this pool has not spawned are left alone.
    /// </summary>
    public void Despawn(Transform instance)
    {
        PrefabPool prefabPool = null;
        foreach (PrefabPool p in _prefabPools)
        {
            if (p.spawned.Exists(t => ReferenceEquals(t, instance)))
            {
                prefabPool = p;
                break;
            }
        }

        if (prefabPool == null)
        {
            return;
        }

        // By reference: a destroyed instance equals null, and so every other destroyed one.
        prefabPool.spawned.RemoveAll(t => ReferenceEquals(t, instance));
        _spawned.RemoveAll(t => ReferenceEquals(t, instance));
        _spawnIds.Remove(instance);

        // Destroyed by someone else: only forget it.
        if (instance == null)
        {
            return;
        }

        prefabPool.despawned.Add(instance);
        instance.gameObject.SendMessage("OnDespawned", SendMessageOptions.DontRequireReceiver);
        instance.parent = transform;
        instance.gameObject.SetActive(false);
    }

    /// <summary>
    /// Despawns the instance after delay seconds, unless it was despawned before then.
    /// </summary>
    public void Despawn(Transform instance, float delay)
    {
        int spawnId;
        if (instance == null || !_spawnIds.TryGetValue(instance, out spawnId))
        {
            return;
        }

        StartCoroutine(DespawnAfter(instance, spawnId, delay));
    }

    public bool IsSpawned(Transform instance)
    {
        return _spawnIds.ContainsKey(instance);
    }

    private IEnumerator DespawnAfter(Transform instance, int spawnId, float delay)
    {
        yield return new WaitForSeconds(delay);

        int currentId;
        if (_spawnIds.TryGetValue(instance, out currentId) && currentId == spawnId)
        {
            Despawn(instance);
        }
    }

    private PrefabPool GetPrefabPool(Transform prefab)
    {
        foreach (PrefabPool p in _prefabPools)
        {
            if (ReferenceEquals(p.prefab, prefab))
            {
                return p;
            }
        }

        return null;
    }

    private Transform MakeInstance(Transform prefab)
    {
        GameObject clone = (GameObject)Instantiate(prefab.gameObject);
        clone.transform.parent = transform;
        return clone.transform;
    }

    // Drops instances destroyed by others (e.g. with the object they were parented to).
    private void Forget(PrefabPool prefabPool)
    {
        prefabPool.despawned.RemoveAll(t => t == null);
        foreach (Transform t in prefabPool.spawned.FindAll(t => t == null))
        {
            Despawn(t);
        }
    }

    private void OnDestroy()
    {
        PoolManager.Pools.Remove(this);
    }
}

/// <summary>
/// Settings for the instances of one prefab in a SpawnPool.
/// </summary>
public class PrefabPool
{
    public Transform prefab;
    public int preloadAmount = 1;
    public bool limitInstances;
    public bool limitFIFO;
    public int limitAmount = 100;

    internal readonly List<Transform> spawned = new List<Transform>();
    internal readonly List<Transform> despawned = new List<Transform>();

    public PrefabPool(Transform prefab)
    {
        this.prefab = prefab;
    }
}
