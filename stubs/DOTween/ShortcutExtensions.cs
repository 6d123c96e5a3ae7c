// Stand-in for DOTween (DG.Tweening): the DO* shortcut extension methods on Unity components.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        private static float Turn(float from, float to)
        {
            float d = (to - from) % 360f;
            return d > 180f ? d - 360f : d < -180f ? d + 360f : d;
        }

        private static Vector3 AngleLerp(Vector3 a, Vector3 b, float t)
            => b - new Vector3(Turn(a.x, b.x), Turn(a.y, b.y), Turn(a.z, b.z)) * (1f - t);

        private static Tweener Float(Component target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
            => Tweener.Create(getter, setter, end, duration, Mathf.LerpUnclamped, target);

        private static Tweener Vector(Component target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end,
            float duration, RotateMode mode = RotateMode.FastBeyond360)
            => Tweener.Create(getter, setter, end, duration, mode == RotateMode.Fast ? AngleLerp : Vector3.LerpUnclamped, target);

        public static Tweener DOScale(this Transform target, float endValue, float duration)
            => target.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.localScale, v => target.localScale = v, endValue, duration);

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Vector(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, mode);

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Vector(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, mode);

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.position, v => target.position = v, endValue, duration);

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
            => Vector(target, () => target.localPosition, v => target.localPosition = v, endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
            => Tweener.Create(() => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, Vector2.LerpUnclamped, target);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
            => Float(target, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue, duration);

        public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
            => Float(target, () => target.color.a,
                a => target.color = new Color(target.color.r, target.color.g, target.color.b, a), endValue, duration);

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
            => Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
            => Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);

        public static Tweener DOOrthoSize(this Camera target, float endValue, float duration)
            => Float(target, () => target.orthographicSize, s => target.orthographicSize = s, endValue, duration);

        public static int DOKill(this Component target, bool complete = false)
            => DOTween.KillWhere(t => ReferenceEquals(t.target, target), complete);
    }
}
