// Stand-in for Core GameKit's PoolBoss, written from its callers in src/: a spawn is a fresh active copy
// of the prefab; there is no pooling.
using UnityEngine;

namespace DarkTonic.CoreGameKit
{
    public static class PoolBoss
    {
        /// <summary>An active copy of the prefab under parent, at position.</summary>
        public static Transform Spawn(Transform transToSpawn, Vector3 position, Quaternion rotation, Transform parentTransform)
        {
            Transform spawned = Object.Instantiate(transToSpawn, position, rotation, parentTransform);
            spawned.gameObject.SetActive(true);
            return spawned;
        }
    }
}
