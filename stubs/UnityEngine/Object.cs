// Stand-in for the Unity engine (not the engine): objects, game objects, components and behaviours.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public virtual string name { get { return objectName; } set { objectName = value; } }

        internal static bool Alive(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
        public static implicit operator bool(Object o) { return Alive(o); }
        public static bool operator ==(Object a, Object b)
        {
            bool aAlive = Alive(a), bAlive = Alive(b);
            return aAlive && bAlive ? ReferenceEquals(a, b) : aAlive == bAlive;
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public override bool Equals(object o) { return o is Object ob ? this == ob : (o == null && !Alive(this)); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        /// <summary>Takes effect at the end of the frame, or after t seconds of scaled time.</summary>
        public static void Destroy(Object obj, float t = 0f) { EngineLoop.ScheduleDestroy(obj, t); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (Alive(go)) go.transform.root.gameObject.keep = true;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiate(original, position, rotation, null);
        }

        /// <summary>Deep-copies the GameObject tree of original, pointing references inside it at the copies.</summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineLoop.building++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, null, map);
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
                copy.name = source.name + "(Clone)";
                copy.transform.SetParent(parent, false);
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            finally { EngineLoop.building--; }
            EngineLoop.Refresh(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(source.name);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.activeSelfField = source.activeSelfField;
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.transform.parentTransform = parent;
            if (parent != null) parent.children.Add(copy.transform);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.rotation = source.transform.rotation;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                nc.gameObjectField = copy;
                copy.components.Add(nc);
                map[c] = nc;
            }
            foreach (Transform child in source.transform.children.ToArray())
                CloneTree(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsNotSerialized && !f.IsInitOnly) f.SetValue(to, CloneValue(f.GetValue(from), map));
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType || v is Delegate) return v;
            if (map.TryGetValue(v, out object mapped)) return mapped;
            if (v is Object) return v;
            if (v is Array a)
            {
                var na = (Array)a.Clone();
                for (int i = 0; i < na.Length; i++) na.SetValue(CloneValue(a.GetValue(i), map), i);
                return na;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var nl = (IList)Activator.CreateInstance(v.GetType());
                foreach (object o in list) nl.Add(CloneValue(o, map));
                return nl;
            }
            // An object whose class is not marked Serializable is shared with the original here;
            // Unity does not serialize such a field, so Unity's clone would keep its own initial
            // value.
            if (!v.GetType().IsSerializable) return v;
            object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
            // Because map records each copied plain object, two fields that share one object still
            // share one copy here, while Unity serializes such references inline and gives each
            // field its own copy.
            map[v] = copy;
            for (Type t = v.GetType(); t != null && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly) f.SetValue(copy, CloneValue(f.GetValue(v), map));
            return copy;
        }
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] internal bool activeSelfField = true, activeCached, keep, prefab;
        [NonSerialized] readonly Transform transformField;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transformField = new Transform();
            transformField.gameObjectField = this;
            components.Add(transformField);
            EngineLoop.objects.Add(this);
            if (EngineLoop.building == 0) activeCached = activeInHierarchy;
        }

        public Transform transform { get { return transformField; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfField; } }
        public bool activeInHierarchy
        {
            get
            {
                if (destroyed || !activeSelfField || prefab) return false;
                return transformField.parentTransform == null || transformField.parentTransform.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (activeSelfField == value) return;
            activeSelfField = value;
            EngineLoop.Refresh(this);
        }

        /// <summary>Host side (not a Unity API): keeps this object out of the scene as a prefab; it gets no messages.</summary>
        public void KeepOutOfScene()
        {
            prefab = true;
            EngineLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            // Only the first two types of each RequireComponent are added here; Unity also adds
            // the third type, m_Type2.
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type needed in new[] { r.m_Type0, r.m_Type1 })
                    if (needed != null && needed != type && GetComponent(needed) == null) AddComponent(needed);
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObjectField = this;
            components.Add(c);
            if (activeCached && EngineLoop.building == 0) EngineLoop.Wake(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T GetComponentInChildren<T>()
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>()
        {
            var found = new List<T>();
            Collect(transformField, found);
            return found.ToArray();
        }

        static void Collect<T>(Transform t, List<T> found)
        {
            if (!t.gameObject.activeInHierarchy && !t.gameObject.prefab) return;
            foreach (Component c in t.gameObject.components)
                if (c is T tc && !c.destroyed) found.Add(tc);
            foreach (Transform child in t.children) Collect(child, found);
        }

        /// <summary>Active objects only; "/a/b" starts at a root object, "a/b" at any object named a.</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject go in EngineLoop.objects.ToArray())
            {
                if (go.name != parts[0] || (name.StartsWith("/") && go.transform.parent != null)) continue;
                Transform t = go.transform;
                for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            foreach (Component c in components.ToArray())
                if (!c.destroyed && activeInHierarchy) found |= EngineLoop.Call(c, methodName, value, true);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

        public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool found = false;
            for (Transform t = transformField; t != null; t = t.parent)
                foreach (Component c in t.gameObject.components.ToArray())
                    if (!c.destroyed && t.gameObject.activeInHierarchy) found |= EngineLoop.Call(c, methodName, value, true);
            if (!found && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectField;

        public GameObject gameObject { get { return gameObjectField; } }
        public Transform transform { get { return gameObjectField.transform; } }
        public override string name { get { return gameObjectField.name; } set { gameObjectField.name = value; } }
        public string tag { get { return gameObjectField.tag; } set { gameObjectField.tag = value; } }

        public T GetComponent<T>() { return gameObjectField.GetComponent<T>(); }
        public Component GetComponent(Type type) { return gameObjectField.GetComponent(type); }
        public T GetComponentInChildren<T>() { return gameObjectField.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObjectField.GetComponentsInChildren<T>(); }
        public void SendMessage(string methodName) { gameObjectField.SendMessage(methodName); }
        public void SendMessage(string methodName, object value) { gameObjectField.SendMessage(methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) { gameObjectField.SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectField.SendMessage(methodName, value, options); }
        public void SendMessageUpwards(string methodName, object value) { gameObjectField.SendMessageUpwards(methodName, value); }
        public void SendMessageUpwards(string methodName, object value, SendMessageOptions options) { gameObjectField.SendMessageUpwards(methodName, value, options); }
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                if (gameObjectField != null && gameObjectField.activeCached && EngineLoop.building == 0)
                {
                    if (value && this is MonoBehaviour mb && !mb.awoken) EngineLoop.Wake(this);
                    else EngineLoop.Call(this, value ? "OnEnable" : "OnDisable", null, false);
                }
            }
        }

        public bool isActiveAndEnabled { get { return enabledField && gameObjectField.activeInHierarchy; } }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine) { return EngineLoop.StartCoroutine(this, routine, null); }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = EngineLoop.FindMethod(GetType(), methodName);
            return EngineLoop.StartCoroutine(this, (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[1]), methodName);
        }

        public void StopCoroutine(string methodName) { EngineLoop.StopCoroutines(this, methodName, null); }
        public void StopCoroutine(Coroutine routine) { EngineLoop.StopCoroutines(this, null, routine); }
        public void StopAllCoroutines() { EngineLoop.StopCoroutines(this, null, null); }
        public void Invoke(string methodName, float time) { EngineLoop.invokes.Add(new EngineLoop.Pending(this, methodName, Time.time + time)); }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal string name;
        internal IEnumerator routine;
        internal object waiting;
        internal double resumeAt;
        internal bool done;
        internal int steppedFrame;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class WaitForSecondsRealtime
    {
        internal float seconds;
        public WaitForSecondsRealtime(float time) { seconds = time; }
    }

    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }
}
