// Stand-in for Unity's engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform,
// with the object rules that the scripts rely on (a destroyed object counts as null, Instantiate copies a
// hierarchy and points the copy's references at the copies). Only what src/ calls and the player needs.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool mDestroyed;

        public virtual string name { get; set; }

        static bool IsNull(Object o) { return (object)o == null || o.mDestroyed; }
        public static implicit operator bool(Object o) { return !IsNull(o); }
        public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && (object)a == (object)b; }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object other) { return (object)this == other; }
        public override int GetHashCode() { return base.GetHashCode(); }

        /// <summary>Destroyed at the end of the frame, as Unity does.</summary>
        public static void Destroy(Object obj) { Frames.sPendingDestroy.Add(obj); }

        public static void DontDestroyOnLoad(Object target)
        {
            // Unity only keeps root objects and warns about a child. This stub walks up from a
            // child to its root and marks that root to be kept.
            Transform t = target is GameObject ? ((GameObject)target).transform : ((Component)target).transform;
            while (t.mParent != null) t = t.mParent;
            t.gameObject.mKeep = true;
        }

        /// <summary>A component of the type on an active GameObject, enabled or not.</summary>
        public static Object FindObjectOfType(Type type)
        {
            return Frames.All<Component>(false).FirstOrDefault(type.IsInstanceOfType);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(source, map);
            foreach (KeyValuePair<object, object> pair in map.ToArray())
                if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
            copy.name = source.name + "(Clone)";
            copy.transform.SetParent(parent, false);
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            if (copy.activeInHierarchy) copy.Awaken();
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.layer = source.layer;
            copy.mActiveSelf = source.mActiveSelf;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.mComponents)
                if (!(c is Transform)) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in source.transform.mChildren)
                CopyTree(child.gameObject, map).transform.SetParent(copy.transform, false);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsDefined(typeof(NonSerializedAttribute), false)) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        // References into the copied hierarchy go to the copies; [Serializable] classes are copied;
        // everything else (prefabs, sprites, colours) stays as it is.
        static object CopyValue(object value, Dictionary<object, object> map)
        {
            object mapped;
            if (value == null) return null;
            if (map.TryGetValue(value, out mapped)) return mapped;
            Type t = value.GetType();
            if (value is Array)
            {
                Array copy = (Array)((Array)value).Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                return copy;
            }
            if (t.IsClass && !(value is Object) && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            // Lists and other framework-assembly classes land here and are returned as they are. A
            // List field of the clone therefore shares the original's list. Unity's Instantiate
            // gives the clone its own copy of a serialized List.
            return value;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal List<Component> mComponents = new List<Component>();
        [NonSerialized] internal bool mActiveSelf = true;
        [NonSerialized] internal bool mKeep;
        public int layer;
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            transform = (Transform)Attach(typeof(Transform));
            Frames.sObjects.Add(this);
        }

        public bool activeSelf { get { return mActiveSelf; } }
        public bool activeInHierarchy { get { return mActiveSelf && (transform.mParent == null || transform.mParent.gameObject.activeInHierarchy); } }

        public void SetActive(bool value)
        {
            mActiveSelf = value;
            // Only Awake is sent here; Unity's SetActive also sends OnEnable or OnDisable to the
            // object's scripts.
            if (activeInHierarchy) Awaken();
        }

        // Awake, once, for every script of this object and its active children.
        internal void Awaken()
        {
            foreach (Component c in mComponents.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if (b != null && !b.mAwoken && !b.mDestroyed)
                {
                    b.mAwoken = true;
                    b.Send("Awake");
                }
            }
            foreach (Transform child in transform.mChildren.ToArray())
                if (child.gameObject.mActiveSelf) child.gameObject.Awaken();
        }

        internal Component Attach(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            return c;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!mComponents.Any(required.mType.IsInstanceOfType)) AddComponent(required.mType);
            Component c = Attach(type);
            if (activeInHierarchy) Awaken();
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in mComponents)
                if (c is T) return (T)(object)c;
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            return GetComponentsInChildren<T>().FirstOrDefault();
        }

        /// <summary>This object's and its children's, inactive ones left out.</summary>
        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(found);
            return found.ToArray();
        }

        void Collect<T>(List<T> found)
        {
            if (!activeInHierarchy) return;
            found.AddRange(mComponents.OfType<T>());
            foreach (Transform child in transform.mChildren) child.gameObject.Collect(found);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject mGameObject;
        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return mGameObject.GetComponentsInChildren<T>(); }

        /// <summary>The engine's own work on this component at the end of each frame.</summary>
        internal virtual void Tick(float deltaTime) { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool mAwoken;
        [NonSerialized] internal bool mStarted;
        static readonly Dictionary<(Type, string), MethodInfo> sMessages = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Calls a message as Unity does: by name, private or inherited, if the script has it.</summary>
        internal void Send(string message)
        {
            MethodInfo method;
            if (!sMessages.TryGetValue((GetType(), message), out method))
            {
                for (Type t = GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                sMessages[(GetType(), message)] = method;
            }
            // An exception thrown by the message reaches the caller of Send unwrapped. Unity
            // catches it, logs it and goes on with the other scripts.
            if (method != null) method.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null);
        }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        /// <summary>Turns the object itself; there is no renderer for it to turn.</summary>
        public Quaternion rotation = Quaternion.identity;
        [NonSerialized] internal Transform mParent;
        [NonSerialized] internal List<Transform> mChildren = new List<Transform>();

        public Transform parent { get { return mParent; } set { SetParent(value); } }
        public int childCount { get { return mChildren.Count; } }
        public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }

        public Vector3 position
        {
            // Parents' rotations are left out: the local position is only scaled. Unity also
            // rotates it by the parent's rotation.
            get { return mParent == null ? localPosition : mParent.position + Vector3.Scale(mParent.lossyScale, localPosition); }
            set
            {
                if (mParent == null) { localPosition = value; return; }
                Vector3 d = value - mParent.position, s = mParent.lossyScale;
                localPosition = new Vector3(d.x / s.x, d.y / s.y, d.z / s.z);
            }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 world = position;
            if (mParent != null) mParent.mChildren.Remove(this);
            mParent = parent;
            if (parent != null) parent.mChildren.Add(this);
            // Only the world position is kept. Unity also changes localScale and the local
            // rotation so that world scale and rotation stay the same.
            if (worldPositionStays) position = world;
        }
    }

    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class HideInInspector : Attribute { }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        internal readonly Type mType;
        public RequireComponent(Type requiredComponent) { mType = requiredComponent; }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public ContextMenu(string itemName) { }
    }
}
