// Stand-in for DOTween (DG.Tweening): the DOTween static entry point and the hidden per-frame updater.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenUpdater updater;

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, Mathf.LerpUnclamped, null);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
            => Tweener.Create(getter, setter, endValue, duration, Color.LerpUnclamped, null);

        public static Sequence Sequence() => new Sequence();

        public static int Kill(object targetOrId, bool complete = false)
            => targetOrId == null ? 0 : KillWhere(t => Equals(t.id, targetOrId) || ReferenceEquals(t.target, targetOrId), complete);

        internal static int KillWhere(Predicate<Tween> match, bool complete)
        {
            int count = 0;
            foreach (var tween in tweens.ToArray())
            {
                if (!tween.killed && match(tween))
                {
                    tween.Kill(complete);
                    count++;
                }
            }
            return count;
        }

        internal static void Register(Tween tween)
        {
            if (updater == null)
            {
                KillAll();
                var go = new GameObject("[DOTween]");
                go.hideFlags = HideFlags.HideInHierarchy;
                UnityEngine.Object.DontDestroyOnLoad(go);
                updater = go.AddComponent<DOTweenUpdater>();
            }
            tweens.Add(tween);
        }

        internal static void Unregister(Tween tween) => tweens.Remove(tween);

        internal static void Update()
        {
            float scaled = Time.deltaTime, unscaled = Time.unscaledDeltaTime;
            int count = tweens.Count;
            for (int i = 0; i < count && i < tweens.Count; i++)
            {
                var tween = tweens[i];
                if (tween.TargetDead)
                {
                    tween.killed = true;
                }
                if (tween.killed || !tween.playing || tween.complete)
                {
                    continue;
                }
                tween.Goto(tween.position + (tween.unscaled ? unscaled : scaled));
                if (tween.complete && tween.autoKill)
                {
                    tween.killed = true;
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Forget(DOTweenUpdater destroyed)
        {
            if (ReferenceEquals(updater, destroyed))
            {
                KillAll();
                updater = null;
            }
        }

        private static void KillAll()
        {
            tweens.ForEach(t => t.killed = true);
            tweens.Clear();
        }
    }

    internal sealed class DOTweenUpdater : MonoBehaviour
    {
        private void Update() => DOTween.Update();

        private void OnDestroy() => DOTween.Forget(this);
    }
}
