using UnityEngine;

namespace MergeAndRun
{
    /// <summary>
    /// Spawns prefabs by name through a pool kept across scenes: a despawned instance is reused before
    /// a new one is made.
    /// </summary>
    public static class GameUtils
    {
        static Transform pool;

        /// <summary>
        /// Reuses a despawned instance of the prefab, else instantiates it from Resources; then sets
        /// its parent, world position and scale and activates it.
        /// </summary>
        public static Transform SpawnPrefab(string name, Transform parent, Vector3 pos, Vector3 scale)
        {
            Transform spawned = null;

            for (int i = 0; i < Pool.childCount; i++)
            {
                if (Pool.GetChild(i).name == name)
                {
                    spawned = Pool.GetChild(i);
                    break;
                }
            }

            if (spawned == null)
            {
                spawned = Object.Instantiate(Resources.Load<GameObject>(name)).transform;
            }

            spawned.SetParent(parent);
            spawned.position = pos;
            spawned.localScale = scale;
            spawned.gameObject.SetActive(true);

            return spawned;
        }

        /// <summary>
        /// Deactivates the instance and moves it out of its parent into the pool. An instance already
        /// in the pool is left as it is.
        /// </summary>
        public static void DespawnPrefab(Transform tr)
        {
            if (tr.parent != Pool)
            {
                tr.gameObject.SetActive(false);
                tr.SetParent(Pool);
            }
        }

        static Transform Pool
        {
            get
            {
                if (pool == null)
                {
                    GameObject pool_Object = new GameObject("GameUtils_Pool");
                    pool_Object.SetActive(false);
                    Object.DontDestroyOnLoad(pool_Object);
                    pool = pool_Object.transform;
                }

                return pool;
            }
        }
    }
}
