// Stand-in for Unity's Transform and RectTransform: the object tree and local/world pose.
// World pose = parent pose * local TRS (rotation and scale composed per axis; no skew).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        // ---- tree ----

        public Transform parent { get { return m_Parent; } set { SetParent(value, true); } }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException("name");
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (var c in t.m_Children)
                    if (c.m_GameObject.m_Name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }

        public bool IsChildOf(Transform p)
        {
            for (var t = this; t != null; t = t.m_Parent) if (t == p) return true;
            return false;
        }

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot set the parent of the GameObject to one of its children."); return; }
            if (p == m_Parent) return;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            bool was = m_GameObject.activeInHierarchy;
            Attach(p);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = p == null ? ws : Div(ws, p.lossyScale);
            }
            bool now = m_GameObject.activeInHierarchy;
            if (was && !now) Runtime.DeactivateTree(m_GameObject);
            else if (!was && now) Runtime.ActivateTree(m_GameObject);
        }

        // Moves in the tree without keeping the world pose and without life cycle calls.
        internal void Attach(Transform p)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < m_Children.Count; i++) yield return m_Children[i];
        }

        // ---- pose ----

        internal virtual Vector3 GetLocalPosition() { return m_LocalPosition; }
        internal virtual void SetLocalPosition(Vector3 v) { m_LocalPosition = v; }

        public Vector3 localPosition { get { return GetLocalPosition(); } set { SetLocalPosition(value); } }
        public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = value; } }
        public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
        public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { m_LocalRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); } }

        public Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return Div(Quaternion.Inverse(rotation) * (p - position), lossyScale); }

        internal static Vector3 Div(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }

        internal virtual void CopyLocalFrom(Transform src)
        {
            m_LocalPosition = src.m_LocalPosition;
            m_LocalRotation = src.m_LocalRotation;
            m_LocalScale = src.m_LocalScale;
        }
    }

    // Unity keeps a RectTransform's position as anchoredPosition: the pivot's offset from the anchor reference point
    // in the parent's rect, so localPosition follows when anchors or the parent's rect change.
    public sealed class RectTransform : Transform
    {
        Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_AnchoredPosition;
        Vector2 m_SizeDelta;
        Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 anchorMin { get { return m_AnchorMin; } set { m_AnchorMin = value; } }
        public Vector2 anchorMax { get { return m_AnchorMax; } set { m_AnchorMax = value; } }
        public Vector2 anchoredPosition { get { return m_AnchoredPosition; } set { m_AnchoredPosition = value; } }
        public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
        public Vector2 pivot { get { return m_Pivot; } set { m_Pivot = value; } }

        public Rect rect
        {
            get
            {
                Vector2 size = ParentSize() * (m_AnchorMax - m_AnchorMin) + m_SizeDelta;
                return new Rect(-Vector2.Scale(m_Pivot, size), size);
            }
        }

        Vector2 ParentSize()
        {
            var p = m_Parent as RectTransform;
            return p == null ? Vector2.zero : p.rect.size;
        }

        Vector2 AnchorReference()
        {
            var p = m_Parent as RectTransform;
            if (p == null) return Vector2.zero;
            Rect pr = p.rect;
            Vector2 anchor = m_AnchorMin + Vector2.Scale(m_AnchorMax - m_AnchorMin, m_Pivot);
            return pr.min + Vector2.Scale(pr.size, anchor);
        }

        internal override Vector3 GetLocalPosition()
        {
            Vector2 xy = AnchorReference() + m_AnchoredPosition;
            return new Vector3(xy.x, xy.y, m_LocalPosition.z);
        }
        internal override void SetLocalPosition(Vector3 v)
        {
            m_LocalPosition = v;
            m_AnchoredPosition = (Vector2)v - AnchorReference();
        }

        internal override void CopyLocalFrom(Transform src)
        {
            base.CopyLocalFrom(src);
            var r = src as RectTransform;
            if (r == null) return;
            m_AnchorMin = r.m_AnchorMin; m_AnchorMax = r.m_AnchorMax; m_AnchoredPosition = r.m_AnchoredPosition;
            m_SizeDelta = r.m_SizeDelta; m_Pivot = r.m_Pivot;
        }
    }
}
