// Stand-in for Unity's UnityEngine.Transform and RectTransform (no Unity here): the hierarchy, sibling order and
// plain positions (no rotation math). Find and GetChild create what is missing (scene by convention, rules 1 and 2).
// Every GameObject carries a RectTransform, so GetComponent<RectTransform>() always finds one.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPos, localScl = Vector3.one;
        internal Quaternion localRot = Quaternion.identity;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (!(t.parentT is null)) t = t.parentT; return t; } }
        public int childCount { get { return children.Count; } }
        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays) { Engine.SetParent(this, p, worldPositionStays); }

        public Transform GetChild(int index)
        {
            if (index < 0) throw new ArgumentOutOfRangeException(nameof(index), "Transform child out of bounds");
            while (children.Count <= index) Engine.NewChild(gameObject, children.Count.ToString());
            return children[index];
        }
        public Transform Find(string n)
        {
            Transform cur = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in cur.children) if (c.gameObject.name == part) { next = c; break; }
                cur = next is null ? Engine.NewChild(cur.gameObject, part).transform : next;
            }
            return cur;
        }
        public bool IsChildOf(Transform p) { for (Transform t = this; !(t is null); t = t.parentT) if (ReferenceEquals(t, p)) return true; return false; }

        List<Transform> Siblings { get { return parentT is null ? null : parentT.children; } }
        public int GetSiblingIndex() { List<Transform> s = Siblings; return s == null ? Engine.RootIndex(gameObject) : s.IndexOf(this); }
        public void SetSiblingIndex(int index)
        {
            List<Transform> s = Siblings;
            if (s == null) return;
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 position
        {
            get { return parentT is null ? localPos : parentT.position + localPos; }
            set { localPos = parentT is null ? value : value - parentT.position; }
        }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Quaternion rotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
        public Vector3 eulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }

        // Indexed like Unity's own enumerator, so objects created while iterating are visited too.
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

        internal virtual void CopyFrom(Transform src) { localPos = src.localPos; localScl = src.localScl; localRot = src.localRot; }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), anchored, size = new Vector2(100f, 100f), piv = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMin { get { return min; } set { min = value; } }
        public Vector2 anchorMax { get { return max; } set { max = value; } }
        public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        public Vector2 pivot { get { return piv; } set { piv = value; } }
        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r) { min = r.min; max = r.max; anchored = r.anchored; size = r.size; piv = r.piv; }
        }
    }
}
