// Stand-in for Unity's GameObject: a named node with components, active state, layer and tag.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal int m_Layer;
        internal string m_Tag = "Untagged";
        internal bool m_Kept;       // DontDestroyOnLoad
        internal bool m_IsAsset;    // built by EngineHost.RegisterPrefab: not in the scene
        readonly RectTransform m_Transform;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            m_Name = name;
            m_IsAsset = Runtime.BuildingAsset;
            m_Transform = new RectTransform();
            Attach(m_Transform);
            Runtime.Register(this);
        }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
        }

        public Transform transform { get { return m_Transform; } }
        public GameObject gameObject { get { return this; } }
        /// <summary>
        /// Any int is stored here as the layer, unlike Unity, which rejects values outside 0 to 31
        /// with a logged error and keeps the old layer.
        /// </summary>
        public int layer { get { return m_Layer; } set { m_Layer = value; } }
        /// <summary>
        /// Any string is accepted as the tag in this stub, unlike Unity, which throws when the tag
        /// is not defined in the project's tag list.
        /// </summary>
        public string tag { get { return m_Tag; } set { m_Tag = value; } }
        public bool activeSelf { get { return m_Active; } }
        public bool activeInHierarchy
        {
            get
            {
                if (m_IsAsset || m_Destroyed) return false;
                for (Transform t = m_Transform; t != null; t = t.m_Parent)
                    if (!t.m_GameObject.m_Active) return false;
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            bool now = activeInHierarchy;
            if (was == now) return;
            if (now) Runtime.ActivateTree(this);
            else Runtime.DeactivateTree(this);
        }

        // ---- components ----

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return m_Transform;
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (req != null && GetComponent(req) == null) AddComponent(req);
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            if (activeInHierarchy) Runtime.ActivateComponent(c);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components)
                if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var r = new List<T>();
            foreach (var c in m_Components)
                if (!c.m_Destroyed && c is T) r.Add((T)(object)c);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return default(T);
            var c = GetComponent(typeof(T));
            if (c != null) return (T)(object)c;
            foreach (var child in m_Transform.m_Children.ToArray())
            {
                var r = child.m_GameObject.GetComponentInChildren<T>(includeInactive);
                if (r != null) return r;
            }
            return default(T);
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var r = new List<T>();
            CollectInChildren(r, includeInactive);
            return r.ToArray();
        }
        void CollectInChildren<T>(List<T> r, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            r.AddRange(GetComponents<T>());
            foreach (var child in m_Transform.m_Children.ToArray()) child.m_GameObject.CollectInChildren(r, includeInactive);
        }

        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = m_Transform; t != null; t = t.m_Parent)
            {
                if (!includeInactive && !t.m_GameObject.activeInHierarchy) continue;
                var c = t.m_GameObject.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // ---- messages ----

        public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
        public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            if (!activeInHierarchy) return;
            bool received = false;
            foreach (var c in m_Components.ToArray())
            {
                if (c.m_Destroyed || !(c is MonoBehaviour)) continue;
                MethodInfo m = Runtime.FindMessage(c.GetType(), methodName, value);
                if (m == null) continue;
                received = true;
                try { m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { value }); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        // ---- finding ----

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string path = name.TrimStart('/');
                int slash = path.IndexOf('/');
                string rootName = slash < 0 ? path : path.Substring(0, slash);
                foreach (var go in Runtime.Objects())
                {
                    if (go.m_Transform.m_Parent != null || go.m_Name != rootName || !go.m_Active) continue;
                    Transform t = slash < 0 ? go.m_Transform : go.m_Transform.Find(path.Substring(slash + 1));
                    if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                }
                return null;
            }
            foreach (var go in Runtime.Objects())
                if (go.m_Name == name && go.activeInHierarchy) return go;
            return null;
        }
    }
}
