// Stand-in for the Unity engine's Object: Unity's null rule, Instantiate (deep copy with remapped references), Destroy, DontDestroyOnLoad, FindObjectsOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Object keeps Unity's null rule, so a destroyed object compares equal to null. Instantiate
    /// copies a GameObject tree and remaps references inside it by reflecting over fields that
    /// Unity would serialize. Destroy only queues objects on Host, and FindObjectsOfType walks
    /// Host's list.
    /// </summary>
    public class Object
    {
        string objName;
        internal bool destroyed, dying;

        public virtual string name { get { return objName; } set { objName = value; } }

        public static bool operator ==(Object a, Object b)
        {
            bool an = (object)a == null || a.destroyed, bn = (object)b == null || b.destroyed;
            return an || bn ? an && bn : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return o != null; }
        public override bool Equals(object o) { return o is Object x ? this == x : o == null && destroyed; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
        public override string ToString() { return name; }

        public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, Vector3.zero, Quaternion.identity); }
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }

        public static void Destroy(Object obj)
        {
            // A Transform is ignored silently here, without the error Unity logs when asked to
            // destroy one.
            if (obj == null || obj is Transform) return;
            if (!Host.doomed.Contains(obj)) Host.doomed.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject g = target as GameObject ?? (target as Component)?.gameObject;
            // Here a child object marks its whole root as kept, whereas Unity applies
            // DontDestroyOnLoad only to root objects and warns otherwise.
            if (g != null) g.transform.root.gameObject.keep = true;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> r = new List<T>();
            foreach (GameObject g in Host.all.ToArray())
            {
                if (g.destroyed || !g.activeInHierarchy || g.InPrefab) continue;
                if (g is T tg) r.Add(tg);
                foreach (Component c in g.comps) if (c is T t && !c.destroyed) r.Add(t);
            }
            return r.ToArray();
        }

        static Object Clone(Object original, bool pose, Vector3 pos, Quaternion rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Objects that are not GameObjects or components get a shallow memberwise copy
                // here that shares their reference fields, whereas Unity copies their serialized
                // data.
                Object o = (Object)original.MemberwiseClone();
                o.name = original.name + "(Clone)";
                return o;
            }
            Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
            List<Component> pairs = new List<Component>();
            GameObject root = CopyTree(src, map, pairs);
            root.name = src.name + "(Clone)";
            root.transform.localPosition = pose ? pos : src.transform.position;
            root.transform.localRotation = pose ? rot : src.transform.rotation;
            for (int i = 0; i < pairs.Count; i += 2)
            {
                CopyFields(pairs[i], pairs[i + 1], map, 0);
                if (pairs[i] is Behaviour sb) ((Behaviour)pairs[i + 1]).on = sb.on;
            }
            for (int i = 1; i < pairs.Count; i += 2) Host.Added(pairs[i], false);
            Host.Refresh(root);
            return map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, Object> map, List<Component> pairs)
        {
            GameObject g = new GameObject(src.name, src.transform is RectTransform);
            g.layer = src.layer;
            g.tag = src.tag;
            g.active = src.active;
            map[src] = g;
            Transform st = src.transform, t = g.transform;
            map[st] = t;
            t.lp = st.lp; t.lr = st.lr; t.ls = st.ls;
            foreach (Component c in src.comps)
            {
                if (c is Transform || c.destroyed) continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                n.go = g;
                g.comps.Add(n);
                map[c] = n;
                pairs.Add(c); pairs.Add(n);
            }
            foreach (Transform ch in st.children)
            {
                Transform nc = CopyTree(ch.gameObject, map, pairs).transform;
                nc.parentT = t;
                t.children.Add(nc);
            }
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, Object> map, int depth)
        {
            for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (!Serialized(f.FieldType)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
                }
        }

        static bool Serialized(Type t)
        {
            if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0]);
            return t.IsClass && !t.IsAbstract && t.Assembly != typeof(object).Assembly && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object CopyValue(object v, Dictionary<object, Object> map, int depth)
        {
            // A null field stays null here, while Unity's serializer fills a null field of a
            // serializable class with a new instance.
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array b = (Array)a.Clone();
                for (int i = 0; i < b.Length; i++) b.SetValue(CopyValue(a.GetValue(i), map, depth), i);
                return b;
            }
            if (v is IList l)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in l) n.Add(CopyValue(e, map, depth));
                return n;
            }
            // Plain nested classes deeper than this become null, without the warning Unity gives
            // at its own depth limit.
            if (depth > 8) return null;
            Type t = v.GetType();
            object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
            CopyFields(v, c, map, depth + 1);
            return c;
        }
    }
}
