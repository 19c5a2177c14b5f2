// Stand-in for Unity's 2D physics queries over BoxCollider2D, and LayerMask with the fixed layer table of this project.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public abstract class Collider2D : Behaviour
    {
        [SerializeField] Vector2 m_Offset;
        public Vector2 offset { get { return m_Offset; } set { m_Offset = value; } }
        internal abstract bool Contains(Vector2 point);
    }

    public sealed class BoxCollider2D : Collider2D
    {
        [SerializeField] Vector2 m_Size = Vector2.one;
        public Vector2 size { get { return m_Size; } set { m_Size = value; } }

        // The point is taken into the collider's local space (position, rotation, scale of its transform).
        internal override bool Contains(Vector2 point)
        {
            Transform t = transform;
            Vector3 local = t.InverseTransformPoint(new Vector3(point.x, point.y, t.position.z));
            // The box has no edge radius, so the point must lie inside its plain rectangle,
            // whereas Unity's BoxCollider2D can round and enlarge its shape with edgeRadius.
            return Math.Abs(local.x - offset.x) <= m_Size.x * 0.5f && Math.Abs(local.y - offset.y) <= m_Size.y * 0.5f;
        }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        // Unity's order: increasing world z; colliders at the same z come later-in-hierarchy first (drawn on top).
        static List<Collider2D> Hits(Vector2 point, int layerMask)
        {
            var hits = new List<KeyValuePair<Collider2D, int>>();
            int order = 0;
            foreach (var go in Runtime.Objects().ToArray())
                if (go.transform.m_Parent == null) Collect(go.transform, point, layerMask, hits, ref order);
            hits.Sort((a, b) =>
            {
                int z = a.Key.transform.position.z.CompareTo(b.Key.transform.position.z);
                return z != 0 ? z : b.Value.CompareTo(a.Value);
            });
            return hits.ConvertAll(h => h.Key);
        }

        static void Collect(Transform t, Vector2 point, int layerMask, List<KeyValuePair<Collider2D, int>> hits, ref int order)
        {
            var go = t.gameObject;
            if (!go.activeInHierarchy) return;
            if ((layerMask & (1 << go.layer)) != 0)
                foreach (var c in go.m_Components)
                {
                    var col = c as Collider2D;
                    if (col != null && !col.m_Destroyed && col.enabled && col.Contains(point)) hits.Add(new KeyValuePair<Collider2D, int>(col, order++));
                }
            foreach (var child in t.m_Children.ToArray()) Collect(child, point, layerMask, hits, ref order);
        }

        public static Collider2D OverlapPoint(Vector2 point) { return OverlapPoint(point, DefaultRaycastLayers); }
        public static Collider2D OverlapPoint(Vector2 point, int layerMask)
        {
            var hits = Hits(point, layerMask);
            return hits.Count > 0 ? hits[0] : null;
        }

        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results) { return OverlapPointNonAlloc(point, results, DefaultRaycastLayers); }
        public static int OverlapPointNonAlloc(Vector2 point, Collider2D[] results, int layerMask)
        {
            var hits = Hits(point, layerMask);
            int n = Math.Min(hits.Count, results.Length);
            for (int i = 0; i < n; i++) results[i] = hits[i];
            return n;
        }
    }

    /// <summary>
    /// Only the static name lookups exist here: unlike Unity's LayerMask, this struct holds no
    /// value, has no conversion to or from int and has no LayerToName.
    /// </summary>
    public struct LayerMask
    {
        // Unity's built-in layers and the user layers this project names (layers 8 and up).
        static readonly string[] s_Names =
        {
            "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "",
            "MainRoom", "SubRoom", "SparePopup", "ItemPopup", "GimmickPopup", "GameParts"
        };

        public static int NameToLayer(string layerName)
        {
            if (string.IsNullOrEmpty(layerName)) return -1;
            return Array.IndexOf(s_Names, layerName);
        }
        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (var n in layerNames) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }
}
