// Stand-in for the Unity engine's player loop: the list of live objects, the lifecycle messages
// (Awake, OnEnable, Start, FixedUpdate, Update, LateUpdate, OnGUI, OnDisable, OnDestroy),
// coroutines, Invoke, Destroy, Instantiate and level loading. The host drives it frame by frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> s_Objects = new List<GameObject>();
        static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<float, Object>> s_TimedDestroy = new List<KeyValuePair<float, Object>>();
        static readonly List<Object> s_DestroyQueue = new List<Object>();
        static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
        static readonly Dictionary<string, MethodInfo> s_Methods = new Dictionary<string, MethodInfo>();
        static float s_FixedAccumulator;
        internal static string s_PendingLevel;
        internal static bool s_PendingAdditive;
        internal static readonly List<AsyncOperation> s_PendingOps = new List<AsyncOperation>();

        /// <summary>True while the host builds a scene: no message is sent until EndBuild.</summary>
        public static bool Building;
        /// <summary>True while the host builds prefabs: objects made then are not in the scene.</summary>
        public static bool BuildingPrefab;
        /// <summary>Builds the named scene's objects; set by the host.</summary>
        public static Action<string> SceneBuilder;
        public static int FrameCount;

        class InvokeEntry { public MonoBehaviour target; public string method; public float due, repeat; }

        internal static void Register(GameObject go) { if (!go.m_IsPrefab) s_Objects.Add(go); }
        internal static List<GameObject> AllObjects() { s_Objects.RemoveAll(g => g.m_Destroyed); return new List<GameObject>(s_Objects); }

        /// <summary>Every live object, in creation order.</summary>
        public static IEnumerable<GameObject> Objects { get { return AllObjects(); } }

        /// <summary>Forgets every object, wait and setting: a fresh start (tests use it).</summary>
        public static void Reset()
        {
            s_Objects.Clear(); s_Coroutines.Clear(); s_TimedDestroy.Clear(); s_DestroyQueue.Clear(); s_Invokes.Clear();
            s_PendingLevel = null; s_PendingOps.Clear(); s_FixedAccumulator = 0; FrameCount = 0;
            Time.Reset(); Input.Clear(); PlayerPrefs.Reset(); Physics.Reset(); GUI.Reset();
            Application.Reset(); Building = false; BuildingPrefab = false;
        }

        internal static List<GameObject> Tree(GameObject root)
        {
            List<GameObject> l = new List<GameObject>();
            Stack<Transform> st = new Stack<Transform>(); st.Push(root.transform);
            while (st.Count > 0)
            {
                Transform t = st.Pop(); l.Add(t.gameObject);
                for (int i = t.m_Children.Count - 1; i >= 0; i--) st.Push(t.m_Children[i]);
            }
            return l;
        }
        internal static string PathOf(GameObject g)
        {
            string p = g.name;
            for (Transform t = g.transform.m_Parent; t != null; t = t.m_Parent) p = t.name + "/" + p;
            return p;
        }

        internal static List<GameObject> ActiveTree(GameObject go)
        {
            List<GameObject> l = new List<GameObject>();
            foreach (GameObject g in Tree(go)) if (g.activeInHierarchy) l.Add(g);
            return l;
        }

        internal static void ActivationChanged(List<GameObject> before, GameObject go)
        {
            if (Building || go.m_IsPrefab) return;
            List<GameObject> after = ActiveTree(go);
            foreach (GameObject g in before)
                if (!after.Contains(g)) Disable(g);
            foreach (GameObject g in after)
                if (!before.Contains(g)) Enable(g);
        }

        static void Enable(GameObject g, bool newOnly = false)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                if (c is MonoBehaviour mb && !mb.m_Destroyed && g.activeInHierarchy && !(newOnly && mb.m_Awoken)) Wake(mb);
            }
        }
        // Awake the first time, then OnEnable while the behaviour is enabled and its object active.
        static void Wake(MonoBehaviour mb)
        {
            if (!mb.m_Awoken) { mb.m_Awoken = true; Call(mb, "Awake"); }
            if (mb.enabled && !mb.m_Destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }
        static void Disable(GameObject g)
        {
            foreach (Component c in g.m_Components.ToArray())
            {
                if (!(c is MonoBehaviour mb) || mb.m_Destroyed) continue;
                mb.StopAllCoroutines();
                if (mb.m_Awoken && mb.enabled) Call(mb, "OnDisable");
            }
        }

        internal static void ComponentAdded(Component c)
        {
            if (!Building && c is MonoBehaviour mb && c.m_GameObject.activeInHierarchy) Wake(mb);
        }

        /// <summary>Sends Awake and OnEnable to every active object built since Building was set.</summary>
        public static void EndBuild()
        {
            Building = false;
            foreach (GameObject g in AllObjects())
                if (g.activeInHierarchy) Enable(g, true); // objects kept from the last scene are enabled already
        }

        // Unity's serializer gives public strings and arrays empty values, never null.
        internal static void SerializerDefaults(Component c)
        {
            if (!(c is MonoBehaviour)) return;
            foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
            {
                if (f.IsInitOnly || f.GetValue(c) != null) continue;
                if (f.FieldType == typeof(string)) f.SetValue(c, "");
                else if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
            }
        }

        // ---- messages -------------------------------------------------------------------------

        internal static MethodInfo FindMethod(Type t, string name)
        {
            string key = t.FullName + ":" + name;
            if (s_Methods.TryGetValue(key, out MethodInfo found)) return found;
            MethodInfo m = null;
            for (Type ty = t; ty != null && m == null && ty != typeof(MonoBehaviour); ty = ty.BaseType)
                foreach (MethodInfo mi in ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && (m == null || mi.GetParameters().Length < m.GetParameters().Length)) m = mi;
            s_Methods[key] = m;
            return m;
        }

        /// <summary>Calls the named method on the behaviour, with the arguments when it takes them.
        /// A method returning IEnumerator runs as a coroutine. False when there is no such method.</summary>
        internal static bool Call(MonoBehaviour mb, string name, object[] args = null)
        {
            MethodInfo m = FindMethod(mb.GetType(), name);
            if (m == null) return false;
            int n = m.GetParameters().Length;
            object[] a = n == 0 ? null : new object[n];
            if (n > 0 && args != null) Array.Copy(args, a, Math.Min(n, args.Length));
            try
            {
                object r = m.Invoke(mb, a);
                if (r is IEnumerator e) StartCoroutine(mb, e);
            }
            catch (TargetInvocationException ex) { LogException(ex.InnerException, mb, name); }
            return true;
        }

        internal static void LogException(Exception e, Object context, string where)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message + " (in " + context.GetType().Name + "." + where + ")\n" + e.StackTrace);
        }

        static IEnumerable<MonoBehaviour> LiveBehaviours()
        {
            foreach (GameObject g in AllObjects())
            {
                if (!g.activeInHierarchy) continue;
                foreach (Component c in g.m_Components.ToArray())
                    if (c is MonoBehaviour mb && !mb.m_Destroyed && mb.enabled && mb.m_Awoken && g.activeInHierarchy) yield return mb;
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.m_Started) Call(mb, message);
        }

        /// <summary>Sends a message to every live behaviour, started or not (OnApplicationQuit).</summary>
        internal static void SendToAll(string message)
        {
            foreach (MonoBehaviour mb in LiveBehaviours()) Call(mb, message);
        }

        // ---- frame ----------------------------------------------------------------------------

        /// <summary>Runs one frame of dt seconds of real time.</summary>
        public static void Step(float dt)
        {
            FrameCount++;
            Time.Advance(dt);
            for (int i = s_TimedDestroy.Count - 1; i >= 0; i--)
                if (s_TimedDestroy[i].Key <= Time.time) { Object o = s_TimedDestroy[i].Value; s_TimedDestroy.RemoveAt(i); DestroyNow(o); }

            StartPending();

            s_FixedAccumulator += Time.deltaTime;
            while (Time.timeScale > 0 && s_FixedAccumulator >= Time.fixedDeltaTime)
            {
                s_FixedAccumulator -= Time.fixedDeltaTime;
                Time.s_InFixed = true;
                Broadcast("FixedUpdate");
                Physics.Step(Time.fixedDeltaTime);
                Time.s_InFixed = false;
                ResumeCoroutines(Coroutine.Phase.Fixed);
            }

            Broadcast("Update");
            ResumeCoroutines(Coroutine.Phase.Update);
            RunInvokes();
            Broadcast("LateUpdate");
            // the renderer: each camera's image effects get its (blank) picture
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (mb.m_Started && mb.gameObject.GetComponent<Camera>() != null)
                    Call(mb, "OnRenderImage", new object[] { new RenderTexture(), new RenderTexture() });
            // OnGUI is sent once per frame here. Unity sends it at least twice a frame, once for
            // each GUI event such as layout and repaint.
            Broadcast("OnGUI");
            GUI.EndFrame();
            ResumeCoroutines(Coroutine.Phase.EndOfFrame);
            Input.Clear();
            FlushDestroy();
            if (s_PendingLevel != null) LoadPending();
        }

        /// <summary>Sends Start to the behaviours that have not had it: before a frame's first Update,
        /// and before the host hands in a touch, as Unity starts new objects before input reaches them.</summary>
        public static void StartPending()
        {
            foreach (MonoBehaviour mb in LiveBehaviours())
                if (!mb.m_Started && !mb.m_Destroyed) { mb.m_Started = true; Call(mb, "Start"); }
        }

        static void FlushDestroy()
        {
            while (s_DestroyQueue.Count > 0)
            {
                Object o = s_DestroyQueue[0]; s_DestroyQueue.RemoveAt(0);
                DestroyNow(o);
            }
        }

        static void LoadPending()
        {
            string level = s_PendingLevel; bool additive = s_PendingAdditive;
            s_PendingLevel = null;
            if (!additive)
                foreach (GameObject g in AllObjects())
                    if (g.transform.m_Parent == null && !g.m_KeepOnLoad) DestroyNow(g);
            Application.s_LoadedLevel = level;
            Building = true;
            try { SceneBuilder?.Invoke(level); }
            finally { EndBuild(); }
            foreach (AsyncOperation op in s_PendingOps) op.isDone = true;
            s_PendingOps.Clear();
        }

        /// <summary>Loads the scene now (the host's start).</summary>
        public static void LoadLevelNow(string name) { s_PendingLevel = name; s_PendingAdditive = false; LoadPending(); }

        // ---- destroy --------------------------------------------------------------------------

        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            if (t > 0) s_TimedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
            else if (!s_DestroyQueue.Contains(obj)) s_DestroyQueue.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            if (ReferenceEquals(obj, null) || obj.m_Destroyed) return;
            // Destroying a Transform here destroys its whole GameObject. Unity refuses to destroy
            // a Transform and logs an error instead.
            if (obj is Transform tr) obj = tr.gameObject;
            if (obj is GameObject go)
            {
                List<GameObject> tree = Tree(go);
                foreach (GameObject g in tree) if (g.activeInHierarchy) Disable(g);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.m_Components.ToArray()) DestroyComponent(c, false);
                    g.m_Destroyed = true;
                }
                if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
                s_Objects.RemoveAll(g => g.m_Destroyed);
            }
            else if (obj is Component c) DestroyComponent(c, true);
            else obj.m_Destroyed = true;
        }

        static void DestroyComponent(Component c, bool alone)
        {
            if (c is MonoBehaviour mb)
            {
                if (alone && mb.m_Awoken && mb.enabled && c.m_GameObject.activeInHierarchy) Call(mb, "OnDisable");
                mb.StopAllCoroutines();
                CancelInvoke(mb, null);
                if (mb.m_Awoken) Call(mb, "OnDestroy");
            }
            c.m_Destroyed = true;
            if (alone) c.m_GameObject.m_Components.Remove(c);
        }

        // ---- instantiate ----------------------------------------------------------------------

        internal static Object Instantiate(Object original)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            bool wasBuilding = Building;
            Building = true;
            GameObject copy;
            bool prefab = BuildingPrefab; BuildingPrefab = false;
            try { copy = CloneTree(src, null, map); }
            finally { BuildingPrefab = prefab; Building = wasBuilding; }
            copy.name = src.name + "(Clone)";
            copy.transform.localPosition = src.transform.position;
            copy.transform.localRotation = src.transform.rotation;
            copy.transform.localScale = src.transform.lossyScale;
            foreach (KeyValuePair<Object, Object> kv in map)
                if (kv.Value is Component c && !(c is Transform)) CopyFields((Component)kv.Key, c, map);
            if (!Building && copy.activeInHierarchy) foreach (GameObject g in ActiveTree(copy)) Enable(g);
            return original is GameObject ? copy : map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(src.name, false) { tag = src.tag, layer = src.layer };
            g.m_ActiveSelf = src.m_ActiveSelf;
            map[src] = g; map[src.transform] = g.transform;
            Transform t = g.transform;
            t.m_Parent = parent; if (parent != null) parent.m_Children.Add(t);
            t.localPosition = src.transform.localPosition; t.localRotation = src.transform.localRotation; t.localScale = src.transform.localScale;
            foreach (Component c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType());
                n.m_GameObject = g;
                g.m_Components.Add(n);
                map[c] = n;
            }
            foreach (Transform child in src.transform.m_Children) CloneTree(child.gameObject, t, map);
            return g;
        }

        static bool IsEngineType(Type t) { return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour); }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour bf) ((Behaviour)to).enabled = bf.enabled;
            bool engineSide = from.GetType().Assembly == typeof(Engine).Assembly;
            for (Type t = from.GetType(); t != null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = engineSide || t.Assembly == typeof(Engine).Assembly
                        || ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false));
                    if (!serialized || f.IsInitOnly) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array n = (Array)a.Clone();
                if (typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
                return n;
            }
            if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(Remap(e, map));
                return n;
            }
            return v;
        }

        // ---- coroutines -----------------------------------------------------------------------

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            Coroutine c = new Coroutine(owner, routine);
            if (owner.m_Destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return c;
            }
            owner.m_Coroutines.Add(c);
            s_Coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal static void Forget(Coroutine c) { s_Coroutines.Remove(c); c.m_Owner.m_Coroutines.Remove(c); }

        static void ResumeCoroutines(Coroutine.Phase phase)
        {
            foreach (Coroutine c in s_Coroutines.ToArray())
                if (!c.m_Done && c.Ready(phase)) c.Advance();
        }

        // ---- invoke ---------------------------------------------------------------------------

        internal static void AddInvoke(MonoBehaviour mb, string method, float delay, float repeat)
        {
            s_Invokes.Add(new InvokeEntry { target = mb, method = method, due = Time.time + delay, repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string method)
        {
            s_Invokes.RemoveAll(e => e.target == mb && (method == null || e.method == method));
        }
        static void RunInvokes()
        {
            foreach (InvokeEntry e in s_Invokes.ToArray())
            {
                if (e.due > Time.time || !s_Invokes.Contains(e)) continue;
                if (e.target == null) { s_Invokes.Remove(e); continue; }
                if (e.repeat > 0) e.due += e.repeat; else s_Invokes.Remove(e);
                if (e.target.isActiveAndEnabled) Call(e.target, e.method);
            }
        }
    }

    public class YieldInstruction { }

    public class Coroutine : YieldInstruction
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        internal readonly MonoBehaviour m_Owner;
        internal bool m_Done;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        int m_Frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Stack.Push(routine); }

        internal void Stop() { m_Done = true; Engine.Forget(this); }

        internal bool Ready(Phase phase)
        {
            object w = m_Wait;
            if (w is WaitForFixedUpdate) return phase == Phase.Fixed;
            if (w is WaitForEndOfFrame) return phase == Phase.EndOfFrame;
            if (phase != Phase.Update) return false;
            if (w is WaitForSeconds s) return Time.time >= s.m_Until;
            if (w is Coroutine c) return c.m_Done;
            if (w is AsyncOperation op) return op.isDone;
            if (w is WWW www) return www.isDone;
            return Engine.FrameCount > m_Frame;
        }

        internal void Advance()
        {
            while (m_Stack.Count > 0)
            {
                IEnumerator top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Engine.LogException(e, m_Owner, "coroutine"); Stop(); return; }
                if (m_Done) return;
                if (!more) { m_Stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { m_Stack.Push(nested); continue; }
                if (y is WaitForSeconds s) s.m_Until = Time.time + s.m_Seconds;
                m_Wait = y;
                m_Frame = Engine.FrameCount;
                return;
            }
            m_Done = true;
            Engine.Forget(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        internal float m_Until;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
}
