// Stand-in for Unity's engine: the frame loop. Frames is not Unity's: it is the one stand-in-only class,
// through which the player and the tests register a builder for each scene index (Scenes), load a scene
// (Load) and run one frame with a given mouse state (Run). A frame goes as Unity's does: input edges,
// OnMouseDown to the collider under the mouse, Start for new behaviours, Update, the engine's own work
// (animators, audio), the objects destroyed during the frame, then a pending SceneManager.LoadScene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Frames
    {
        /// <summary>The builder of each scene, by build index.</summary>
        public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();
        internal static readonly List<GameObject> sObjects = new List<GameObject>();
        internal static readonly List<Object> sPendingDestroy = new List<Object>();
        internal static int sPendingScene = -1;

        /// <summary>Destroys every object that DontDestroyOnLoad does not keep, then builds the scene.</summary>
        public static void Load(int index)
        {
            DestroyPending();
            foreach (GameObject go in sObjects.ToArray())
                if (go.transform.mParent == null && !go.mKeep) DestroyNow(go);
            Console.WriteLine("Scene " + index + " loaded");
            Scenes[index]();
            // What the scene's Awakes destroy is gone before its first frame.
            DestroyPending();
        }

        public static void Run(Vector3 mousePosition, bool leftButton, bool rightButton = false)
        {
            Input.Next(mousePosition, leftButton, rightButton);
            if (Input.GetMouseButtonDown(0)) SendMouseDown();
            foreach (MonoBehaviour b in All<MonoBehaviour>(true))
                if (!b.mStarted && Live(b)) { b.mStarted = true; b.Send("Start"); }
            foreach (MonoBehaviour b in All<MonoBehaviour>(true))
                if (b.mStarted && Live(b)) b.Send("Update");
            foreach (Component c in All<Component>(false)) c.Tick(Time.deltaTime);
            DestroyPending();
            if (sPendingScene >= 0)
            {
                int index = sPendingScene;
                sPendingScene = -1;
                Load(index);
            }
        }

        static bool Live(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }

        /// <summary>The components of a type on active objects, enabled only if asked.</summary>
        internal static List<T> All<T>(bool enabledOnly) where T : Component
        {
            var found = new List<T>();
            foreach (GameObject go in sObjects)
                if (go.activeInHierarchy)
                    foreach (Component c in go.mComponents)
                        if (c is T && (!enabledOnly || !(c is Behaviour) || ((Behaviour)c).enabled)) found.Add((T)c);
            return found;
        }

        // Unity sends OnMouseDown to the nearest collider that the main camera's ray meets.
        static void SendMouseDown()
        {
            Camera camera = Camera.main;
            if (camera == null) return;
            Ray ray = camera.ScreenPointToRay(Input.mousePosition);
            BoxCollider2D nearest = null;
            float nearestDistance = float.MaxValue;
            foreach (BoxCollider2D box in All<BoxCollider2D>(true))
            {
                float distance = (box.transform.position.z - ray.origin.z) / ray.direction.z;
                Vector3 point = ray.origin + ray.direction * distance;
                if (distance >= 0 && distance < nearestDistance && box.Enter(point, Vector2.zero) >= 0)
                {
                    nearest = box;
                    nearestDistance = distance;
                }
            }
            if (nearest != null)
                foreach (MonoBehaviour b in nearest.gameObject.mComponents.OfType<MonoBehaviour>().ToArray())
                    if (b.enabled) b.Send("OnMouseDown");
        }

        static void DestroyPending()
        {
            Object[] pending = sPendingDestroy.ToArray();
            sPendingDestroy.Clear();
            foreach (Object o in pending) DestroyNow(o);
        }

        static void DestroyNow(Object o)
        {
            if (o.mDestroyed) return;
            GameObject go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.mChildren.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.mComponents.ToArray()) DestroyNow(c);
                if (go.transform.mParent != null) go.transform.mParent.mChildren.Remove(go.transform);
                sObjects.Remove(go);
            }
            else
            {
                Component c = (Component)o;
                c.gameObject.mComponents.Remove(c);
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && b.mAwoken) b.Send("OnDestroy");
            }
            o.mDestroyed = true;
        }
    }

    public static class Input
    {
        static bool[] sHeld = new bool[2];
        static bool[] sHeldBefore = new bool[2];

        /// <summary>In screen pixels, origin bottom left.</summary>
        public static Vector3 mousePosition { get; private set; }
        public static bool GetMouseButton(int button) { return sHeld[button]; }
        public static bool GetMouseButtonDown(int button) { return sHeld[button] && !sHeldBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return !sHeld[button] && sHeldBefore[button]; }

        internal static void Next(Vector3 position, bool left, bool right)
        {
            sHeldBefore = sHeld;
            sHeld = new[] { left, right };
            mousePosition = position;
        }
    }

    public static class Time
    {
        /// <summary>Each frame is 1/60 s.</summary>
        public static float deltaTime { get { return 1f / 60f; } }
    }

    public static class Screen
    {
        public static int width = 800;
        public static int height = 600;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
    }

    public static class Application
    {
        static string sPersistentDataPath = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.DoNotVerify), "unity3d", "DefaultCompany", "Player");

        /// <summary>A folder that exists; the stand-in lets tests point it elsewhere.</summary>
        public static string persistentDataPath
        {
            get { System.IO.Directory.CreateDirectory(sPersistentDataPath); return sPersistentDataPath; }
            set { sPersistentDataPath = value; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>Loads at the end of the frame.</summary>
        public static void LoadScene(int sceneBuildIndex) { Frames.sPendingScene = sceneBuildIndex; }
    }
}
