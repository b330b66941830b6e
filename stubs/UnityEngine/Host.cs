// Stand-in for the Unity engine's player loop: the host steps frames, registers scenes and resets the world.
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Reflection;

namespace UnityEngine
{
    public static partial class Host
    {
        public static float FrameTime = 1f / 30f;
        public static readonly List<Exception> Errors = new List<Exception>();

        internal static int frame;
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static readonly List<WWW> downloads = new List<WWW>();
        internal static readonly Dictionary<string, WWW> wwwCache = new Dictionary<string, WWW>();
        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly List<(AsyncOperation op, Action build)> loads = new List<(AsyncOperation, Action)>();

        static partial void StepPhysics(float dt);
        static partial void StepTweens();
        static partial void ClearTweens();

        public static void Reset()
        {
            foreach (GameObject g in all)
            {
                g.destroyed = true;
                foreach (Component c in g.comps) c.destroyed = true;
            }
            all.Clear(); behaviours.Clear(); routines.Clear(); doomed.Clear(); downloads.Clear();
            wwwCache.Clear(); scenes.Clear(); loads.Clear(); Errors.Clear();
            ClearTweens();
            frame = 0;
            Time.Reset();
            Input.Clear();
            Random.Seed(0);
            Application.platform = RuntimePlatform.LinuxPlayer;
        }

        public static void Run(float seconds)
        {
            int n = Math.Max(1, (int)Math.Ceiling(seconds / FrameTime - 1e-4));
            for (int i = 0; i < n; i++) Step(FrameTime);
        }

        public static void Step(float dt)
        {
            frame++;
            Time.Advance(dt);
            Input.NextFrame();
            // As in Unity, pending Start calls come before the frame's physics. What physics adds is
            // not started yet, so it waits for the next frame whether or not it is in the snapshot.
            Behaviour[] snap = behaviours.ToArray();
            foreach (Behaviour b in snap)
                if (b.live && !b.started) { b.started = true; Send(b, M(b).start); }
            // Physics runs once per frame with the scaled frame time; Unity runs FixedUpdate at a
            // fixed step, which may happen zero or several times in one frame.
            StepPhysics(dt * Time.timeScale);
            foreach (Behaviour b in snap)
                if (b.live && b.started) Send(b, M(b).update);
            foreach (WWW w in downloads.ToArray())
                if (w.Finish()) downloads.Remove(w);
            RunRoutines(false);
            StepTweens();
            foreach (Behaviour b in snap)
                if (b.live && b.started) Send(b, M(b).lateUpdate);
            RunRoutines(true);
            while (doomed.Count > 0)
            {
                Object o = doomed[0];
                doomed.RemoveAt(0);
                DestroyNow(o);
            }
            StepLoads();
            behaviours.RemoveAll(b => b.destroyed);
        }

        public static void RegisterScene(int index, string name, Action build) { scenes[index] = (name, build); }

        public static List<GameObject> Roots()
        {
            List<GameObject> r = new List<GameObject>();
            foreach (GameObject g in all) if (!g.destroyed && g.transform.parentT == null && !g.IsPrefab) r.Add(g);
            return r;
        }

        internal static AsyncOperation Load(int index, string name)
        {
            foreach (KeyValuePair<int, (string name, Action build)> s in scenes)
                if (name == null ? s.Key == index : s.Value.name == name)
                {
                    AsyncOperation op = new AsyncOperation();
                    loads.Add((op, s.Value.build));
                    return op;
                }
            throw new ArgumentException("Scene '" + (name ?? index.ToString()) + "' is not registered with Host.RegisterScene");
        }

        static void StepLoads()
        {
            if (loads.Count == 0) return;
            (AsyncOperation op, Action build) = loads[0];
            // Each call adds 0.3 up to 0.9, so the first queued scene is built on the fourth call
            // after the request (0.3, 0.6, 0.9, then build); Unity's progress follows the real
            // loading work.
            if (op.progress < 0.9f) { op.progress = Math.Min(0.9f, op.progress + 0.3f); return; }
            loads.RemoveAt(0);
            foreach (GameObject g in Roots()) if (!g.keep) DestroyNow(g);
            behaviours.RemoveAll(b => b.destroyed);
            try { build(); } catch (Exception e) { Error(e); }
            op.progress = 1;
            op.isDone = true;
        }

