// Stand-in for Unity's UnityEngine.Transform and RectTransform (no Unity here): the hierarchy, sibling order and
// local positions only (no world space, no rotation). Find and GetChild create what is missing (there is no scene file).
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

        public Transform parent { get { return parentT; } }
        public int childCount { get { return children.Count; } }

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

        public void SetSiblingIndex(int index)
        {
            List<Transform> s = parentT?.children;
            if (s == null) return;
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        // Indexed like Unity's own enumerator, so objects created while iterating are visited too.
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }

        internal virtual void CopyFrom(Transform src) { localPos = src.localPos; localScl = src.localScl; }
    }

    public sealed class RectTransform : Transform
    {
        Vector2 min = new Vector2(0.5f, 0.5f), max = new Vector2(0.5f, 0.5f), anchored, size = new Vector2(100f, 100f);
        public Vector2 anchorMin { get { return min; } set { min = value; } }
        public Vector2 anchorMax { get { return max; } set { max = value; } }
        public Vector2 anchoredPosition { get { return anchored; } set { anchored = value; } }
        public Vector2 sizeDelta { get { return size; } set { size = value; } }
        internal override void CopyFrom(Transform src)
        {
            base.CopyFrom(src);
            if (src is RectTransform r) { min = r.min; max = r.max; anchored = r.anchored; size = r.size; }
        }
    }
}
