// Stand-in for the Unity engine's GameObject: components, activation with OnEnable/OnDisable through the hierarchy, Find, prefabs.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class GameObject : Object
    {
        string goName;
        internal bool active = true, keep;
        internal readonly List<Component> comps = new List<Component>();
        public int layer;
        /// <summary>
        /// Any string is accepted here; Unity throws when the tag is not defined.
        /// </summary>
        public string tag = "Untagged";
        public bool IsPrefab { get; set; }

        public GameObject(string name) : this(name, false) { }

        internal GameObject(string name, bool rect)
        {
            goName = name;
            Transform t = rect ? new RectTransform() : new Transform();
            t.go = this;
            transform = t;
            comps.Add(t);
            Host.all.Add(this);
        }

        public override string name { get { return goName; } set { goName = value; } }
        public Transform transform { get; private set; }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }
        public bool activeInHierarchy { get { return active && !destroyed && (transform.parentT == null || transform.parentT.go.activeInHierarchy); } }

        internal bool InPrefab
        {
            get { for (Transform t = transform; t != null; t = t.parentT) if (t.go.IsPrefab) return true; return false; }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            Host.Refresh(this);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type == typeof(RectTransform) && !(transform is RectTransform)) ToRect();
                return transform;
            }
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in rc.types)
                    if (GetComponent(need) == null) AddComponent(need);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            comps.Add(c);
            Host.Added(c, true);
            return c;
        }

        void ToRect()
        {
            Transform old = transform;
            RectTransform r = new RectTransform();
            r.go = this;
            r.lp = old.lp; r.lr = old.lr; r.ls = old.ls;
            r.parentT = old.parentT;
            r.children.AddRange(old.children);
            foreach (Transform ch in r.children) ch.parentT = r;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = r;
            comps[comps.IndexOf(old)] = r;
            transform = r;
            old.destroyed = true;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in comps) if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        Component GetComponent(Type type)
        {
            foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            List<T> r = new List<T>();
            foreach (Component c in comps) if (c is T t && !c.destroyed) r.Add(t);
            return r.ToArray();
        }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            T[] all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default(T);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> r = new List<T>();
            Collect(r, includeInactive);
            return r.ToArray();
        }

        void Collect<T>(List<T> r, bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (Component c in comps) if (c is T t && !c.destroyed) r.Add(t);
            foreach (Transform ch in transform.children) ch.go.Collect(r, includeInactive);
        }

        /// <summary>
        /// Inactive parents are searched too; Unity's default skips components on inactive
        /// GameObjects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T c = t.go.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        /// <summary>
        /// Only a plain name is matched; Unity also treats a name containing '/' as a path through
        /// the hierarchy.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject g in Host.all)
                if (g.goName == name && !g.dying && g.activeInHierarchy && !g.InPrefab) return g;
            return null;
        }
    }
}
