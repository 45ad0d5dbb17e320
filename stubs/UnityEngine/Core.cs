// Stand-in for Unity's UnityEngine engine API: Object, GameObject, Component, Behaviour, MonoBehaviour, Transform.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public class Object
    {
        string m_Name;
        int m_InstanceID;
        static int s_NextID;
        internal bool m_Destroyed, m_Destroying;

        public string name
        {
            get => this is Component c ? c.gameObject.name : m_Name;
            set { if (this is Component c) c.gameObject.name = value; else m_Name = value; }
        }

        public int GetInstanceID()
        {
            if (m_InstanceID == 0) m_InstanceID = ++s_NextID;
            return m_InstanceID;
        }

        public override string ToString() => name + " (" + GetType().FullName + ")";
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => GetInstanceID();

        internal static bool Alive(Object o) => !(o is null) && !o.m_Destroyed;

        public static bool operator ==(Object x, Object y)
        {
            bool xn = !Alive(x), yn = !Alive(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) => !(x == y);
        public static implicit operator bool(Object exists) => Alive(exists);

        public static T Instantiate<T>(T original) where T : Object => (T)Host.Clone(original, null, false, default, default);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Host.Clone(original, parent, false, default, default);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Host.Clone(original, null, true, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Host.Clone(original, parent, true, position, rotation);

        internal Object CloneAsset()
        {
            var c = (Object)MemberwiseClone();
            c.m_InstanceID = 0;
            c.m_Name = m_Name + "(Clone)";
            return c;
        }

        /// <summary>
        /// Destroy removes the object at once, before the call returns, calling OnDisable and
        /// OnDestroy on the way. Unity only marks it and destroys it at the end of the current
        /// frame, so there the object still tests as alive for the rest of that frame.
        /// </summary>
        public static void Destroy(Object obj) => Host.DestroyNow(obj);
        public static void Destroy(Object obj, float t)
        {
            if (t <= 0) Host.DestroyNow(obj);
            else Host.AddTimer(obj, null, t);
        }
        public static void DestroyImmediate(Object obj) => Host.DestroyNow(obj);

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            // Any object or component under a parent marks its root here, so the whole hierarchy
            // survives scene loads. Unity only honours DontDestroyOnLoad for root objects and
            // their components; for a child it logs a warning and does nothing.
            if (go is not null) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            var all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            var found = new List<T>();
            foreach (var go in Host.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.InWorld || !go.activeInHierarchy) continue;
                if (go is T g) found.Add(g);
                foreach (var c in go.m_Components)
                    if (c is T t && !c.m_Destroyed) found.Add(t);
            }
            return found.ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal Transform m_Transform;
        internal bool m_Active = true, m_Asset, m_DontDestroy;
        internal string m_Scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            m_Scene = Host.s_ActiveScene;
            m_Transform = new Transform { m_GameObject = this };
            m_Components.Add(m_Transform);
            Host.s_Objects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public int layer { get; set; }
        public string tag { get; set; } = "Untagged";
        public Transform transform => m_Transform;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (m_Transform.m_Parent is null || m_Transform.m_Parent.gameObject.activeInHierarchy);
        public Scene scene => new Scene(m_Transform.root.gameObject.m_DontDestroy ? "DontDestroyOnLoad" : m_Scene);

        internal bool InWorld => !m_Transform.root.gameObject.m_Asset;

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            m_Active = value;
            Host.RefreshTree(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType == typeof(RectTransform) && !(m_Transform is RectTransform)) ReplaceTransform(new RectTransform());
                return m_Transform;
            }
            var c = (Component)Host.Create(componentType);
            c.m_GameObject = this;
            m_Components.Add(c);
            Serializer.FillDefaults(c);
            if (c is MonoBehaviour m)
            {
                Host.s_Behaviours.Add(m);
                m.UpdateState();
            }
            return c;
        }

        internal void ReplaceTransform(Transform t)
        {
            var old = m_Transform;
            t.m_GameObject = this;
            t.m_LocalPosition = old.m_LocalPosition;
            t.m_LocalRotation = old.m_LocalRotation;
            t.m_LocalScale = old.m_LocalScale;
            t.m_Parent = old.m_Parent;
            t.m_Children.AddRange(old.m_Children);
            foreach (var child in t.m_Children) child.m_Parent = t;
            if (t.m_Parent is not null) t.m_Parent.m_Children[t.m_Parent.m_Children.IndexOf(old)] = t;
            m_Components[0] = t;
            m_Transform = t;
            old.m_Destroyed = true;
        }

        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (var c in m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            foreach (var c in go.m_Components)
                if (c is T t && !c.m_Destroyed) list.Add(t);
            foreach (var child in go.m_Transform.m_Children) Collect(child.gameObject, includeInactive, list);
        }

        public T GetComponentInParent<T>()
        {
            for (var t = m_Transform; t is not null; t = t.m_Parent)
            {
                if (!t.gameObject.activeInHierarchy) continue;
                var c = t.gameObject.GetComponent(typeof(T));
                if (c is not null) return (T)(object)c;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject m_GameObject;

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject.transform;
        public string tag { get => m_GameObject.tag; set => m_GameObject.tag = value; }

        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => m_GameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => m_GameObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Disabled;

        public bool enabled
        {
            get => !m_Disabled;
            set
            {
                if (value == enabled) return;
                m_Disabled = !value;
                if (this is MonoBehaviour m) m.UpdateState();
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken, m_Started, m_Live;

        internal void UpdateState()
        {
            if (m_Destroyed || m_Destroying) return;
            if (!m_Awoken && Running)
            {
                m_Awoken = true;
                Host.Send(this, "Awake");
            }
            bool live = m_Awoken && enabled && Running && !m_Destroyed && !m_Destroying;
            if (live && !m_Live)
            {
                m_Live = true;
                Host.Send(this, "OnEnable");
            }
            else if (!live && m_Live)
            {
                m_Live = false;
                Host.Send(this, "OnDisable");
            }
            if (!Running) Host.StopCoroutines(this);
        }

        internal bool Running => gameObject.activeInHierarchy && gameObject.InWorld;

        public Coroutine StartCoroutine(IEnumerator routine) => Host.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) => routine?.Stop();

        public void Invoke(string methodName, float time) => Host.AddTimer(this, methodName, time);

        public static void print(object message) => Debug.Log(message);
    }

    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            // World position here is only the sum of local positions up the chain and ignores the
            // parent's rotation and scale, unlike Unity. For example, a child at local (1, 0, 0)
            // under a parent at (5, 0, 0) with scale 2 and a 90° turn about z is at (6, 0, 0)
            // here, but at (5, 2, 0) in Unity.
            get => m_Parent is null ? m_LocalPosition : m_Parent.position + m_LocalPosition;
            set => m_LocalPosition = m_Parent is null ? value : value - m_Parent.position;
        }

        public Quaternion rotation
        {
            get => m_Parent is null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent is null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }

        public Vector3 lossyScale => m_Parent is null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);

        public Transform root
        {
            get
            {
                var t = this;
                while (t.m_Parent is not null) t = t.m_Parent;
                return t;
            }
        }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                if (p is not null)
                {
                    var ps = p.lossyScale;
                    m_LocalScale = new Vector3(ps.x != 0 ? scale.x / ps.x : m_LocalScale.x, ps.y != 0 ? scale.y / ps.y : m_LocalScale.y, ps.z != 0 ? scale.z / ps.z : m_LocalScale.z);
                }
                else m_LocalScale = scale;
            }
            Host.RefreshTree(gameObject);
        }

        public int childCount => m_Children.Count;
        public Transform GetChild(int index) => m_Children[index];
        /// <summary>
        /// A root object always reports sibling index 0 here, and SetSiblingIndex does nothing for
        /// it. Unity keeps an order among the root objects of a scene and lets them be moved within
        /// it.
        /// </summary>
        public int GetSiblingIndex() => m_Parent is null ? 0 : m_Parent.m_Children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            if (m_Parent is null) return;
            var list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Clamp(index, 0, list.Count), this);
        }

        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                t = t.m_Children.Find(c => c.gameObject.name == part);
                if (t is null) return null;
            }
            return t;
        }

        public void Rotate(Vector3 eulers) => m_LocalRotation = m_LocalRotation * Quaternion.Euler(eulers);
        public void Rotate(float xAngle, float yAngle, float zAngle) => Rotate(new Vector3(xAngle, yAngle, zAngle));
        public void Rotate(Vector3 axis, float angle) => m_LocalRotation = m_LocalRotation * Quaternion.AngleAxis(angle, axis);

        public IEnumerator GetEnumerator() => new Enumerator(this);

        sealed class Enumerator : IEnumerator
        {
            readonly Transform m_Outer;
            int m_Index = -1;
            public Enumerator(Transform outer) { m_Outer = outer; }
            public object Current => m_Outer.GetChild(m_Index);
            public bool MoveNext() => ++m_Index < m_Outer.childCount;
            public void Reset() => m_Index = -1;
        }
    }

    public sealed class RectTransform : Transform
    {
        internal RectTransform() { }

        public Vector2 anchoredPosition
        {
            // There are no anchors or pivot here, so anchoredPosition is just the local x and y.
            // In Unity it is the pivot's offset from the anchor reference point, and it matches
            // localPosition only in special layouts.
            get => m_LocalPosition;
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }

        [field: SerializeField] public Vector2 sizeDelta { get; set; }
    }
}
