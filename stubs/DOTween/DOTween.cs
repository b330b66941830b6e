// Stand-in for DOTween (DG.Tweening): a small tween engine stepped once a frame by Host.StepTweens.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad, InCubic, OutCubic, InQuart }
    public enum LoopType { Restart, Yoyo }
    public enum RotateMode { Fast }
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool unscaled, started, completed, killed, nested;
        internal TweenCallback onComplete;

        internal float Full { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal abstract void Begin();
        internal abstract void ApplyAt(float e);

        internal bool Goto(float el)
        {
            if (!started) { started = true; Begin(); }
            elapsed = el;
            bool done = el >= Full;
            float t;
            if (done || duration <= 0) t = loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1;
            else
            {
                int k = (int)(el / duration);
                t = (el - k * duration) / duration;
                if (loopType == LoopType.Yoyo && k % 2 == 1) t = 1 - t;
            }
            ApplyAt(Eased(ease, t));
            return done;
        }

        internal void Complete()
        {
            if (completed) return;
            completed = true;
            try { if (onComplete != null) onComplete(); } catch (Exception e) { Host.Error(e); }
        }

        static float Eased(Ease e, float t)
        {
            switch (e)
            {
                case Ease.Linear: return t;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1 - (1 - t) * (1 - t) * (1 - t);
                case Ease.InQuart: return t * t * t * t;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public abstract class Tweener : Tween { }

    sealed class Tweener<T> : Tweener
    {
        internal Func<T> get;
        internal Action<T> set;
        internal Func<T, T, float, T> lerp;
        internal T from, to;

        internal override void Begin() { from = get(); }
        internal override void ApplyAt(float e) { set(lerp(from, to, e)); }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween t)> items = new List<(float, Tween)>();
        float lastAt;

        internal void Add(Tween t, bool join)
        {
            if (t == null) return;
            t.nested = true;
            if (t.loops < 0) t.loops = 1;
            lastAt = join ? lastAt : duration;
            items.Add((lastAt, t));
            duration = Math.Max(duration, lastAt + t.Full);
        }

        internal override void Begin() { }

        internal override void ApplyAt(float e)
        {
            float at = e * duration;
            foreach (var (start, t) in items)
                if (at >= start && !t.killed && t.Goto(at - start)) t.Complete();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { active.Add(t); return t; }
        internal static void Clear() { active.Clear(); }

        internal static Tweener To<T>(object target, Func<T> get, Action<T> set, T to, float duration, Func<T, T, float, T> lerp)
        {
            return Add(new Tweener<T> { target = target, get = get, set = set, to = to, duration = duration, lerp = lerp });
        }

        internal static int Kill(object target, bool complete)
        {
            int n = 0;
            foreach (Tween t in active.ToArray())
                if (!t.killed && !t.nested && ReferenceEquals(t.target, target)) { t.Kill(complete); n++; }
            return n;
        }

        internal static void Step()
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || t.nested) { active.Remove(t); continue; }
                if (t.target is UnityEngine.Object o && o == null) { t.killed = true; active.Remove(t); continue; }
                if (t.Goto(t.elapsed + (t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime)))
                {
                    t.killed = true;
                    active.Remove(t);
                    t.Complete();
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 V3(Vector3 a, Vector3 b, float t) { return a + (b - a) * t; }
        static float F(float a, float b, float t) { return a + (b - a) * t; }
        static float Angle(float a, float b, float t) { float d = ((b - a) % 360 + 540) % 360 - 180; return a + d * t; }

        /// <summary>
        /// The snapping argument is ignored in this stub, unlike DOTween, which rounds the tweened
        /// values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, () => target.position, v => target.position = v, endValue, duration, V3);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, V3);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, () => target.localPosition.x, v => { Vector3 p = target.localPosition; p.x = v; target.localPosition = p; }, endValue, duration, F);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, () => target.localPosition.y, v => { Vector3 p = target.localPosition; p.y = v; target.localPosition = p; }, endValue, duration, F);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.To(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
                (a, b, t) => new Vector3(Angle(a.x, b.x, t), Angle(a.y, b.y, t), Angle(a.z, b.z, t)));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.To(target, () => target.localScale, v => target.localScale = v, endValue, duration, V3);
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }

    public static class ShortcutExtensions46
    {
        /// <summary>
        /// snapping is ignored here too, unlike DOTween, which snaps the anchored position to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration,
                (a, b, t) => new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t));
        }

        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.To(target, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.To(target, () => target.color, v => target.color = v, endValue, duration,
                (a, b, t) => new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t));
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) { t.Goto(t.Full < float.PositiveInfinity ? t.Full : t.duration); t.Complete(); }
            t.killed = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.Add(t, false); return s; }
        public static Sequence Join(this Sequence s, Tween t) { s.Add(t, true); return s; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { if (t != null) t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { if (t != null) t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { if (t != null) t.loopType = loopType; return t.SetLoops(loops); }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { if (t != null) t.unscaled = isIndependentUpdate; return t; }
    }
}

namespace UnityEngine
{
    public static partial class Host
    {
        static partial void StepTweens() { DG.Tweening.DOTween.Step(); }
        static partial void ClearTweens() { DG.Tweening.DOTween.Clear(); }
    }
}
