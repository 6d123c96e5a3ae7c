/*
 * Shows one notification popup with an icon and text for six seconds of unpaused time. It counts
 * down on an optional slider and pauses while the pointer is over it. Show fills in the data,
 * starts the Close coroutine, then animates in by growing the layout height from zero and scaling
 * up from zero. When the time runs out the popup slides out and destroys itself. onClosed runs
 * once: early if CloseOnHalf is set, otherwise after the slide-out.
 */
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NotificationMessageUI : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private TMP_Text txtMessage;
    [SerializeField] private Image imgIcon;
    [SerializeField] private Slider slider;

    private NotificationMessage message;
    private Coroutine closeCoroutine;
    private System.Action onClosed;
    private RectTransform rect;

    private float fullTime;
    private float remainingTime;
    private bool isPaused;

    public void Show(NotificationMessage _message, System.Action onClosed)
    {
        message = _message;
        this.onClosed = onClosed;

        SetData();

        fullTime = 6f;
        remainingTime = fullTime;

        if (slider)
        {
            slider.maxValue = fullTime;
            slider.value = fullTime;
        }

        closeCoroutine = StartCoroutine(Close(fullTime));

        rect = GetComponent<RectTransform>();
        var layout = GetComponent<LayoutElement>();
        // The size is read before the layout height is collapsed to zero, so the tween has the
        // real height as its target.
        float targetWidth = rect.rect.width;
        float targetHeight = rect.rect.height;
        
        layout.preferredHeight = 0;
        layout.preferredWidth = targetWidth;
        rect.localScale = Vector3.zero;
        
        DOTween.To(
            () => layout.preferredHeight,
            x => layout.preferredHeight = x,
            targetHeight,
            0.5f
        );
        
        rect.DOScale(1, 0.5f).SetEase(Ease.OutQuad);
        
    }

    private void SetData()
    {
        imgIcon.sprite = message.Icon;
        txtMessage.text = message.Message;
    }

    private IEnumerator Close(float time)
    {
        float t = 0f;
        bool halfTriggered = false;

        while (t < time)
        {
            if (!isPaused)
            {
                t += Time.deltaTime;
                remainingTime = Mathf.Max(0f, time - t);

                if (slider)
                {
                    slider.value = remainingTime;
                }

                // With six seconds this fires at 4 s, two thirds of the way through, so the next
                // message can appear while this one is still visible.
                if (!halfTriggered && message.CloseOnHalf && t >= time * 2 / 3)
                {
                    halfTriggered = true;
                    onClosed?.Invoke();
                }
            }

            yield return null;
        }

        if (gameObject)
        {
            rect.DOKill();
            rect.DOAnchorPosX(rect.rect.width * 2, 0.5f).SetEase(Ease.InBack).onComplete = () =>
            {
                // CloseOnHalf messages have already invoked the callback, so skipping it here
                // keeps it to a single call.
                if (!message.CloseOnHalf)
                {
                    onClosed?.Invoke();
                }
                Destroy(gameObject);
            };
        }
    }


    public void OnPointerEnter(PointerEventData eventData) => isPaused = true;

    public void OnPointerExit(PointerEventData eventData) => isPaused = false;
    
}
