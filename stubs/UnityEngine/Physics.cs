// Stand-in for Unity's 3D physics: colliders as plain world-space shapes, Rigidbody, queries and trigger/collision messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// Physics approximates shapes with distance functions and moves bodies by simple Euler steps.
    /// It has no mass, drag or bounce, and only ForceMode's Impulse and VelocityChange exist, with
    /// Unity's values. Contacts are found by sweeping along x, then dispatched as trigger and
    /// collision messages, which reach methods found by name through reflection.
    /// </summary>
    public enum ForceMode { Impulse = 1, VelocityChange = 2 }

    public struct RaycastHit
    {
        public Vector3 point;
        public Collider collider;
    }

    public class Collision
    {
        public Collider collider;
        public GameObject gameObject { get { Rigidbody rb = collider.body; return rb != null ? rb.gameObject : collider.gameObject; } }
    }

    public abstract class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
        public Vector3 center;
        internal Vector3 wc;
        internal float wr, wb;

        internal abstract void Prepare();
        internal abstract Vector3 Core(Vector3 p);
        internal abstract float Bound();
        internal void Prep() { Prepare(); wb = Bound(); }

        internal Vector3 WorldCenter() { return transform.position + transform.TransformDirection(Vector3.Scale(center, transform.lossyScale)); }
        internal float Dist(Vector3 p) { return (p - Core(p)).magnitude - wr; }
        internal Rigidbody body { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = new Vector3(1, 1, 1);
        Vector3[] ax = new Vector3[3];
        float[] he = new float[3];

        internal override void Prepare()
        {
            wc = WorldCenter(); wr = 0;
            if (ax == null) { ax = new Vector3[3]; he = new float[3]; }
            Vector3 s = Vector3.Scale(size, transform.lossyScale);
            ax[0] = Vector3.Normalize(transform.TransformDirection(new Vector3(1, 0, 0))); he[0] = Math.Abs(s.x) / 2;
            ax[1] = Vector3.Normalize(transform.TransformDirection(new Vector3(0, 1, 0))); he[1] = Math.Abs(s.y) / 2;
            ax[2] = Vector3.Normalize(transform.TransformDirection(new Vector3(0, 0, 1))); he[2] = Math.Abs(s.z) / 2;
        }

        internal override Vector3 Core(Vector3 p)
        {
            Vector3 d = p - wc, r = wc;
            for (int i = 0; i < 3; i++) r = r + ax[i] * Math.Clamp(Vector3.Dot(d, ax[i]), -he[i], he[i]);
            return r;
        }

        internal override float Bound() { return (float)Math.Sqrt(he[0] * he[0] + he[1] * he[1] + he[2] * he[2]); }

        internal Vector3 FaceNormal(Vector3 p)
        {
            Vector3 d = p - wc, n = ax[1];
            float best = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                float l = Vector3.Dot(d, ax[i]), m = he[i] - Math.Abs(l);
                if (m < best) { best = m; n = l < 0 ? -ax[i] : ax[i]; }
            }
            return n;
        }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;

        internal override void Prepare()
        {
            Vector3 s = transform.lossyScale;
            wc = WorldCenter();
            wr = radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        internal override Vector3 Core(Vector3 p) { return wc; }
        internal override float Bound() { return wr; }
    }

    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2;
        public int direction = 1;
        Vector3 dir;
        float half;

        internal override void Prepare()
        {
            Vector3 s = transform.lossyScale;
            float sx = Math.Abs(s.x), sy = Math.Abs(s.y), sz = Math.Abs(s.z);
            float sa = direction == 0 ? sx : direction == 1 ? sy : sz;
            float sr = direction == 0 ? Math.Max(sy, sz) : direction == 1 ? Math.Max(sx, sz) : Math.Max(sx, sy);
            wc = WorldCenter();
            wr = radius * sr;
            half = Math.Max(0, height * sa / 2 - wr);
            dir = Vector3.Normalize(transform.TransformDirection(direction == 0 ? new Vector3(1, 0, 0) : direction == 1 ? new Vector3(0, 1, 0) : new Vector3(0, 0, 1)));
        }

        internal override Vector3 Core(Vector3 p) { return wc + dir * Math.Clamp(Vector3.Dot(p - wc, dir), -half, half); }
        internal override float Bound() { return half + wr; }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public bool useGravity = true;

        /// <summary>
        /// The mode is ignored and there is no mass, so an Impulse changes velocity exactly as
        /// VelocityChange does, whereas Unity divides an impulse by the body's mass.
        /// </summary>
        public void AddForce(Vector3 f, ForceMode mode) { if (!isKinematic) velocity = velocity + f; }

        internal void Step(float dt)
        {
            if (isKinematic) return;
            if (useGravity) velocity = velocity + Physics.gravity * dt;
            transform.position = transform.position + velocity * dt;
        }
    }

    public static class Physics
    {
        /// <summary>
        /// Gravity is fixed here, whereas Unity lets Physics.gravity be set.
        /// </summary>
        internal static readonly Vector3 gravity = new Vector3(0, -9.81f, 0);
        const float Slop = 0.01f;
        static HashSet<(Collider, Collider)> trig = new HashSet<(Collider, Collider)>(), coll = new HashSet<(Collider, Collider)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            Vector3 d = Vector3.Normalize(direction);
            float best = float.MaxValue;
            foreach (Collider c in Live(layerMask))
            {
                Vector3 oc = c.wc - origin;
                float along = Vector3.Dot(oc, d);
                if ((oc - d * along).magnitude > c.wb + Slop || along < -c.wb) continue;
                float t = 0, dist = c.Dist(origin);
                if (dist <= 0) continue;
                for (int i = 0; i < 200 && t <= maxDistance && t < best; i++)
                {
                    dist = c.Dist(origin + d * t);
                    if (dist < 1e-4f)
                    {
                        best = t;
                        hitInfo.point = origin + d * t; hitInfo.collider = c;
                        break;
                    }
                    t += dist;
                }
            }
            return hitInfo.collider != null;
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
        {
            List<Collider> r = new List<Collider>();
            foreach (Collider c in Live(layerMask)) if (c.Dist(position) <= radius) r.Add(c);
            return r.ToArray();
        }

        static List<Collider> Live(int mask)
        {
            List<Collider> r = new List<Collider>();
            foreach (GameObject g in Host.all)
                if ((mask & (1 << g.layer)) != 0)
                    foreach (Component c in g.comps)
                        if (c is Collider col && On(col)) { col.Prep(); r.Add(col); }
            return r;
        }

        static bool On(Collider c) { return c != null && c.enabled && c.gameObject.activeInHierarchy && !c.gameObject.InPrefab; }

        static bool Touch(Collider a, Collider b, float slop, out Vector3 pa, out Vector3 pb)
        {
            pa = a.wc; pb = b.Core(pa);
            if ((a.wc - b.wc).magnitude > a.wb + b.wb + slop) return false;
            for (int i = 0; i < 16 && (pa - pb).magnitude > a.wr + b.wr; i++) { pa = a.Core(pb); pb = b.Core(pa); }
            return (pa - pb).magnitude <= a.wr + b.wr + slop;
        }

        internal static void Step(float dt, List<Component> comps)
        {
            foreach (Component c in comps)
                if (c is Rigidbody rb && rb != null && rb.gameObject.activeInHierarchy && !rb.gameObject.InPrefab) rb.Step(dt);
            List<(Collider c, Rigidbody b)> cols = new List<(Collider, Rigidbody)>();
            foreach (Collider c in Live(-1)) cols.Add((c, c.body));
            // A dynamic body is pushed out only by static or kinematic colliders, so two dynamic
            // bodies pass through each other here, unlike in Unity, which separates them.
            foreach (var (c, rb) in cols)
                if (rb != null && !rb.isKinematic && !c.isTrigger)
                    foreach (var (o, ob) in cols)
                        if (!o.isTrigger && (ob == null || ob.isKinematic) && ob != rb) PushOut(c, o, rb, dt);
            cols.Sort((x, y) => (x.c.wc.x - x.c.wb).CompareTo(y.c.wc.x - y.c.wb));
            HashSet<(Collider, Collider)> nt = new HashSet<(Collider, Collider)>(), nc = new HashSet<(Collider, Collider)>();
            var sends = new List<(string, Collider, Collider, bool)>();
            for (int i = 0; i < cols.Count; i++)
                for (int j = i + 1; j < cols.Count && cols[j].c.wc.x - cols[j].c.wb <= cols[i].c.wc.x + cols[i].c.wb + Slop; j++)
                {
                    Collider a = cols[i].c, b = cols[j].c;
                    Rigidbody ra = cols[i].b, rb = cols[j].b;
                    if (a.gameObject == b.gameObject || (ra != null && ra == rb)) continue;
                    bool isTrig = a.isTrigger || b.isTrigger;
                    // A trigger pair needs no Rigidbody here, whereas Unity sends trigger messages
                    // only when at least one of the two objects has a Rigidbody.
                    if (!isTrig && (ra == null || ra.isKinematic) && (rb == null || rb.isKinematic)) continue;
                    if (!Touch(a, b, Slop, out _, out _)) continue;
                    HashSet<(Collider, Collider)> prev = isTrig ? trig : coll;
                    bool was = prev.Contains((a, b)) || prev.Contains((b, a));
                    (isTrig ? nt : nc).Add((a, b));
                    // Only Enter and Stay for triggers, and Enter for collisions, are ever sent.
                    // Unity also sends OnTriggerExit, OnCollisionStay and OnCollisionExit.
                    if (isTrig) sends.Add((was ? "OnTriggerStay" : "OnTriggerEnter", a, b, true));
                    else if (!was) sends.Add(("OnCollisionEnter", a, b, false));
                }
            trig = nt; coll = nc;
            foreach (var s in sends)
            {
                if (!On(s.Item2) || !On(s.Item3)) continue;
                Send(s.Item2, s.Item1, s.Item4 ? s.Item3 : new Collision { collider = s.Item3 });
                if (On(s.Item2) && On(s.Item3)) Send(s.Item3, s.Item1, s.Item4 ? s.Item2 : new Collision { collider = s.Item2 });
            }
        }

        static void PushOut(Collider a, Collider b, Rigidbody rb, float dt)
        {
            if (!Touch(a, b, 0, out Vector3 pa, out Vector3 pb)) return;
            float d = (pa - pb).magnitude, pen;
            Vector3 n;
            if (d > 1e-5f) { n = (pa - pb) * (1 / d); pen = a.wr + b.wr - d; }
            else { n = b is BoxCollider box ? box.FaceNormal(pa) : new Vector3(0, 1, 0); pen = a.wr + b.wr + (b.Core(pa + n * 1000) - pa).magnitude; }
            if (pen <= 0) return;
            rb.transform.position = rb.transform.position + n * pen;
            a.Prep();
            Vector3 v = rb.velocity;
            float vn = Vector3.Dot(v, n);
            if (vn < 0) v = v - n * vn;
            // On upward-facing contacts, sliding speed drops by a fixed 0.6 times gravity per
            // step, and there is never any bounce. This stands in for Unity's physic materials,
            // which a collider cannot set here.
            if (n.y > 0.5f)
            {
                Vector3 vt = v - n * Vector3.Dot(v, n);
                float sp = vt.magnitude, dec = 0.6f * -gravity.y * dt;
                v = sp > dec ? v - vt * (dec / sp) : v - vt;
            }
            rb.velocity = v;
        }

        static void Send(Collider self, string message, object arg)
        {
            List<GameObject> gos = new List<GameObject> { self.gameObject };
            Rigidbody rb = self.body;
            if (rb != null && rb.gameObject != self.gameObject) gos.Add(rb.gameObject);
            foreach (GameObject go in gos)
                foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                {
                    MethodInfo m = Find(mb.GetType(), message);
                    if (m == null || mb == null) continue;
                    try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
                    catch (TargetInvocationException e) { Host.Error(e.InnerException); }
                }
        }

        static MethodInfo Find(Type t, string name)
        {
            if (methods.TryGetValue((t, name), out MethodInfo m)) return m;
            for (Type x = t; x != null && m == null; x = x.BaseType)
                foreach (MethodInfo mi in x.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
            return methods[(t, name)] = m;
        }
    }

    public static partial class Host
    {
        static partial void StepPhysics(float dt)
        {
            List<Component> comps = new List<Component>();
            foreach (GameObject g in all) if (g.activeInHierarchy) foreach (Component c in g.comps) if (c is Animator || c is Rigidbody) comps.Add(c);
            foreach (Component c in comps) if (c is Animator an && an != null && an.isActiveAndEnabled) an.Step(dt, Time.unscaledDeltaTime);
            // As in Unity, physics doesn't step while time is stopped.
            if (dt > 0) Physics.Step(dt, comps);
        }
    }
}
