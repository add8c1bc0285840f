// Working replacement for DOTween (DG.Tweening): tweens, sequences and the hidden runner that plays them each frame.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only a few of DOTween's eases exist here; any other ease used against the library would not
    /// compile against this stub.
    /// </summary>
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutBack,
        InBounce,
        InQuint,
        OutElastic,
        Flash,
        InFlash
    }

    /// <summary>
    /// DOTween also has Restart and Incremental loops; here Yoyo is the only kind, and SetLoops
    /// treats anything else as a plain restart.
    /// </summary>
    public enum LoopType
    {
        Yoyo
    }

    public enum RotateMode
    {
        Fast
    }

    public enum PathType
    {
        CatmullRom
    }

    public enum PathMode
    {
        TopDown2D
    }

    public static class DOTween
    {
        /// <summary>The tweens the runner plays (tweens inside a sequence are played by their sequence only).</summary>
        internal static readonly List<Tween> Active = new List<Tween>();

        private static TweenRunner runner;

        /// <summary>
        /// DOTween's Init takes settings and returns an init object; this one only makes sure the
        /// runner exists.
        /// </summary>
        public static void Init() => EnsureRunner();

        public static Sequence Sequence() => Add(new Sequence());

        internal static T Add<T>(T tween) where T : Tween
        {
            EnsureRunner();
            Active.Add(tween);
            return tween;
        }

        /// <summary>Creates the persistent runner; a destroyed one means a new world, so the old tweens are dropped.</summary>
        private static void EnsureRunner()
        {
            if (runner != null)
            {
                return;
            }

            if (!ReferenceEquals(runner, null))
            {
                Active.Clear();
            }

            var go = new GameObject("[DOTween]");
            runner = go.AddComponent<TweenRunner>();
            Object.DontDestroyOnLoad(go);
        }

        internal static void Update()
        {
            foreach (var tween in Active.ToArray())
            {
                if (tween.parent == null && !tween.IsOver)
                {
                    tween.Goto(tween.position + (tween.unscaled ? Time.unscaledDeltaTime : Time.deltaTime), true);
                }
            }

            Active.RemoveAll(t => t.IsOver || t.parent != null);
        }

        internal static void Call(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    /// <summary>The hidden behaviour whose Update moves every tween on.</summary>
    internal class TweenRunner : MonoBehaviour
    {
        private void Update() => DOTween.Update();
    }

    public abstract class Tween
    {
        internal Object target;
        internal Sequence parent;
        internal float delay;
        internal bool unscaled;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;
        internal float position;
        internal bool started;
        internal bool completed;
        internal bool killed;

        internal Tween()
        {
        }

        internal bool IsOver => completed || killed;

        /// <summary>How long it plays once its delay is over.</summary>
        internal abstract float Duration { get; }

        internal abstract void Startup();

        internal abstract void Render(float elapsed, bool atEnd, bool callbacks);

        /// <summary>Moves the tween to a time since it began (its delay included); infinity completes it.</summary>
        internal void Goto(float time, bool callbacks)
        {
            if (IsOver)
            {
                return;
            }

            if (!ReferenceEquals(target, null) && target == null)
            {
                killed = true;
                return;
            }

            position = time;
            if (time < delay)
            {
                return;
            }

            if (!started)
            {
                started = true;
                Startup();
                if (callbacks)
                {
                    DOTween.Call(onStart);
                }

                if (IsOver)
                {
                    return;
                }
            }

            var atEnd = time - delay >= Duration;
            Render(Math.Min(time - delay, Duration), atEnd, callbacks);
            if (atEnd && !IsOver)
            {
                completed = true;
                if (callbacks)
                {
                    DOTween.Call(onComplete);
                }
            }
        }
    }

    /// <summary>A tween of one value: startup reads the start, apply sets the value at an eased progress (0 start, 1 end).</summary>
    public class Tweener : Tween
    {
        internal float duration;
        internal Ease ease;
        internal float overshoot = 1.70158f;
        internal float period;
        internal int loops = 1;
        internal bool yoyo;
        internal bool relative;
        internal bool isFrom;
        internal Action startup;
        internal Action<float> apply;
        internal Action from;

        internal Tweener()
        {
        }

        internal override float Duration => duration * loops;

        internal override void Startup()
        {
            if (!isFrom)
            {
                startup();
            }
        }

        internal override void Render(float elapsed, bool atEnd, bool callbacks)
        {
            var loop = loops - 1;
            var fraction = 1f;
            if (!atEnd && duration > 0f)
            {
                loop = Math.Min((int)(elapsed / duration), loops - 1);
                fraction = Math.Min(elapsed / duration - loop, 1f);
            }

            if (yoyo && loop % 2 == 1)
            {
                fraction = 1f - fraction;
            }

            apply(Eases.Evaluate(ease, fraction, overshoot, period));
        }
    }

    public class Sequence : Tween
    {
        private readonly List<(float start, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence()
        {
        }

        internal override float Duration => items.Count == 0 ? 0f : items.Max(i => i.start + i.tween.delay + i.tween.Duration);

        /// <summary>Runs the tween after everything already in the sequence.</summary>
        public Sequence Append(Tween tween) => Insert(tween, Duration);

        /// <summary>Runs the tween together with the last one added.</summary>
        public Sequence Join(Tween tween) => Insert(tween, items.Count == 0 ? 0f : items[items.Count - 1].start);

        private Sequence Insert(Tween tween, float start)
        {
            if (tween != null && tween.parent == null && !tween.IsOver)
            {
                tween.parent = this;
                DOTween.Active.Remove(tween);
                items.Add((start, tween));
            }

            return this;
        }

        internal override void Startup()
        {
        }

        /// <summary>Drives every tween inside; one whose target was destroyed kills the whole sequence.</summary>
        internal override void Render(float elapsed, bool atEnd, bool callbacks)
        {
            foreach (var (start, tween) in items)
            {
                tween.Goto(atEnd ? float.PositiveInfinity : elapsed - start, callbacks);
                if (tween.killed)
                {
                    killed = true;
                    return;
                }
            }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var sequence = DOTween.Sequence();
            sequence.delay = delay;
            sequence.onComplete = callback;
            sequence.unscaled = ignoreTimeScale;
            return sequence;
        }
    }
}
