/*
 * Replacement for the PoolManager asset (PathologicalGames): a SpawnPool is a behaviour in the
 * scene that registers under its name and holds its prefabs. Spawn reuses a despawned instance or
 * clones the prefab, parents it under the pool, activates it and returns its Transform; Despawn
 * deactivates an instance and makes it reusable.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
    public static class PoolManager
    {
        public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool>();
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName;
        public List<Transform> prefabs;
        readonly Dictionary<Transform, string> mPrefabOf = new Dictionary<Transform, string>();
        readonly List<Transform> mDespawned = new List<Transform>();

        void Awake()
        {
            PoolManager.Pools[poolName] = this;
        }

        public Transform Spawn(string prefabName)
        {
            Transform t = mDespawned.Find(d => d != null && mPrefabOf[d] == prefabName);
            if (t != null)
            {
                mDespawned.Remove(t);
            }
            else
            {
                Transform prefab = prefabs.Find(p => p.name == prefabName);
                if (prefab == null) throw new KeyNotFoundException("pool " + poolName + " has no prefab " + prefabName);
                t = Instantiate(prefab);
                mPrefabOf[t] = prefabName;
            }
            t.SetParent(transform);
            t.gameObject.SetActive(true);
            return t;
        }

        public void Despawn(Transform instance)
        {
            if (!mPrefabOf.ContainsKey(instance) || mDespawned.Contains(instance)) return;
            instance.gameObject.SetActive(false);
            instance.SetParent(transform);
            mDespawned.Add(instance);
        }
    }
}
