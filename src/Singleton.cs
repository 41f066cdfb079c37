/*
 * Lazily finds one scene object of type T and caches it for later reads.
 */
using UnityEngine;

public class Singleton<T> : BaseBehavior where T : BaseBehavior
{
    private static T instance;
    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));
            }

            return instance;
        }
    }
    void OnDestroy()
    {
        // Clearing the cache lets the next Instance read search the scene again.
        instance = null;
    }
}
