using System;
using DG.Tweening;
using UnityEngine;

public class SceneTransition : MonoBehaviour
{
    [SerializeField] private CanvasGroup cover;
    [SerializeField] private float duration = 0.5f;

    public void Open()
    {
        cover.gameObject.SetActive(true);
        cover.alpha = 1;
        cover.DOFade(0, duration).OnComplete(() => cover.gameObject.SetActive(false));
    }

    public void Close(Action onClosed)
    {
        AudioManager.Instance.PlaySceneTransition();
        cover.gameObject.SetActive(true);
        cover.DOKill();
        cover.DOFade(1, duration).OnComplete(() => onClosed());
    }
}
