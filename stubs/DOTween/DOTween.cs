// Stand-in for the subset of DOTween (DG.Tweening) that src/ calls: tweens that move a value over
// time as the frames pass, sequences, loops, eases and callbacks. Not the library's code.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public enum Ease
    {
        Linear,
        OutQuad,
        InOutSine,
        OutBack
    }

    /// <summary>
    /// Advances with Time.deltaTime; an ended tween sits exactly on its end value. Start values are
    /// taken when the tween first runs. Kill stops it without OnComplete.
    /// </summary>
    public abstract class Tween
    {
        internal float position;
        internal int loops = 1;
        internal int completedLoops;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal TweenCallback onDelayElapsed;
        internal UnityEngine.Object target;
        internal bool active = true;

        internal abstract float Duration { get; }

        /// <summary>Sets the state at a position between 0 and Duration.</summary>
        internal abstract void Goto(float at);

        internal virtual void Rewind()
        {
        }

        internal bool TargetGone
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        internal void Advance(float dt)
        {
            if (!active) return;
            if (TargetGone)
            {
                active = false;
                return;
            }
            position += dt;
            while (position >= Duration)
            {
                Goto(Duration);
                completedLoops++;
                if (loops != -1 && completedLoops >= loops || Duration <= 0f)
                {
                    active = false;
                    Finish();
                    return;
                }
                position -= Duration;
                Rewind();
            }
            Goto(position);
        }

        internal void Finish()
        {
            if (onDelayElapsed != null) onDelayElapsed();
            if (onComplete != null) onComplete();
        }

        public void Kill(bool complete = false)
        {
            // The complete argument is ignored here and the tween only stops, unlike DOTween,
            // where Kill(true) first sends the tween to its end and fires OnComplete.
            active = false;
        }
    }

    public class Tweener : Tween
    {
        private readonly float _duration;
        private readonly Action _begin;
        private readonly Action<float> _apply;
        private bool _begun;

        internal Tweener(float duration, Action begin, Action<float> apply)
        {
            _duration = duration;
            _begin = begin;
            _apply = apply;
        }

        internal override float Duration
        {
            get { return _duration; }
        }

        internal override void Goto(float at)
        {
            if (!_begun)
            {
                _begun = true;
                if (_begin != null) _begin();
            }
            if (_apply != null) _apply(_duration <= 0f ? 1f : Eases.Apply(ease, at / _duration));
        }
    }

    /// <summary>Tweens placed on one timeline: Append after the last, Join beside it.</summary>
    public sealed class Sequence : Tween
    {
        private class Entry
        {
            public float At;
            public Tween Tween;
            public bool Done;
        }

        private readonly List<Entry> _entries = new List<Entry>();
        private float _end;
        private float _lastStart;

        internal override float Duration
        {
            get { return _end; }
        }

        public Sequence Append(Tween t)
        {
            _lastStart = _end;
            return Insert(_end, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(_lastStart, t);
        }

        public Sequence AppendInterval(float interval)
        {
            _lastStart = _end;
            _end += interval;
            return this;
        }

        private Sequence Insert(float at, Tween t)
        {
            DOTween.Running.Remove(t);
            _entries.Add(new Entry { At = at, Tween = t });
            _end = Math.Max(_end, at + t.Duration);
            return this;
        }

        internal override void Goto(float at)
        {
            // The sequence's own ease is never applied in this stub, unlike DOTween, where SetEase
            // on a Sequence eases its whole timeline.
            foreach (Entry e in _entries)
            {
                if (e.Done || at < e.At || !e.Tween.active) continue;
                if (e.Tween.TargetGone)
                {
                    e.Done = true;
                    continue;
                }
                float local = Math.Min(at - e.At, e.Tween.Duration);
                e.Tween.Goto(local);
                if (local >= e.Tween.Duration)
                {
                    e.Done = true;
                    e.Tween.Finish();
                }
            }
        }

        internal override void Rewind()
        {
            foreach (Entry e in _entries) e.Done = false;
        }
    }

    static class Eases
    {
        internal static float Apply(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutSine:
                    return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.OutBack:
                    const float c1 = 1.70158f, c3 = c1 + 1f;
                    return 1f + c3 * (t - 1f) * (t - 1f) * (t - 1f) + c1 * (t - 1f) * (t - 1f);
                default:
                    return 1f - (1f - t) * (1f - t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> Running = new List<Tween>();

        internal static T Run<T>(T t) where T : Tween
        {
            Running.Add(t);
            return t;
        }

        /// <summary>Advances every running tween; tweens made meanwhile start on the next frame.</summary>
        internal static void Tick(float dt)
        {
            foreach (Tween t in Running.ToArray()) t.Advance(dt);
            Running.RemoveAll(t => !t.active);
        }

        internal static void Clear()
        {
            Running.Clear();
        }

        public static Sequence Sequence()
        {
            return Run(new Sequence());
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0f;
            return Run(new Tweener(duration, () => start = getter(), k => setter(start + (endValue - start) * k)));
        }

        internal static Tweener Make<TTarget, TValue>(TTarget target, float duration, Func<TValue> get, Func<TValue, TValue, float, TValue> lerp, Action<TValue> set, TValue end)
            where TTarget : UnityEngine.Object
        {
            TValue start = default(TValue);
            Tweener t = new Tweener(duration, () => start = get(), k => set(lerp(start, end, k)));
            t.target = target;
            return Run(t);
        }
    }

    public static class DOVirtual
    {
        /// <summary>Calls back once the delay has passed, before the tween's own OnComplete.</summary>
        public static Tween DelayedCall(float delay, TweenCallback callback)
        {
            Tweener t = DOTween.Run(new Tweener(delay, null, null));
            t.onDelayElapsed = callback;
            return t;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>-1 loops for ever; each loop restarts from the start values.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float k)
        {
            return a + (b - a) * k;
        }

        static Color Lerp(Color a, Color b, float k)
        {
            return new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
        }

        static float Lerp(float a, float b, float k)
        {
            return a + (b - a) * k;
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.localScale, Lerp, v => target.localScale = v, endValue);
        }

        /// <summary>Shakes the scale by punch, dying away, and ends back on the starting scale.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity)
        {
            // This stub ignores elasticity, unlike DOTween, where it sets how far each swing goes
            // back past the starting scale.
            return DOTween.Make(target, duration, () => target.localScale,
                (start, end, k) => k >= 1f ? start : start + punch * ((float)Math.Sin(k * Math.PI * vibrato) * (1f - k)),
                v => target.localScale = v, Vector3.zero).SetEase(Ease.Linear);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration)
        {
            Quaternion end = Quaternion.Euler(endValue);
            return DOTween.Make(target, duration, () => target.localRotation, Quaternion.Slerp, q => target.localRotation = q, end);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Make(target, duration, () => target.anchoredPosition.x, Lerp,
                x => target.anchoredPosition = new Vector2(snapping ? (float)Math.Round(x) : x, target.anchoredPosition.y), endValue);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.color, Lerp, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.color.a, Lerp,
                a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue);
        }

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.color, Lerp, c => target.color = c, endValue);
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.volume, Lerp, v => target.volume = v, endValue);
        }

        public static Tweener DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return DOTween.Make(target, duration, () => target.fieldOfView, Lerp, v => target.fieldOfView = v, endValue);
        }
    }
}
