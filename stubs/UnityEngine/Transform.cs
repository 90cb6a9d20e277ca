// Stand-in for Unity's UnityEngine.Transform: the hierarchy (parent, ordered children) and position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        Vector3 m_localPosition = Vector3.zero;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;

        internal Transform() { }

        public Transform parent { get => m_parent; set => SetParent(value); }
        public int childCount => m_children.Count;
        public bool hasChanged { get; set; } = true;

        public Vector3 localPosition { get => m_localPosition; set { m_localPosition = value; OnMoved(); } }
        public Quaternion localRotation { get => m_localRotation; set { m_localRotation = value; OnMoved(); } }
        public Vector3 localScale { get => m_localScale; set { m_localScale = value; OnMoved(); } }
        /// <summary>
        /// Unlike Unity, where eulerAngles is the world rotation and localEulerAngles the local
        /// one, this reads and writes the local rotation only, so it differs for children of
        /// rotated parents.
        /// </summary>
        public Vector3 eulerAngles { get => m_localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value.x, value.y, value.z); }

        /// <summary>
        /// Unlike Unity, parent rotation plays no part: this is just the per-axis product of the
        /// local scales up the chain.
        /// </summary>
        public Vector3 lossyScale => m_parent == null ? m_localScale : Vector3.Scale(m_parent.lossyScale, m_localScale);

        // World position: the parent's position plus the local position scaled by the parent's lossy scale (no rotation).
        public Vector3 position
        {
            get => m_parent == null ? m_localPosition : m_parent.position + Vector3.Scale(m_parent.lossyScale, m_localPosition);
            set
            {
                if (m_parent == null) { localPosition = value; return; }
                Vector3 s = m_parent.lossyScale;
                Vector3 d = value - m_parent.position;
                localPosition = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        void OnMoved()
        {
            hasChanged = true;
            foreach (Transform c in m_children) c.OnMoved();
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_parent) return;
            for (Transform t = p; t != null; t = t.m_parent)
                if (t == this) { Debug.LogError("SetParent: a transform can't be the parent of itself or of its ancestors"); return; }
            Vector3 world = position;
            Vector3 lossy = lossyScale;
            bool wasActive = m_gameObject.activeInHierarchy;
            if (m_parent != null) m_parent.m_children.Remove(this);
            m_parent = p;
            if (p != null) p.m_children.Add(this);
            if (worldPositionStays)
            {
                position = world;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    m_localScale = new Vector3(Div(lossy.x, ps.x), Div(lossy.y, ps.y), Div(lossy.z, ps.z));
                }
                else m_localScale = lossy;
            }
            OnMoved();
            if (m_gameObject.IsAsset) Lifecycle.Silence(m_gameObject);
            else Lifecycle.OnHierarchyActiveChanged(m_gameObject, wasActive);
        }

        /// <summary>
        /// An index out of range gives List's ArgumentOutOfRangeException here, unlike Unity, which
        /// throws UnityException for a child that is out of bounds.
        /// </summary>
        public Transform GetChild(int index) => m_children[index];
        public int GetSiblingIndex() => m_parent == null ? Lifecycle.RootIndex(m_gameObject) : m_parent.m_children.IndexOf(this);

        public void SetSiblingIndex(int index)
        {
            // Unlike Unity, which reorders root objects in the scene, a root transform's order is
            // left unchanged here.
            if (m_parent == null) return;
            List<Transform> list = m_parent.m_children;
            list.Remove(this);
            list.Insert(Mathf.Clamp(index, 0, list.Count), this);
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);

        public IEnumerator GetEnumerator() => m_children.ToArray().GetEnumerator();

        internal void CopyValuesFrom(Transform src)
        {
            m_localPosition = src.m_localPosition;
            m_localRotation = src.m_localRotation;
            m_localScale = src.m_localScale;
        }

        // Swaps this Transform for a RectTransform (Unity does this when a UI component is added).
        internal void ReplaceWith(Transform t)
        {
            GameObject go = m_gameObject;
            t.CopyValuesFrom(this);
            t.m_gameObject = go;
            go.m_components[go.m_components.IndexOf(this)] = t;
            go.m_transform = t;
            t.m_parent = m_parent;
            if (m_parent != null) m_parent.m_children[m_parent.m_children.IndexOf(this)] = t;
            foreach (Transform c in m_children) { c.m_parent = t; t.m_children.Add(c); }
            m_children.Clear();
            m_parent = null;
            Forget();
        }
    }
}
