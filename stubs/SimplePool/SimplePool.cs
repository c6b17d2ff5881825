// Stand-in for the SimplePool object-pool script: Spawn reuses objects given back with Despawn, else instantiates the prefab.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SimplePool
{
    // prefab -> its despawned (inactive) copies waiting for reuse.
    static readonly Dictionary<GameObject, Stack<GameObject>> pools = new Dictionary<GameObject, Stack<GameObject>>();
    // spawned copy -> the prefab it came from.
    static readonly Dictionary<GameObject, GameObject> origins = new Dictionary<GameObject, GameObject>();

    // A despawned copy of the prefab, moved and reactivated; else a new copy. Only Despawn gives a copy back:
    // an object the game merely deactivates is never taken for another spawn.
    public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        Prune();
        GameObject obj = null;
        if (pools.TryGetValue(prefab, out Stack<GameObject> pool))
            while (obj == null && pool.Count > 0) obj = pool.Pop(); // a destroyed copy (Unity's null) is dropped
        if (obj == null)
        {
            obj = Object.Instantiate(prefab, pos, rot);
            origins[obj] = prefab;
        }
        obj.transform.position = pos;
        obj.transform.rotation = rot;
        obj.SetActive(true);
        return obj;
    }

    // Deactivates the object and keeps it for the next Spawn of its prefab; one not spawned here is destroyed.
    public static void Despawn(GameObject obj)
    {
        if (obj == null) return;
        if (!origins.TryGetValue(obj, out GameObject prefab) || prefab == null) { Object.Destroy(obj); return; }
        obj.SetActive(false);
        if (!pools.TryGetValue(prefab, out Stack<GameObject> pool)) pools[prefab] = pool = new Stack<GameObject>();
        if (!pool.Contains(obj)) pool.Push(obj);
    }

    // Objects destroyed since (a reset world destroys them all) are forgotten.
    static void Prune()
    {
        foreach (GameObject o in origins.Keys.Where(o => o == null || origins[o] == null).ToList()) origins.Remove(o);
        foreach (GameObject p in pools.Keys.Where(p => p == null).ToList()) pools.Remove(p);
    }
}
