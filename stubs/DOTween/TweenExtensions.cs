// Working replacement for DOTween (DG.Tweening): the settings and controls chained on tweens, and the ease curves.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenExtensions
    {
        public static T SetDelay<T>(this T tween, float delay) where T : Tween
        {
            tween.delay = delay;
            return tween;
        }

        /// <summary>True: plays on unscaled time, so it runs while Time.timeScale is 0.</summary>
        public static T SetUpdate<T>(this T tween, bool isIndependentUpdate) where T : Tween
        {
            tween.unscaled = isIndependentUpdate;
            return tween;
        }

        public static T OnStart<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onStart = action;
            return tween;
        }

        public static T OnComplete<T>(this T tween, TweenCallback action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static Tweener SetEase(this Tweener tween, Ease ease) => tween.SetEase(ease, 1.70158f, 0f);

        public static Tweener SetEase(this Tweener tween, Ease ease, float overshoot, float period)
        {
            tween.ease = ease;
            tween.overshoot = overshoot;
            tween.period = period;
            return tween;
        }

        public static Tweener SetLoops(this Tweener tween, int loops, LoopType loopType)
        {
            tween.loops = Math.Max(1, loops);
            tween.yoyo = loopType == LoopType.Yoyo;
            return tween;
        }

        /// <summary>The end value becomes the start value plus the given one.</summary>
        public static Tweener SetRelative(this Tweener tween)
        {
            tween.relative = true;
            return tween;
        }

        /// <summary>Goes from the given value to the current one: the target takes the given value at once.</summary>
        public static Tweener From(this Tweener tween)
        {
            if (tween.from != null && !tween.started)
            {
                tween.from();
                tween.isFrom = true;
            }

            return tween;
        }

        /// <summary>Stops the tween; complete first jumps to its end and calls OnComplete. Null or nested: nothing.</summary>
        public static void Kill(this Tween tween, bool complete = false)
        {
            if (tween == null || tween.parent != null || tween.IsOver)
            {
                return;
            }

            if (complete)
            {
                tween.Goto(float.PositiveInfinity, true);
            }

            tween.killed = true;
        }

        public static void Complete(this Tween tween, bool withCallbacks = false)
        {
            if (tween != null && tween.parent == null)
            {
                tween.Goto(float.PositiveInfinity, withCallbacks);
            }
        }

        /// <summary>Tweens play as soon as they are made: playing one only hands it back.</summary>
        public static T Play<T>(this T tween) where T : Tween => tween;
    }

    internal static class Eases
    {
        /// <summary>The eased progress at t (0..1); Unset is the default, OutQuad.</summary>
        public static float Evaluate(Ease ease, float t, float overshoot, float period)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InSine:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((overshoot + 1f) * t + overshoot) + 1f;
                case Ease.InBounce:
                    return 1f - OutBounce(1f - t);
                case Ease.InQuint:
                    return t * t * t * t * t;
                case Ease.OutElastic:
                    return OutElastic(t, period);
                case Ease.Flash:
                    return Flash(t, overshoot, period, false);
                case Ease.InFlash:
                    return Flash(t, overshoot, period, true);
                default:
                    return -t * (t - 2f);
            }
        }

        private static float OutBounce(float t)
        {
            const float k = 7.5625f;
            if (t < 1f / 2.75f)
            {
                return k * t * t;
            }

            if (t < 2f / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return k * t * t + 0.75f;
            }

            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return k * t * t + 0.9375f;
            }

            t -= 2.625f / 2.75f;
            return k * t * t + 0.984375f;
        }

        /// <summary>Overshoots the end and settles on it in shrinking swings; period is the swing length (default 0.3).</summary>
        private static float OutElastic(float t, float period)
        {
            if (t <= 0f || t >= 1f)
            {
                return t <= 0f ? 0f : 1f;
            }

            var p = period > 0f ? period : 0.3f;
            return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * 2f * Mathf.PI / p) + 1f;
        }

        /// <summary>
        /// The value goes to the end and back, overshoot times in all, so an even count ends on the start and an odd one
        /// on the end (InFlash eases each flash in). period (-1..1) shapes them around the straight way to that final
        /// value: below 0 the flashes die down as time goes, above 0 they grow, 0 keeps them full.
        /// </summary>
        private static float Flash(float t, float overshoot, float period, bool easeIn)
        {
            var flashes = Math.Max(1, (int)Math.Round(overshoot));
            var index = Math.Min((int)(t * flashes), flashes - 1);
            var f = Mathf.Clamp01(t * flashes - index);
            if (easeIn)
            {
                f *= f;
            }

            var wave = index % 2 == 0 ? f : 1f - f;
            var line = flashes % 2 == 0 ? 0f : t;
            var decay = Mathf.Clamp(period, -1f, 1f);
            var strength = decay < 0f ? 1f + decay * t : 1f - decay * (1f - t);
            return line + (wave - line) * strength;
        }
    }
}
