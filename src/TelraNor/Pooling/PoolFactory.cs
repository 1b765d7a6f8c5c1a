/*
 * Two static dictionaries hold all pool state: _pools maps each prefab to a stack of its inactive
 * instances, and _prefabOf maps each currently spawned instance back to its prefab. Every Spawn
 * overload goes through Take, which pops a reusable instance, and Activate, which records the
 * mapping and turns the object on. Despawn removes the mapping and pushes the object onto its
 * prefab's stack, and WarmPool fills a stack ahead of time.
 */
using System.Collections.Generic;
using TelraNor.Pooling;
using UnityEngine;

/// <summary>
/// Keeps a pool of inactive instances per prefab. Spawn reuses one (or instantiates), places it
/// and activates it; Despawn raises PoolManager.OnDespawnEvent, then deactivates the object and
/// returns it to its prefab's pool. An object not made here is only deactivated.
/// </summary>
public static class PoolFactory
{
    /// <summary>
    /// A stack is created on first use by Pool, and entries are only ever added, never removed.
    /// </summary>
    private static readonly Dictionary<GameObject, Stack<GameObject>> _pools = new Dictionary<GameObject, Stack<GameObject>>();
    /// <summary>
    /// Holds only instances that are currently spawned; Despawn removes the entry, so despawning
    /// the same inactive object a second time returns early without raising the event.
    /// </summary>
    private static readonly Dictionary<GameObject, GameObject> _prefabOf = new Dictionary<GameObject, GameObject>();

    public static GameObject Spawn(GameObject prefab)
    {
        return Spawn(prefab, prefab.transform.position, prefab.transform.rotation);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position)
    {
        return Spawn(prefab, position, prefab.transform.rotation);
    }

    public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        GameObject instance = Take(prefab);
        if (instance == null)
        {
            // A fresh instance is recorded by Activate just like a reused one, so it goes back to
            // this prefab's pool on Despawn.
            instance = Object.Instantiate(prefab, position, rotation);
        }
        else
        {
            // A reused instance may still have the parent a local spawn gave it; detaching it
            // makes the values below world position and rotation.
            instance.transform.SetParent(null);
            instance.transform.position = position;
            instance.transform.rotation = rotation;
        }
        return Activate(prefab, instance);
    }

    public static GameObject Spawn(GameObject prefab, Transform parent)
    {
        // Uses the prefab's own local position and rotation, relative to the given parent.
        return SpawnLocal(prefab, parent, prefab.transform.localPosition, prefab.transform.localRotation);
    }

    public static T Spawn<T>(GameObject prefab, Vector3 position, Quaternion rotation) where T : Component
    {
        // Gives null when the spawned object has no T component, and the object stays spawned.
        return Spawn(prefab, position, rotation).GetComponent<T>();
    }

    public static T Spawn<T>(GameObject prefab, Transform parent, Vector3 localPosition, Quaternion localRotation) where T : Component
    {
        return SpawnLocal(prefab, parent, localPosition, localRotation).GetComponent<T>();
    }

    private static GameObject SpawnLocal(GameObject prefab, Transform parent, Vector3 localPosition, Quaternion localRotation)
    {
        GameObject instance = Take(prefab);
        if (instance == null)
        {
            instance = Object.Instantiate(prefab, parent);
        }
        else
        {
            // Passing false keeps local values rather than the world pose, and both are
            // overwritten just below in either branch.
            instance.transform.SetParent(parent, false);
        }
        instance.transform.localPosition = localPosition;
        instance.transform.localRotation = localRotation;
        return Activate(prefab, instance);
    }

    public static void Despawn(Transform transform)
    {
        Despawn(transform.gameObject);
    }

    public static void Despawn(GameObject gameObject)
    {
        GameObject prefab;
        bool pooled = _prefabOf.TryGetValue(gameObject, out prefab);
        // An unknown object that is already inactive is ignored; an unknown active one still
        // raises the event and is deactivated, but it goes into no pool.
        if (!pooled && !gameObject.activeSelf)
        {
            return;
        }

        // The event is raised before SetActive(false), so handlers see the object while it is
        // still active.
        PoolManager.RaiseDespawn(gameObject);
        gameObject.SetActive(false);
        if (pooled)
        {
            _prefabOf.Remove(gameObject);
            Pool(prefab).Push(gameObject);
        }
    }

    /// <summary>
    /// Fills the prefab's pool up to count inactive instances.
    /// </summary>
    public static void WarmPool(GameObject prefab, int count)
    {
        Stack<GameObject> pool = Pool(prefab);
        // Counts what is already pooled: asking for 5 when 3 are waiting adds 2, and a count at or
        // below the current size adds nothing.
        while (pool.Count < count)
        {
            // These instances enter _prefabOf only when a Spawn takes them.
            GameObject instance = Object.Instantiate(prefab);
            instance.SetActive(false);
            pool.Push(instance);
        }
    }

    private static Stack<GameObject> Pool(GameObject prefab)
    {
        Stack<GameObject> pool;
        if (!_pools.TryGetValue(prefab, out pool))
        {
            pool = new Stack<GameObject>();
            _pools.Add(prefab, pool);
        }
        return pool;
    }

    private static GameObject Take(GameObject prefab)
    {
        Stack<GameObject> pool = Pool(prefab);
        // Destroyed instances compare equal to null in Unity, so they are dropped here and the
        // next one is tried.
        while (pool.Count > 0)
        {
            GameObject instance = pool.Pop();
            if (instance != null)
            {
                return instance;
            }
        }
        return null;
    }

    private static GameObject Activate(GameObject prefab, GameObject instance)
    {
        // The indexer assignment overwrites an existing entry instead of throwing.
        _prefabOf[instance] = prefab;
        instance.SetActive(true);
        return instance;
    }
}
