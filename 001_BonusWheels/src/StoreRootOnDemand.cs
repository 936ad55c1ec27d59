/*
 * Self-creating singleton that keeps itself across scene loads and, when it wakes, loads the
 * StoreRoot prefab from Resources and makes it a child, logging how long that took.
 */
using UnityEngine;
using System;

public class StoreRootOnDemand : MonoSingletonSelfGenerating<StoreRootOnDemand>
{
    void Awake()
    {
        // Keeps the singleton alive across scene loads so the store is loaded only once.
        DontDestroyOnLoad(this.gameObject);

        // measure load time
        DateTime start = DateTime.UtcNow;

        UnityEngine.Object storeRootPrefab = Resources.Load(@"prefabs/StoreRoot");

        // The instance is parented under this object, so it shares its lifetime.
        GameObject go = Instantiate(storeRootPrefab) as GameObject;
        go.name = "Store (instanced)";
        go.transform.parent = transform;

        // complete load time
        Debug.Log(string.Format("StoreRootOnDemand: Took {0} millis to load", (DateTime.UtcNow - start).TotalMilliseconds.ToString("##,##0")));

        // The time is formatted with "##,##0", so 1234.5 ms is logged as "1,235".
        DontDestroyOnLoad(go);
    }
}