        internal static void Added(Component c, bool sync)
        {
            if (c is Behaviour b && !c.go.InPrefab)
            {
                behaviours.Add(b);
                if (sync) Sync(b);
            }
        }

        internal static void Refresh(GameObject root)
        {
            if (root.InPrefab) return;
            List<GameObject> gs = new List<GameObject>();
            Gather(root, gs);
            foreach (GameObject g in gs)
                foreach (Component c in g.comps.ToArray())
                    if (c is Behaviour b) Sync(b);
        }

        static void Gather(GameObject g, List<GameObject> gs)
        {
            gs.Add(g);
            foreach (Transform ch in g.transform.children) Gather(ch.go, gs);
        }

        internal static void Sync(Behaviour b)
        {
            if (b.destroyed || b.go.InPrefab) return;
            bool active = b.go.activeInHierarchy && !b.dying && !b.go.dying;
            if (active && !b.awoken) { b.awoken = true; Send(b, M(b).awake); }
            active = b.go.activeInHierarchy && !b.dying && !b.go.dying;
            if (!active && b is MonoBehaviour mb) StopRoutines(mb);
            bool want = active && b.on && !b.destroyed;
            if (want == b.live) return;
            b.live = want;
            Send(b, want ? M(b).onEnable : M(b).onDisable);
        }

        internal static void StopRoutines(MonoBehaviour mb)
        {
            foreach (Coroutine c in routines) if (c.owner == mb) c.done = true;
        }

        static void RunRoutines(bool endOfFrame)
        {
            foreach (Coroutine c in routines.ToArray()) if (c.Ready(endOfFrame)) c.Advance();
            routines.RemoveAll(c => c.done);
        }

        static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                List<GameObject> gs = new List<GameObject>();
                Gather(g, gs);
                foreach (GameObject x in gs) x.dying = true;
                foreach (GameObject x in gs) foreach (Component c in x.comps.ToArray()) if (c is Behaviour b) Sync(b);
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform);
                foreach (GameObject x in gs)
                {
                    x.destroyed = true;
                    foreach (Component c in x.comps) c.destroyed = true;
                    all.Remove(x);
                }
            }
            else if (o is Component c)
            {
                c.dying = true;
                if (c is Behaviour b) Sync(b);
                c.go.comps.Remove(c);
                c.destroyed = true;
            }
            else o.destroyed = true;
        }

        internal static void Error(Exception e)
        {
            Errors.Add(e);
            Console.Error.WriteLine(e);
        }

        static void Send(Behaviour b, Action<Behaviour> m)
        {
            if (m == null) return;
            try { m(b); } catch (Exception e) { Error(e); }
        }

        sealed class Msgs { public Action<Behaviour> awake, onEnable, start, update, lateUpdate, onDisable; }
        static readonly Dictionary<Type, Msgs> msgs = new Dictionary<Type, Msgs>();

        static Msgs M(Behaviour b)
        {
            Type t = b.GetType();
            if (msgs.TryGetValue(t, out Msgs m)) return m;
            return msgs[t] = new Msgs
            {
                awake = Find(t, "Awake"), onEnable = Find(t, "OnEnable"), start = Find(t, "Start"),
                update = Find(t, "Update"), lateUpdate = Find(t, "LateUpdate"), onDisable = Find(t, "OnDisable")
            };
        }

        static Action<Behaviour> Find(Type t, string name)
        {
            for (Type k = t; k != null && k != typeof(Behaviour); k = k.BaseType)
            {
                MethodInfo mi = k.GetMethod(name, BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (mi == null) continue;
                ParameterExpression p = Expression.Parameter(typeof(Behaviour));
                // The call's return value is dropped, so a Start that returns IEnumerator is
                // created but never iterated and its body does not run, whereas Unity runs such a
                // Start as a coroutine.
                return Expression.Lambda<Action<Behaviour>>(Expression.Call(Expression.Convert(p, k), mi), p).Compile();
            }
            return null;
        }
    }
}
