// Working replacement for DOTween (DG.Tweening): the DO... shortcuts that tween engine values (fades, colours, moves, shakes, paths).
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        /// <summary>Kills every tween of the target (not those inside a sequence); complete first jumps each to its end.</summary>
        public static void DOKill(this Object target, bool complete = false)
        {
            // Returns nothing, while DOTween's DOKill returns how many tweens it killed.
            foreach (var tween in DOTween.Active.ToArray())
            {
                if (ReferenceEquals(tween.target, target))
                {
                    tween.Kill(complete);
                }
            }
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration) =>
            ToFloat(target, duration, () => target.volume, v => target.volume = v, endValue);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration) =>
            ToFloat(target, duration, () => target.alpha, a => target.alpha = a, endValue);

        public static Tweener DOFade(this Graphic target, float endValue, float duration) =>
            ToFloat(target, duration, () => target.color.a, a =>
            {
                var color = target.color;
                color.a = a;
                target.color = color;
            }, endValue);

        public static Tweener DOColor(this Graphic target, Color endValue, float duration) =>
            To(target, duration, () => target.color, c => target.color = c, endValue, Color.LerpUnclamped, null);

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration) =>
            To(target, duration, () => target.GetColor(property), c => target.SetColor(property, c), endValue, Color.LerpUnclamped, null);

        public static Tweener DOScale(this Transform target, float endValue, float duration) =>
            target.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration) =>
            ToVector(target, duration, () => target.localScale, s => target.localScale = s, endValue);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration) =>
            ToFloat(target, duration, () => target.position.x, x =>
            {
                var position = target.position;
                target.position = new Vector3(x, position.y, position.z);
            }, endValue);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            ToVector(target, duration, () => target.position, p => target.position = p, endValue);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration) =>
            ToVector(target, duration, () => target.localPosition, p => target.localPosition = p, endValue);

        /// <summary>snapping rounds the position to whole units.</summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping) =>
            ToVector(target, duration, () => target.anchoredPosition, p =>
            {
                target.anchoredPosition = snapping ? new Vector2((float)Math.Round(p.x), (float)Math.Round(p.y)) : (Vector2)p;
            }, endValue);

        /// <summary>Turns to the Euler angles the shortest way round (RotateMode.Fast).</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            To(target, duration, () => target.eulerAngles, e => target.eulerAngles = e, endValue,
                (a, b, p) => a + new Vector3(DeltaAngle(a.x, b.x), DeltaAngle(a.y, b.y), DeltaAngle(a.z, b.z)) * p,
                (a, b) => a + b);

        public static Tweener DOShakeRotation(this Camera target, float duration, float strength, int vibrato) =>
            Shake(target, duration, Vector3.one * strength, vibrato, true,
                () => target.transform.localEulerAngles, e => target.transform.localEulerAngles = e);

        public static Tweener DOShakeRotation(this Transform target, float duration, Vector3 strength) =>
            Shake(target, duration, strength, 10, true, () => target.localEulerAngles, e => target.localEulerAngles = e);

        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength) =>
            Shake(target, duration, strength, 10, true, () => target.localScale, s => target.localScale = s);

        /// <summary>randomness (how far each shake's direction may turn) is not modelled: every axis shakes on its own.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength, int vibrato, float randomness, bool fadeOut) =>
            Shake(target, duration, Vector3.one * strength, vibrato, fadeOut, () => target.localScale, s => target.localScale = s);

        /// <summary>Runs from the current local position through each waypoint in turn on a Catmull-Rom curve.</summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode, int resolution)
        {
            // resolution and pathMode are ignored here, though DOTween samples the curve at that
            // resolution. Progress is spread by straight distances between waypoints rather than
            // by the curve's own length.
            var points = new Vector3[path.Length + 1];
            var lengths = new float[path.Length + 1];
            var tween = new Tweener { target = target, duration = duration };
            tween.startup = () =>
            {
                points[0] = target.localPosition;
                Array.Copy(path, 0, points, 1, path.Length);
                for (var i = 1; i < points.Length; i++)
                {
                    lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
                }
            };
            tween.apply = p => target.localPosition = PathPoint(points, lengths, Mathf.Clamp01(p));
            return DOTween.Add(tween);
        }

        private static Tweener ToFloat(Object target, float duration, Func<float> get, Action<float> set, float endValue) =>
            To(target, duration, get, set, endValue, (a, b, p) => a + (b - a) * p, (a, b) => a + b);

        private static Tweener ToVector(Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 endValue) =>
            To(target, duration, get, set, endValue, Vector3.LerpUnclamped, (a, b) => a + b);

        /// <summary>A tween of one value between a start read when it starts and an end (add: how SetRelative adds them).</summary>
        private static Tweener To<T>(Object target, float duration, Func<T> get, Action<T> set, T endValue,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var start = default(T);
            var end = endValue;
            var tween = new Tweener { target = target, duration = duration };
            tween.startup = () =>
            {
                start = get();
                if (tween.relative && add != null)
                {
                    end = add(start, endValue);
                }
            };
            tween.from = () =>
            {
                var current = get();
                start = tween.relative && add != null ? add(current, endValue) : endValue;
                end = current;
                set(start);
            };
            tween.apply = p => set(lerp(start, end, p));
            return DOTween.Add(tween);
        }

        /// <summary>
        /// Random offsets (UnityEngine.Random) around the start value, vibrato a second, shrinking to nothing when
        /// fadeOut; the first and last offsets are zero, so the value ends exactly where it started.
        /// </summary>
        private static Tweener Shake(Object target, float duration, Vector3 strength, int vibrato, bool fadeOut,
            Func<Vector3> get, Action<Vector3> set)
        {
            var start = Vector3.zero;
            var offsets = new Vector3[Math.Max(2, (int)Math.Round(vibrato * duration)) + 1];
            var tween = new Tweener { target = target, duration = duration, ease = Ease.Linear };
            tween.startup = () =>
            {
                start = get();
                var last = offsets.Length - 1;
                for (var i = 1; i < last; i++)
                {
                    var size = fadeOut ? 1f - (float)i / last : 1f;
                    offsets[i] = new Vector3(
                        strength.x * Random.Range(-1f, 1f), strength.y * Random.Range(-1f, 1f), strength.z * Random.Range(-1f, 1f)) * size;
                }
            };
            tween.apply = p =>
            {
                var x = Mathf.Clamp01(p) * (offsets.Length - 1);
                var i = Math.Min((int)x, offsets.Length - 2);
                set(start + Vector3.LerpUnclamped(offsets[i], offsets[i + 1], x - i));
            };
            return DOTween.Add(tween);
        }

        /// <summary>The point at progress p (0..1) of the way along a Catmull-Rom curve through the points.</summary>
        private static Vector3 PathPoint(Vector3[] points, float[] lengths, float p)
        {
            var last = points.Length - 1;
            if (p >= 1f || last == 0 || lengths[last] <= 0f)
            {
                return points[last];
            }

            var distance = p * lengths[last];
            var i = 0;
            while (i < last - 1 && lengths[i + 1] < distance)
            {
                i++;
            }

            var span = lengths[i + 1] - lengths[i];
            var u = span > 0f ? (distance - lengths[i]) / span : 1f;
            var p0 = points[Math.Max(i - 1, 0)];
            var p1 = points[i];
            var p2 = points[i + 1];
            var p3 = points[Math.Min(i + 2, last)];
            return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
                + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
        }

        /// <summary>The shortest turn from one angle to another, in -180..180 degrees.</summary>
        private static float DeltaAngle(float from, float to)
        {
            var delta = Mathf.Repeat(to - from, 360f);
            return delta > 180f ? delta - 360f : delta;
        }
    }
}
