// Stand-in for DOTween: tweens of floats and Vector2s, sequences, delays, eases and callbacks, stepped
// by the stand-in engine's frame loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
    public delegate void TweenCallback();
    /// <summary>
    /// This stub has only two eases, and a tween without SetEase runs Linear, unlike DOTween, whose
    /// default ease is OutQuad.
    /// </summary>
    public enum Ease { Linear, InBack }

    public abstract class Tween
    {
        internal float delay, duration, elapsed;
        internal Ease ease;
        internal TweenCallback onComplete;
        internal bool killed, done;

        public void Kill() => killed = true;
        public bool IsPlaying() => !killed && !done;

        // Moves the tween on by dt; gives the time left over once it is complete, else -1.
        internal abstract float Advance(float dt);

        protected float Finish(float left)
        {
            done = true;
            onComplete?.Invoke();
            return left;
        }
    }

    public class Tweener : Tween
    {
        Action _begin;
        Action<float> _apply;
        bool _started;

        internal Tweener(float duration, Action begin, Action<float> apply)
        {
            this.duration = duration;
            _begin = begin;
            _apply = apply;
        }

        internal override float Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
                return -1;
            if (!_started)
            {
                _started = true;
                _begin();
            }
            float t = duration > 0 ? Math.Min(1, (elapsed - delay) / duration) : 1;
            _apply(ease == Ease.InBack ? t * t * (2.70158f * t - 1.70158f) : t);
            return t < 1 ? -1 : Finish(elapsed - delay - duration);
        }
    }

    public class Sequence : Tween
    {
        List<Tween> _items = new List<Tween>();
        int _index;

        public Sequence Append(Tween t)
        {
            DOTween.tweens.Remove(t);
            _items.Add(t);
            return this;
        }

        internal override float Advance(float dt)
        {
            for (; _index < _items.Count; _index++)
            {
                dt = _items[_index].Advance(dt);
                if (dt < 0)
                    return -1;
            }
            return Finish(dt);
        }
    }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener(duration, () => from = getter(), t => setter(from + (endValue - from) * t)));
        }

        public static Tweener To(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            Vector2 from = Vector2.zero;
            return Add(new Tweener(duration, () => from = getter(), t => setter(from + (endValue - from) * t)));
        }

        /// <summary>
        /// A Sequence here only plays appended tweens one after another; Join, Insert and intervals
        /// are absent, unlike in DOTween.
        /// </summary>
        public static Sequence Sequence() => Add(new Sequence());

        static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.killed || t.Advance(dt) >= 0)
                    tweens.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
    }
}
