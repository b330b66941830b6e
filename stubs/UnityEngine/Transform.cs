// Stand-in for the Unity engine's Transform and RectTransform: hierarchy, local/world position, rotation and scale composed through parents.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp, ls = Vector3.one;
        internal Quaternion lr = Quaternion.identity;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }

        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? r : parentT.TransformPoint(r);
        }

        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            return Vector3.Unscale(Quaternion.Inverse(lr) * (p - lp), ls);
        }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }

        internal Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT) return;
            for (Transform a = p; a != null; a = a.parentT) if (a == this) return;
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            bool was = go.activeInHierarchy;
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                ls = p == null ? wsc : Vector3.Unscale(wsc, p.lossyScale);
            }
            if (was != go.activeInHierarchy) Host.Refresh(go);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform ch in t.children) if (ch.go.name == part) { next = ch; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public int GetSiblingIndex()
        {
            if (parentT != null) return parentT.children.IndexOf(this);
            return Host.Roots().IndexOf(go);
        }

        public void SetSiblingIndex(int index)
        {
            // For a transform with no parent, this stub returns without moving anything, unlike
            // Unity, which reorders the scene's root objects.
            if (parentT == null) return;
            List<Transform> l = parentT.children;
            l.Remove(this);
            l.Insert(System.Math.Clamp(index, 0, l.Count), this);
        }
    }

    public class RectTransform : Transform
    {
        internal RectTransform() { }
        /// <summary>
        /// anchoredPosition is simply the x and y of the local position here. In Unity it is
        /// measured from the anchor reference point, and matches the local position only when that
        /// point sits at the parent's pivot.
        /// </summary>
        public Vector2 anchoredPosition { get { return new Vector2(lp.x, lp.y); } set { lp = new Vector3(value.x, value.y, lp.z); } }
        public Vector3 anchoredPosition3D { get { return lp; } set { lp = value; } }
    }
}
