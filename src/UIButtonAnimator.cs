using DG.Tweening;
using UnityEngine;

public class UIButtonAnimator : MonoBehaviour
{
    [SerializeField] private float pressedScale = 0.9f;
    [SerializeField] private float duration = 0.1f;

    public void PlayPressAnimation()
    {
        if (!enabled)
            return;

        transform.DOKill();
        DOTween.Sequence()
            .Append(transform.DOScale(pressedScale, duration))
            .Append(transform.DOScale(1f, duration));
    }
}
