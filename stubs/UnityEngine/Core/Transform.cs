// Stand-in for the engine's Transform and RectTransform (UnityEngine): parents, children, siblings, local/world values, anchors kept.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;

        public Transform parent { get { return m_Parent; } }

        public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount { get { return m_Children.Count; } }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? localRotation : m_Parent.rotation * localRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        internal Vector3 lossyScale { get { return m_Parent == null ? localScale : Vector3.Scale(m_Parent.lossyScale, localScale); } }

        internal Vector3 TransformPoint(Vector3 p) { return position + rotation * Vector3.Scale(lossyScale, p); }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : l.x / s.x, s.y == 0 ? 0 : l.y / s.y, s.z == 0 ? 0 : l.z / s.z);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (t == this) throw new InvalidOperationException("A transform cannot be its own ancestor");
            }
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            List<GameObject> tree = Subtree();
            bool[] before = tree.Select(g => g.activeInHierarchy).ToArray();
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = p;
            if (p != null) p.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(ps.x == 0 ? ws.x : ws.x / ps.x, ps.y == 0 ? ws.y : ws.y / ps.y, ps.z == 0 ? ws.z : ws.z / ps.z);
            }
            World.ApplyActivation(tree, before);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>A child by name, or a descendant by path "a/b" (inactive ones too).</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string seg in path.Split('/'))
            {
                if (seg.Length == 0) continue;
                t = t.m_Children.FirstOrDefault(c => c.name == seg && !c.m_Destroyed);
                if (t == null) return null;
            }
            return t;
        }

        public int GetSiblingIndex() { return m_Parent == null ? World.RootIndex(this) : m_Parent.m_Children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place in this stub, so SetAsLastSibling does nothing for it
            // either, unlike Unity, where the sibling index also reorders root objects within
            // their scene.
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        /// <summary>
        /// The loop runs over a copy taken now, so children added, removed or moved during it do
        /// not show, unlike Unity's enumerator, which reads childCount and GetChild afresh at each
        /// step.
        /// </summary>
        public IEnumerator GetEnumerator() { return m_Children.ToList().GetEnumerator(); }

        public new T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Subtree())
            {
                if (includeInactive || go.activeInHierarchy) found.AddRange(go.GetComponents<T>());
            }
            return found.ToArray();
        }

        /// <summary>Path from the root object by names: "Root/Canvas/UpdateView".</summary>
        internal string GetNamePath() { return m_Parent == null ? name : m_Parent.GetNamePath() + "/" + name; }

        /// <summary>
        /// The host's path: as GetNamePath, but where siblings share a name each segment tells which one
        /// ("Grid/card#2" = the second child named "card"), so that EngineHost.FindByPath finds this object.
        /// </summary>
        internal string GetPath()
        {
            List<Transform> siblings = m_Parent == null ? World.Roots.Select(g => g.transform).ToList() : m_Parent.m_Children;
            List<Transform> same = siblings.Where(t => t.name == name && !t.m_Destroyed).ToList();
            string seg = same.Count > 1 ? name + "#" + (same.IndexOf(this) + 1) : name;
            return m_Parent == null ? seg : m_Parent.GetPath() + "/" + seg;
        }

        /// <summary>A child by a segment of GetPath ("name" = the first of that name, "name#k" = the k-th).</summary>
        internal static Transform FindSegment(IEnumerable<Transform> children, string seg)
        {
            int hash = seg.LastIndexOf('#');
            if (hash > 0 && int.TryParse(seg.Substring(hash + 1), out int k) && k > 0)
            {
                string n = seg.Substring(0, hash);
                Transform t = children.Where(c => c.name == n && !c.m_Destroyed).Skip(k - 1).FirstOrDefault();
                if (t != null) return t;
            }
            return children.FirstOrDefault(c => c.name == seg && !c.m_Destroyed);
        }

        /// <summary>This object and every descendant, parents first.</summary>
        internal List<GameObject> Subtree()
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list);
            return list;
        }

        private void Collect(List<GameObject> list)
        {
            list.Add(gameObject);
            foreach (Transform c in m_Children.ToArray()) c.Collect(list);
        }

        /// <summary>Hands this transform's place in the tree and its values to a replacement (Transform to RectTransform).</summary>
        internal void MoveTo(Transform other)
        {
            other.m_GameObject = m_GameObject;
            other.m_Parent = m_Parent;
            other.localPosition = localPosition;
            other.localRotation = localRotation;
            other.localScale = localScale;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = other;
            foreach (Transform c in m_Children)
            {
                c.m_Parent = other;
                other.m_Children.Add(c);
            }
            m_Children.Clear();
            m_Parent = null;
        }

        internal virtual void CopyValues(Transform from)
        {
            localPosition = from.localPosition;
            localRotation = from.localRotation;
            localScale = from.localScale;
        }
    }

    public sealed class RectTransform : Transform
    {
        public delegate void ReapplyDrivenProperties(RectTransform driven);

        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);

        internal override void CopyValues(Transform from)
        {
            base.CopyValues(from);
            if (from is RectTransform r)
            {
                anchorMin = r.anchorMin;
                anchorMax = r.anchorMax;
                sizeDelta = r.sizeDelta;
            }
        }
    }
}
