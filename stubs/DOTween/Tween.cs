// Stand-in for DOTween (DG.Tweening): Tween, Tweener, Sequence, the delegates and the chainable settings.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T pNewValue);

    public abstract class Tween
    {
        public TweenCallback onStart, onComplete, onRewind;
        internal object id, target;
        internal float duration, position;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal Action startup;
        internal Action<float> apply;
        internal bool unscaled, autoKill = true, playing = true, started, complete, killed;

        protected Tween()
        {
            DOTween.Register(this);
        }

        internal float FullDuration => loops < 0 ? float.PositiveInfinity : duration * Math.Max(loops, 1);

        internal virtual bool TargetDead => target is UnityEngine.Object o && o == null;

        internal void Goto(float pos)
        {
            if (!started)
            {
                started = true;
                startup?.Invoke();
                onStart?.Invoke();
            }
            position = pos;
            bool done = duration <= 0f || pos >= FullDuration - 0.0001f;
            int loop = done ? Math.Max(loops, 1) - 1 : (int)(pos / duration);
            float t = done ? duration : pos - loop * duration;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
            {
                t = duration - t;
            }
            apply(duration <= 0f ? 1f : EaseFunctions.Evaluate(ease, curve, t / duration));
            if (!done)
            {
                complete = false;
            }
            else if (!complete)
            {
                complete = true;
                onComplete?.Invoke();
            }
        }

        public void Kill(bool complete = false)
        {
            if (complete && !killed && !this.complete && !TargetDead)
            {
                Goto(float.PositiveInfinity);
            }
            killed = true;
        }

        public bool IsActive() => !killed;

        public bool IsPlaying() => !killed && playing && !complete;
    }

    public sealed class Tweener : Tween
    {
        private Tweener()
        {
        }

        internal static Tweener Create<T>(DOGetter<T> getter, DOSetter<T> setter, T end, float duration,
            Func<T, T, float, T> lerp, object target)
        {
            var tween = new Tweener { duration = duration, target = target };
            T start = default;
            tween.startup = () => start = getter();
            tween.apply = f => setter(lerp(start, end, f));
            return tween;
        }
    }

    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();
        private readonly List<float> starts = new List<float>();

        internal Sequence()
        {
            ease = Ease.Linear;
            apply = Apply;
        }

        public Sequence Append(Tween tween)
        {
            DOTween.Unregister(tween);
            tween.loops = Math.Max(tween.loops, 1);
            starts.Add(duration);
            children.Add(tween);
            duration += tween.FullDuration;
            return this;
        }

        internal override bool TargetDead => children.Exists(c => c.TargetDead);

        private void Apply(float fraction)
        {
            float time = fraction * duration;
            for (int i = children.Count - 1; i >= 0; i--)
            {
                if (starts[i] > time && children[i].started && children[i].position > 0f)
                {
                    children[i].Goto(0f);
                    children[i].onRewind?.Invoke();
                }
            }
            for (int i = 0; i < children.Count; i++)
            {
                float local = Math.Min(time - starts[i], children[i].FullDuration);
                if (local >= 0f && !(children[i].started && children[i].position == local))
                {
                    children[i].Goto(local);
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        private static T With<T>(T t, Action<T> change) where T : Tween
        {
            change(t);
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => With(t, x => (x.ease, x.curve) = (ease, null));

        public static T SetEase<T>(this T t, AnimationCurve curve) where T : Tween => With(t, x => x.curve = curve);

        public static T SetId<T>(this T t, object id) where T : Tween => With(t, x => x.id = id);

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
            => With(t, x => (x.loops, x.loopType) = (Math.Max(loops, -1), loopType));

        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
            => With(t, x => x.unscaled = isIndependentUpdate);

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
            => With(t, x => x.autoKill = autoKillOnCompletion);

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween => With(t, x => x.onStart = action);

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => With(t, x => x.onComplete = action);

        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween => With(t, x => x.onRewind = action);

        public static T Play<T>(this T t) where T : Tween => With(t, x => x.playing = true);

        public static T Pause<T>(this T t) where T : Tween => With(t, x => x.playing = false);
    }
}
