// Stand-in for Unity's UnityEngine engine API: the host (world, frame loop, messages, coroutines, Invoke, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Host
    {
        public static event Action Resetting;
        public static event Action<float, float> Ticking;
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        public static readonly List<string> openedUrls = new List<string>();
        public static readonly List<string> log = new List<string>();
        public static bool echo = true;

        internal static readonly List<GameObject> s_Objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        internal static readonly List<Timer> s_Timers = new List<Timer>();
        internal static string s_ActiveScene = "";
        internal static double s_Time, s_Unscaled;
        internal static float s_DeltaTime, s_UnscaledDeltaTime;
        internal static int s_FrameCount;
        static string s_TempFolder;

        public static void Reset()
        {
            foreach (var go in s_Objects.ToArray())
                if (go.transform.m_Parent is null) DestroyNow(go);
            s_Objects.Clear();
            s_Behaviours.Clear();
            s_Coroutines.Clear();
            s_Timers.Clear();
            s_Time = s_Unscaled = 0;
            s_DeltaTime = s_UnscaledDeltaTime = 0;
            s_FrameCount = 0;
            Time.timeScale = 1;
            Time.fixedDeltaTime = 0.02f;
            s_ActiveScene = "";
            openedUrls.Clear();
            log.Clear();
            if (s_TempFolder != null)
            {
                try { Directory.Delete(s_TempFolder, true); }
                catch (Exception) { }
            }
            Application.persistentDataPath = NewTempFolder();
            Random.InitState(12345);
            Resetting?.Invoke();
        }

        internal static string NewTempFolder()
        {
            s_TempFolder = Path.Combine(Path.GetTempPath(), "unity-host-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(s_TempFolder);
            return s_TempFolder;
        }

        public static void Frame(float dt = 1f / 60f)
        {
            s_UnscaledDeltaTime = dt;
            s_DeltaTime = dt * Time.timeScale;
            s_Time += s_DeltaTime;
            s_Unscaled += dt;
            s_FrameCount++;
            var behaviours = s_Behaviours.ToArray();
            foreach (var b in behaviours)
            {
                if (!b.m_Live || b.m_Started) continue;
                b.m_Started = true;
                Send(b, "Start");
            }
            foreach (var b in behaviours)
                if (b.m_Live && b.m_Started) Send(b, "Update");
            foreach (var c in s_Coroutines.ToArray()) c.Step();
            s_Coroutines.RemoveAll(c => c.m_Done);
            foreach (var t in s_Timers.Where(t => t.at <= s_Time).OrderBy(t => t.at).ToList())
            {
                if (!s_Timers.Remove(t)) continue;
                if (t.method == null) DestroyNow(t.target);
                else if (t.target) Call((MonoBehaviour)t.target, t.method);
            }
            if (Ticking == null) return;
            foreach (Action<float, float> h in Ticking.GetInvocationList())
            {
                try { h(s_DeltaTime, dt); }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        public static void Run(float seconds, float dt = 1f / 60f)
        {
            double end = s_Unscaled + seconds - 1e-6;
            while (s_Unscaled < end) Frame(dt);
        }

        public static GameObject Prefab(string name) => new GameObject(name) { m_Asset = true };

        public static void CollisionEnter(GameObject receiver, Collision2D c) => Deliver(receiver, "OnCollisionEnter2D", c, typeof(Collision2D));
        public static void CollisionStay(GameObject receiver, Collision2D c) => Deliver(receiver, "OnCollisionStay2D", c, typeof(Collision2D));
        public static void TriggerEnter(GameObject receiver, Collider2D other) => Deliver(receiver, "OnTriggerEnter2D", other, typeof(Collider2D));

        static void Deliver(GameObject go, string message, object arg, Type argType)
        {
            // Disabled behaviours are skipped here, so they get no collision or trigger messages.
            // Unity sends OnCollisionEnter2D, OnCollisionStay2D and OnTriggerEnter2D to disabled
            // MonoBehaviours as well, so that a script can enable itself in response.
            foreach (var c in go.m_Components.ToArray())
                if (c is MonoBehaviour m && m && m.enabled) Send(m, message, arg, argType);
        }

        // Messages: any access level, looked up on the runtime type and its bases, cached per type.
        static readonly Dictionary<(Type, string), MethodInfo> s_Methods = new Dictionary<(Type, string), MethodInfo>();

        static MethodInfo FindMethod(Type type, string name, Type argType)
        {
            if (s_Methods.TryGetValue((type, name), out var found)) return found;
            for (var t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(m => m.Name == name && !m.IsGenericMethodDefinition && (m.GetParameters().Length == 0 ||
                        argType != null && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(argType)));
            return s_Methods[(type, name)] = found;
        }

        internal static void Send(MonoBehaviour target, string message, object arg = null, Type argType = null)
        {
            var m = FindMethod(target.GetType(), message, argType);
            if (m == null) return;
            try
            {
                var r = m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length == 0 ? null : new[] { arg }, null);
                if (r is IEnumerator routine) target.StartCoroutine(routine);
            }
            catch (Exception e) { Debug.LogException(e); }
        }

        static void Call(MonoBehaviour target, string method)
        {
            if (FindMethod(target.GetType(), method, null) == null)
                Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
            else Send(target, method);
        }

        internal static object Create(Type t)
        {
            var ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(BindingFlags.DoNotWrapExceptions, null, null, null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        static void CollectObjects(GameObject go, List<GameObject> list)
        {
            list.Add(go);
            foreach (var child in go.transform.m_Children) CollectObjects(child.gameObject, list);
        }

        internal static void RefreshTree(GameObject go)
        {
            var objects = new List<GameObject>();
            CollectObjects(go, objects);
            foreach (var m in objects.SelectMany(g => g.m_Components.OfType<MonoBehaviour>()).ToList()) m.UpdateState();
        }

        internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var src = original as GameObject ?? (original as Component)?.gameObject;
            if (src is null) return original.CloneAsset();
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var root = CloneTree(src, null, map);
            foreach (var pair in map)
                if (pair.Key is Component c) Serializer.CopyFields(c, (Component)pair.Value, map);
            root.name = src.name + "(Clone)";
            var t = root.transform;
            if (parent is not null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            if (place)
            {
                t.position = position;
                t.rotation = rotation;
            }
            else if (parent is null)
            {
                t.m_LocalPosition = src.transform.position;
                t.m_LocalRotation = src.transform.rotation;
            }
            RefreshTree(root);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { layer = src.layer, tag = src.tag, m_Active = src.m_Active };
            if (src.transform is RectTransform) go.ReplaceTransform(new RectTransform());
            Transform t = go.transform, st = src.transform;
            t.m_LocalPosition = st.m_LocalPosition;
            t.m_LocalRotation = st.m_LocalRotation;
            t.m_LocalScale = st.m_LocalScale;
            if (parent is not null)
            {
                t.m_Parent = parent;
                parent.m_Children.Add(t);
            }
            map[src] = go;
            map[st] = t;
            foreach (var c in src.m_Components)
            {
                if (c is Transform) continue;
                var copy = (Component)Create(c.GetType());
                copy.m_GameObject = go;
                go.m_Components.Add(copy);
                map[c] = copy;
                if (copy is MonoBehaviour m) s_Behaviours.Add(m);
            }
            foreach (var child in st.m_Children) CloneTree(child.gameObject, t, map);
            return go;
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj) || obj.m_Destroying) return;
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            obj.m_Destroying = true;
            if (obj is GameObject go)
            {
                var objects = new List<GameObject>();
                CollectObjects(go, objects);
                var components = objects.SelectMany(g => g.m_Components).ToList();
                foreach (var o in objects) o.m_Destroying = true;
                foreach (var c in components) c.m_Destroying = true;
                var behaviours = components.OfType<MonoBehaviour>().ToList();
                foreach (var m in behaviours) Disable(m);
                foreach (var m in behaviours)
                    if (m.m_Awoken) Send(m, "OnDestroy");
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                foreach (var o in objects) o.m_Destroyed = true;
                foreach (var c in components) c.m_Destroyed = true;
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    Disable(m);
                    if (m.m_Awoken) Send(m, "OnDestroy");
                }
                c.gameObject.m_Components.Remove(c);
                c.m_Destroyed = true;
            }
            else obj.m_Destroyed = true;
            s_Objects.RemoveAll(g => g.m_Destroyed);
            s_Behaviours.RemoveAll(m => m.m_Destroyed);
            foreach (var co in s_Coroutines)
                if (co.m_Owner.m_Destroyed) co.m_Done = true;
            s_Timers.RemoveAll(t => t.method != null && t.target.m_Destroyed);
        }

        static void Disable(MonoBehaviour m)
        {
            if (!m.m_Live) return;
            m.m_Live = false;
            Send(m, "OnDisable");
        }

        internal static void LoadScene(string name)
        {
            // The old scene's objects are destroyed and the new scene is built at once, inside
            // this call. Unity's SceneManager.LoadScene does not finish until the next frame, so
            // the old objects there still run for the rest of the current frame.
            foreach (var go in s_Objects.ToArray())
                if (go.transform.m_Parent is null && !go.m_DontDestroy && !go.m_Asset) DestroyNow(go);
            s_ActiveScene = name;
            if (scenes.TryGetValue(name, out var build)) build();
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.Running)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { m_Owner = owner };
            c.m_Stack.Push(routine);
            s_Coroutines.Add(c);
            c.Step();
            return c;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (var c in s_Coroutines)
                if (ReferenceEquals(c.m_Owner, owner)) c.m_Done = true;
        }

        internal static void AddTimer(Object target, string method, float delay) =>
            s_Timers.Add(new Timer { at = s_Time + Math.Max(0f, delay), target = target, method = method });

        internal static void Write(string line)
        {
            log.Add(line);
            if (echo) Console.WriteLine(line);
        }
    }

    // A pending Invoke (method set) or Destroy(obj, t) (method null), due at scaled time `at`.
    internal sealed class Timer
    {
        public double at;
        public Object target;
        public string method;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal Func<bool> m_Ready;
        internal bool m_Done;
        readonly List<Coroutine> m_Waiters = new List<Coroutine>();

        internal Coroutine() { }

        internal void Stop() => m_Done = true;

        internal void Step()
        {
            while (!m_Done)
            {
                if (m_Ready != null && !m_Ready()) return;
                m_Ready = null;
                var top = m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_Done = true;
                    return;
                }
                if (m_Done) return;
                if (!more)
                {
                    m_Stack.Pop();
                    if (m_Stack.Count > 0) continue;
                    m_Done = true;
                    foreach (var w in m_Waiters) w.Step();
                    return;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        m_Stack.Push(nested);
                        break;
                    case WaitForSeconds w:
                        double until = Host.s_Time + w.m_Seconds;
                        m_Ready = () => Host.s_Time >= until;
                        return;
                    case Coroutine other:
                        if (other.m_Done) break;
                        m_Ready = () => other.m_Done;
                        other.m_Waiters.Add(this);
                        return;
                    default:
                        int frame = Host.s_FrameCount;
                        m_Ready = () => Host.s_FrameCount > frame;
                        return;
                }
            }
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float m_WaitUntilTime = -1;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntilTime < 0) m_WaitUntilTime = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntilTime;
                if (!wait) m_WaitUntilTime = -1;
                return wait;
            }
        }
    }
}
