// Stand-in for the MEC plug-in (More Effective Coroutines), written from its callers in src/: tagged
// coroutines of IEnumerator<float> that step once a frame (`yield return 0` waits for the next frame).
using System.Collections.Generic;
using UnityEngine;

namespace MEC
{
    public class Timing : MonoBehaviour
    {
        static Timing sInstance;
        readonly List<KeyValuePair<string, IEnumerator<float>>> mRunning = new List<KeyValuePair<string, IEnumerator<float>>>();

        /// <summary>Runs the coroutine up to its first yield now, then a step each frame.</summary>
        public static void RunCoroutine(IEnumerator<float> coroutine, string tag)
        {
            if (sInstance == null)
            {
                sInstance = new GameObject("Timing").AddComponent<Timing>();
                DontDestroyOnLoad(sInstance);
            }
            if (coroutine.MoveNext()) sInstance.mRunning.Add(new KeyValuePair<string, IEnumerator<float>>(tag, coroutine));
        }

        public static void KillCoroutines(string tag)
        {
            if (sInstance != null) sInstance.mRunning.RemoveAll(running => running.Key == tag);
        }

        void Update()
        {
            foreach (KeyValuePair<string, IEnumerator<float>> running in mRunning.ToArray())
                if (mRunning.Contains(running) && !running.Value.MoveNext()) mRunning.Remove(running);
        }
    }
}
