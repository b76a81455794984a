// Replaces DOTween (namespace DG.Tweening), which no package registry serves here: a small working
// tween engine with only the members that the scripts call. Each tween moves its target's value from
// where it is when the tween starts to where it is sent, frame by frame, driven from the Update of one
// hidden object kept across scene loads. A tween whose target is destroyed stops.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InOutSine, OutQuad, InOutQuad }
    public enum LoopType { Restart, Yoyo }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D }
    public enum RotateMode { Fast, FastBeyond360 }

    public delegate void TweenCallback();

    /// <summary>One running tween. Its setter takes the eased position 0..1 of the current loop.</summary>
    public class Tweener
    {
        internal Object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal PathOptions path;
        bool begun;

        public Tweener SetEase(Ease ease) { this.ease = ease == Ease.Unset ? Ease.OutQuad : ease; return this; }
        public Tweener SetLoops(int loops) { this.loops = loops; return this; }
        public Tweener SetLoops(int loops, LoopType loopType) { this.loops = loops; this.loopType = loopType; return this; }
        public Tweener SetDelay(float delay) { this.delay = delay; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>On a path tween: the target faces the point lookAhead (0..1 of the path) further on.</summary>
        public Tweener SetLookAt(float lookAhead, Vector3? forwardDirection, Vector3? up = null)
        {
            path.lookAhead = lookAhead;
            path.forward = forwardDirection ?? Vector3.forward;
            path.up = up ?? Vector3.up;
            return this;
        }

        /// <summary>Advances by one frame; false once the tween has ended.</summary>
        internal bool Update(float dt)
        {
            if (!target) return false;
            if (delay > 0) { delay -= dt; return true; }
            if (!begun) { begun = true; begin?.Invoke(); }
            elapsed += dt;
            int loop = duration <= 0 ? 0 : (int)(elapsed / duration);
            bool ended = loops >= 0 && loop >= Math.Max(1, loops);
            float t = ended || duration <= 0 ? 1 : elapsed / duration - loop;
            if (ended) loop = Math.Max(1, loops) - 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) t = 1 - t;
            apply(Evaluate(ease, t));
            if (ended) onComplete?.Invoke();
            return !ended;
        }

        static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -(float)(Math.Cos(Math.PI * t) - 1) / 2;
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : 1 - (float)Math.Pow(-2 * t + 2, 2) / 2;
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>The hidden object's script that runs every tween each frame.</summary>
    public sealed class DOTweenComponent : MonoBehaviour
    {
        internal readonly List<Tweener> tweens = new List<Tweener>();
        static DOTweenComponent instance;

        void Update()
        {
            foreach (Tweener tween in tweens.ToList())
                if (!tween.Update(Time.deltaTime)) tweens.Remove(tween);
        }

        internal static Tweener Add(Object target, float duration, Action begin, Action<float> apply)
        {
            if (!instance)
            {
                GameObject go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<DOTweenComponent>();
            }
            Tweener tween = new Tweener { target = target, duration = duration, begin = begin, apply = apply };
            instance.tweens.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener To<T>(Object target, float duration, Func<T> get, Action<T> set, Func<T, T, float, T> lerp, Func<T, T> end)
        {
            T from = default(T), to = default(T);
            return DOTweenComponent.Add(target, duration, () => { from = get(); to = end(from); }, t => set(t == 1 ? to : lerp(from, to, t)));
        }

        static Tweener ToVector(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue)
        {
            return To(target, duration, get, set, Vector3.LerpUnclamped, _ => endValue);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return ToVector(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return ToVector(target, duration, () => target.sizeDelta, v => target.sizeDelta = v, endValue);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return ToVector(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return ToVector(target, duration, () => target.localPosition, v => target.localPosition = v, endValue);
        }

        /// <summary>Fast takes the shortest turn; FastBeyond360 turns through every degree between the angles.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            if (mode == RotateMode.Fast)
                return To(target, duration, () => target.rotation, q => target.rotation = q, Quaternion.Slerp, _ => Quaternion.Euler(endValue));
            return ToVector(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return To(target, duration, () => target.color, c => target.color = c, Color.LerpUnclamped, _ => endValue);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return To(target, duration, () => target.color, c => target.color = c, Color.LerpUnclamped, _ => endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return To(target, duration, () => target.color, c => target.color = c, Color.LerpUnclamped, c => new Color(c.r, c.g, c.b, endValue));
        }

        #region Punches

        /// <summary>A shake of the given size that swings vibrato times, dies away and ends where it started.</summary>
        static float Punch(float t, int vibrato, float elasticity)
        {
            float swing = (float)Math.Sin(Math.PI * vibrato * t) * (1 - t);
            return swing < 0 ? swing * elasticity : swing;
        }

        static Tweener PunchVector(Transform target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 punch, int vibrato, float elasticity)
        {
            Vector3 start = Vector3.zero;
            return DOTweenComponent.Add(target, duration, () => start = get(), t => set(start + punch * Punch(t, vibrato, elasticity))).SetEase(Ease.Linear);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return PunchVector(target, duration, () => target.localPosition, v => target.localPosition = v, punch, vibrato, elasticity);
        }

        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return PunchVector(target, duration, () => target.localEulerAngles, v => target.localEulerAngles = v, punch, vibrato, elasticity);
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return PunchVector(target, duration, () => target.localScale, v => target.localScale = v, punch, vibrato, elasticity);
        }

        #endregion

        /// <summary>Moves from where the target is through every point in order, at an even speed.</summary>
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathMode, resolution and gizmoColor are never read. In DOTween, resolution sets how
            // finely a curved path is sampled, and gizmoColor only tints the editor gizmo. Here t
            // is spread over the straight-line distances between the points, so the speed along a
            // CatmullRom curve is not exactly even.
            PathOptions options = new PathOptions { type = pathType };
            Tweener tween = DOTweenComponent.Add(target, duration, () => options.Begin(target.position, path), t =>
            {
                target.position = options.PointAt(t);
                if (options.lookAhead > 0)
                {
                    Vector3 direction = options.PointAt(Math.Min(1, t + options.lookAhead)) - target.position;
                    if (direction.magnitude > 1e-5f)
                        target.rotation = Quaternion.LookRotation(direction, options.up) * Quaternion.Inverse(Quaternion.LookRotation(options.forward, options.up));
                }
            });
            tween.path = options;
            return tween;
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>A path's points and look-at settings.</summary>
    public class PathOptions
    {
        public PathType type;
        public float lookAhead;
        public Vector3 forward = Vector3.forward, up = Vector3.up;
        Vector3[] points;
        float[] lengths;

        internal void Begin(Vector3 start, Vector3[] path)
        {
            points = new[] { start }.Concat(path).ToArray();
            lengths = new float[points.Length];
            for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
        }

        internal Vector3 PointAt(float t)
        {
            float total = lengths[lengths.Length - 1], at = t * total;
            if (points.Length < 2 || total <= 0) return points[points.Length - 1];
            int i = 1;
            while (i < points.Length - 1 && lengths[i] < at) i++;
            float u = (at - lengths[i - 1]) / Math.Max(1e-6f, lengths[i] - lengths[i - 1]);
            if (type == PathType.Linear) return Vector3.LerpUnclamped(points[i - 1], points[i], u);
            Vector3 p0 = points[Math.Max(0, i - 2)], p1 = points[i - 1], p2 = points[i], p3 = points[Math.Min(points.Length - 1, i + 1)];
            return 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
        }
    }
}
