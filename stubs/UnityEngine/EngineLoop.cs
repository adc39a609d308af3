// Stand-in for the Unity engine (not the engine): the host's frame loop, message calls, coroutines and destroys.
// EngineLoop is the host side and not a Unity API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static int building;
        internal static double time, realtime;
        internal static float deltaTime;
        public static int frameCount;

        internal class Pending
        {
            public MonoBehaviour owner; public string name; public double at;
            public Pending(MonoBehaviour owner, string name, double at) { this.owner = owner; this.name = name; this.at = at; }
        }

        /// <summary>Runs build with Awake/OnEnable held back until it returns, as a scene load does.</summary>
        public static void Build(Action build)
        {
            building++;
            try { build(); }
            finally { building--; }
            foreach (GameObject go in objects.ToArray())
                if (go.transform.parent == null) Refresh(go);
        }

        /// <summary>One frame of 0.02 s.</summary>
        public static void Frame()
        {
            frameCount++;
            // realtime advances by exactly 0.02 each frame, unlike Unity's realtimeSinceStartup,
            // which follows the wall clock.
            realtime += 0.02;
            deltaTime = Time.fixedDeltaTime * Time.timeScale;
            time += deltaTime;
            // FixedUpdate and the physics step run exactly once per frame, and not at all while
            // timeScale is 0. Unity runs FixedUpdate zero or more times per frame to keep pace
            // with elapsed time.
            if (Time.timeScale > 0)
            {
                Broadcast("FixedUpdate");
                Physics2D.Step();
            }
            Broadcast("Update");
            foreach (Coroutine co in coroutines.ToArray()) if (!co.done && Ready(co)) Step(co);
            coroutines.RemoveAll(c => c.done);
            foreach (Pending p in invokes.ToArray())
                if (p.at <= time + 1e-6)
                {
                    invokes.Remove(p);
                    if (p.owner) Call(p.owner, p.name, null, false);
                }
            Broadcast("LateUpdate");
            foreach (var d in destroys.ToArray())
                if (d.Value <= time + 1e-6) { destroys.Remove(d); DestroyNow(d.Key); }
            SceneManagement.SceneManager.LoadPending();
            Input.EndFrame();
        }

        public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }

        /// <summary>Destroys every object and clears time, input and physics (for tests).</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
            time = realtime = 0; deltaTime = 0; frameCount = 0;
            Time.timeScale = 1;
            Input.Clear();
            Physics2D.Clear();
            Application.quitRequested = false;
            SceneManagement.SceneManager.pending = -1;
        }

        static void Broadcast(string message)
        {
            // A first pass runs every pending Start before any behaviour gets the message, as in Unity.
            ForEachBehaviour(null);
            ForEachBehaviour(message);
        }

        static void ForEachBehaviour(string message)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.activeCached) continue;
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.enabled || mb.destroyed || !go.activeCached) continue;
                    if (!mb.started)
                    {
                        mb.started = true;
                        Call(mb, "Start", null, false);
                    }
                    if (message != null && mb.enabled && go.activeCached) Call(mb, message, null, false);
                }
            }
        }

        internal static MethodInfo FindMethod(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo m)) return m;
            for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == 0)) m = mi;
            return methods[(type, name)] = m;
        }

        /// <summary>Calls the message method of that name on c, as the engine calls it; false when it has none.</summary>
        internal static bool Call(Component c, string name, object value, bool hasValue)
        {
            MethodInfo m = FindMethod(c.GetType(), name);
            if (m == null) return false;
            object result;
            try { result = m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException.GetType().Name + " in " + c.GetType().Name + "." + name + ": " + e.InnerException.Message + "\n" + e.InnerException.StackTrace);
                return true;
            }
            if (result is IEnumerator routine && c is MonoBehaviour mb) StartCoroutine(mb, routine, name);
            return true;
        }

        /// <summary>Awake (once) and OnEnable for a component on an active object.</summary>
        internal static void Wake(Component c)
        {
            if (c.destroyed || !c.gameObject.activeCached) return;
            if (c is MonoBehaviour mb && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake", null, false);
            }
            if (c is Behaviour b && b.enabled && !c.destroyed && c.gameObject.activeCached)
            {
                Call(b, "OnEnable", null, false);
                if (b is AudioSource a && a.playOnAwake && a.clip != null) a.Play();
            }
        }

        /// <summary>Sends Awake/OnEnable or OnDisable where activity in the hierarchy changed under go.</summary>
        internal static void Refresh(GameObject go)
        {
            if (building > 0 || go.destroyed) return;
            bool now = go.activeInHierarchy;
            if (now != go.activeCached)
            {
                go.activeCached = now;
                foreach (Component c in go.components.ToArray())
                {
                    if (now) Wake(c);
                    else if (c is Behaviour b && b.enabled && !c.destroyed)
                    {
                        if (!(c is MonoBehaviour mb) || mb.awoken) Call(c, "OnDisable", null, false);
                        if (c is MonoBehaviour m2) StopCoroutines(m2, null, null);
                    }
                    if (go.activeCached != now) return;
                }
            }
            foreach (Transform child in go.transform.children.ToArray()) Refresh(child.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            if (Object.Alive(obj)) destroys.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj)) return;
            if (obj is GameObject go)
            {
                if (go.activeCached)
                {
                    go.activeSelfField = false;
                    Refresh(go);
                }
                DestroyTree(go);
                go.transform.parentTransform?.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (c is Behaviour b && b.enabled && c.gameObject.activeCached) Call(c, "OnDisable", null, false);
                if (c is MonoBehaviour mb) { StopCoroutines(mb, null, null); if (mb.awoken) Call(c, "OnDestroy", null, false); }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour mb && mb.awoken && !mb.destroyed) Call(mb, "OnDestroy", null, false);
            foreach (Component c in go.components) c.destroyed = true;
            go.destroyed = true;
            objects.Remove(go);
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            var co = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static bool Ready(Coroutine co)
        {
            if (!co.owner || !co.owner.gameObject.activeInHierarchy) { co.done = true; return false; }
            if (co.waiting is Coroutine other) return other.done;
            if (co.waiting is WaitForSeconds) return time + 1e-6 >= co.resumeAt;
            if (co.waiting is WaitForSecondsRealtime) return realtime + 1e-6 >= co.resumeAt;
            // Any other yielded value resumes on the next frame after Update. Unity instead
            // resumes WaitForEndOfFrame later in the same frame and WaitForFixedUpdate after the
            // next fixed step.
            return co.steppedFrame < frameCount;
        }

        static void Step(Coroutine co)
        {
            co.steppedFrame = frameCount;
            bool more;
            try { more = co.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogError(e.GetType().Name + " in coroutine " + co.name + ": " + e.Message + "\n" + e.StackTrace);
                more = false;
            }
            if (!more) { co.done = true; return; }
            object y = co.routine.Current;
            if (y is IEnumerator nested) y = StartCoroutine(co.owner, nested, null);
            co.waiting = y;
            if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
            if (y is WaitForSecondsRealtime r) co.resumeAt = realtime + r.seconds;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name, Coroutine which)
        {
            foreach (Coroutine co in coroutines)
                if (co.owner == owner && (which == null || co == which) && (name == null || co.name == name)) co.done = true;
        }
    }
}
