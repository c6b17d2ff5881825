// Stand-in for the SimplePool object-pool script: Spawn instantiates the prefab (nothing gives objects back for reuse).
using UnityEngine;

public static class SimplePool
{
    // A new copy of the prefab, placed and active.
    public static GameObject Spawn(GameObject prefab, Vector3 pos, Quaternion rot)
    {
        GameObject obj = Object.Instantiate(prefab, pos, rot);
        obj.SetActive(true);
        return obj;
    }
}
