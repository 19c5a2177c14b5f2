// Stand-in for Unity's UnityEngine.Object: names, destruction ("destroyed equals null"), Instantiate, FindObjectOfType.
//
// Note for the other parts of the stand-in (E2): Instantiate copies a component by creating a fresh instance
// (field initializers run) and then copying its serialized fields, as Unity does: public instance fields not
// [NonSerialized] and private/protected fields marked [SerializeField], declared on the class or any base up to
// (not including) Object/Component/Behaviour/MonoBehaviour. Copied values: primitives, strings, enums, structs,
// UnityEngine.Object references (re-pointed into the copy), [Serializable] classes (new instance, recursively),
// List<T> and T[] of these; fields typed System.Type or System.Reflection.MemberInfo are copied by reference.
// Readonly fields and everything else keep the fresh instance's value. Behaviour.enabled is copied too.
// Every GameObject's transform is a RectTransform, so [RequireComponent(typeof(RectTransform))] is always met.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal string m_Name;
        internal bool m_Destroyed;
        internal int m_InstanceID;
        static int s_NextID;

        public Object() { m_InstanceID = ++s_NextID; }

        public string name
        {
            get { var c = this as Component; return c != null && c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
            set { var c = this as Component; if (c != null && c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
        }

        public int GetInstanceID() { return m_InstanceID; }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }

        public static bool operator ==(Object x, Object y)
        {
            bool xn = IsNull(x), yn = IsNull(y);
            if (xn || yn) return xn && yn;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) { return !(x == y); }
        public static implicit operator bool(Object exists) { return !IsNull(exists); }
        public override bool Equals(object other)
        {
            if (other != null && !(other is Object)) return false;
            return this == (Object)other;
        }
        public override int GetHashCode() { return m_InstanceID; }

        // ---- destruction ----

        public static void Destroy(Object obj) { Destroy(obj, 0f); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Runtime.QueueDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj)) return;
            Runtime.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (IsNull(target)) return;
            var go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
            if (go == null) return;
            if (go.transform.parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go.m_Kept = true;
        }

        // ---- finding ----

        public static Object FindObjectOfType(Type type)
        {
            foreach (var go in Runtime.Objects())
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) return go;
                foreach (var c in go.m_Components)
                    if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        // ---- Instantiate ----

        public static Object Instantiate(Object original) { return Clone(original, null, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, false, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) { return Clone(original, parent, instantiateInWorldSpace, false, default(Vector3), default(Quaternion)); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, false, true, position, rotation); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, false, true, position, rotation); }
        public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
        public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Instantiate((Object)original, parent, worldPositionStays); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

        static Object Clone(Object original, Transform parent, bool worldStays, bool setPose, Vector3 position, Quaternion rotation)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject srcGo = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
            if (srcGo == null)
            {
                // An object that is neither a GameObject nor a component gets a shallow member
                // copy, so its reference-type fields, such as lists or arrays, are shared with the
                // original. Unity instead builds the copy from the object's serialized fields,
                // which gives it its own lists.
                var copy = (Object)original.MemberwiseClone();
                copy.m_InstanceID = ++s_NextID;
                copy.m_Name = original.m_Name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<KeyValuePair<Component, Component>>();
            GameObject root = CloneTree(srcGo, map, pairs);
            foreach (var p in pairs) Serialization.CopyFields(p.Key, p.Value, map, 0);
            root.m_Name = srcGo.m_Name + "(Clone)";

            Transform st = srcGo.transform, rt = root.transform;
            if (parent != null) rt.Attach(parent);
            if (setPose) { rt.position = position; rt.rotation = rotation; }
            else if (parent == null ? st.parent != null : worldStays)
            {
                rt.position = st.position; rt.rotation = st.rotation;
                if (parent != null) rt.localScale = Transform.Div(st.lossyScale, parent.lossyScale);
            }
            if (root.activeInHierarchy) Runtime.ActivateTree(root);
            return original is GameObject ? (Object)root : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            var go = new GameObject(src.m_Name);
            go.m_Active = src.m_Active;
            go.m_Layer = src.m_Layer;
            go.m_Tag = src.m_Tag;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.CopyLocalFrom(src.transform);
            foreach (var c in src.m_Components)
            {
                if (c is Transform || c.m_Destroyed) continue;
                var nc = (Component)Activator.CreateInstance(c.GetType(), true);
                var b = c as Behaviour;
                if (b != null) ((Behaviour)nc).m_Enabled = b.m_Enabled;
                go.Attach(nc);
                map[c] = nc;
                pairs.Add(new KeyValuePair<Component, Component>(c, nc));
            }
            foreach (var child in src.transform.m_Children.ToArray())
            {
                var cc = CloneTree(child.gameObject, map, pairs);
                cc.transform.Attach(go.transform);
            }
            return go;
        }
    }

    // Unity's serialization rule, used by Instantiate (see the note at the top of this file).
    static class Serialization
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        static bool IsEngineBase(Type t)
        {
            return t == typeof(object) || t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ValueType);
        }

        public static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && !IsEngineBase(t); t = t.BaseType)
            {
                foreach (var f in t.GetFields(Fields))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    object v;
                    if (CopyValue(f.GetValue(src), f.FieldType, map, depth, out v)) f.SetValue(dst, v);
                }
            }
        }

        static bool IsBcl(Type t) { return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System")); }

        static bool CopyValue(object v, Type type, Dictionary<object, object> map, int depth, out object result)
        {
            result = v;
            if (typeof(Object).IsAssignableFrom(type))
            {
                object m;
                if (v != null && map.TryGetValue(v, out m)) result = m;
                return true;
            }
            if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal)
                || typeof(Type).IsAssignableFrom(type) || typeof(MemberInfo).IsAssignableFrom(type))
                return true;
            if (depth > 10) { result = null; return !type.IsValueType; }
            Type elem = null;
            if (type.IsArray && type.GetArrayRank() == 1) elem = type.GetElementType();
            else if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) elem = type.GetGenericArguments()[0];
            if (elem != null)
            {
                if (elem.IsArray || (elem.IsGenericType && elem.GetGenericTypeDefinition() == typeof(List<>))) return false;
                var src = (IList)v;
                int n = src == null ? 0 : src.Count;
                var items = new object[n];
                for (int i = 0; i < n; i++)
                    if (!CopyValue(src[i], elem, map, depth + 1, out items[i])) return false;
                if (type.IsArray)
                {
                    var arr = Array.CreateInstance(elem, n);
                    for (int i = 0; i < n; i++) arr.SetValue(items[i], i);
                    result = arr;
                }
                else
                {
                    var list = (IList)Activator.CreateInstance(type);
                    foreach (var it in items) list.Add(it);
                    result = list;
                }
                return true;
            }
            if (!type.IsDefined(typeof(SerializableAttribute), false) || IsBcl(type) || typeof(Delegate).IsAssignableFrom(type) || type.IsAbstract)
                return false;
            if (type.IsValueType && type.Assembly == typeof(Object).Assembly) return true;   // engine structs (Vector3, Color, Rect...)
            object copy = Activator.CreateInstance(type, true);
            if (v != null) CopyFields(v, copy, map, depth + 1);
            result = copy;
            return true;
        }
    }

    public class UnityException : Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
