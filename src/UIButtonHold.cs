/*
 * Turns a Button into a press-and-hold control. Pressing starts a coroutine that fills an optional
 * progress image over holdTime seconds of unscaled time, and onClick fires only if the press lasts
 * that long. The pointer handlers share the isPressed and isHighlighted flags, which choose the
 * scale the target animates to. Releasing or leaving early stops the coroutine and eases the fill
 * back to zero.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class UIButtonHold : MonoBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField] private UnityEvent onClick;
    [Header("Scale Animation")]
    [SerializeField] private RectTransform targetTransform;
    [SerializeField] private float duration = 0.15f;
    [SerializeField] private Ease ease = Ease.OutQuad;

    [SerializeField] private Vector3 normalScale = Vector3.one;
    [SerializeField] private Vector3 highlightedScale = Vector3.one * 1.05f;
    [SerializeField] private Vector3 pressedScale = Vector3.one * 0.95f;

    [Header("Hold Settings")]
    [SerializeField] private float holdTime = 1f; // seconds

    [Header("Progress UI")]
    [SerializeField] private Image progressFill;

    [SerializeField] private bool offAudioClick;

    private Button button;
    private string tweenId;
    private bool isPressed = false;
    private bool isHighlighted = false;
    private Coroutine holdCoroutine;

    private void Awake()
    {
        button = GetComponent<Button>();

        if (targetTransform == null)
            targetTransform = transform as RectTransform;

        // Built from the instance id, so DOTween.Kill on it stops only this button's scale tween.
        tweenId = $"{gameObject.GetInstanceID()}_UIButtonTween";
        ApplyInstantState(normalScale);

        if (button != null)
            button.navigation = new Navigation { mode = Navigation.Mode.None };

        if (progressFill != null)
            progressFill.fillAmount = 0f;
    }

    private void OnEnable()
    {
        AnimateToState(normalScale);
        if (progressFill != null)
            progressFill.fillAmount = 0f;
    }

    private void OnDisable()
    {
        DOTween.Kill(tweenId);
        if (holdCoroutine != null)
            StopCoroutine(holdCoroutine);
        if (progressFill != null)
            progressFill.fillAmount = 0f;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isHighlighted = true;
        if (!isPressed)
            AnimateToState(highlightedScale);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHighlighted = false;
        if (!isPressed)
            AnimateToState(normalScale);

        // Cancel hold if the pointer leaves
        if (holdCoroutine != null)
        {
            StopCoroutine(holdCoroutine);
            holdCoroutine = null;
            ResetProgress();
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!button.interactable) return;

        isPressed = true;
        AnimateToState(pressedScale);

        // Start hold countdown
        if (holdCoroutine != null)
            StopCoroutine(holdCoroutine);

        // Any earlier countdown was stopped just above, so only one runs. The stored reference
        // lets pointer up or exit cancel this one.
        holdCoroutine = StartCoroutine(HoldRoutine());
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        // Returns only when the button is non-interactable and no press is active. A press that
        // began while interactable still resets its state, even if the button was made
        // non-interactable meanwhile.
        if (!button.interactable && !isPressed) return;

        isPressed = false;
        AnimateToState(isHighlighted ? highlightedScale : normalScale);

        // Cancel hold if released early
        if (holdCoroutine != null)
        {
            StopCoroutine(holdCoroutine);
            holdCoroutine = null;
            ResetProgress();
        }
    }

    private void AnimateToState(Vector3 scale)
    {
        DOTween.Kill(tweenId);
        // SetUpdate(true) runs the tween on unscaled time, so it keeps animating while
        // Time.timeScale is zero.
        targetTransform.DOScale(scale, duration)
            .SetEase(ease)
            .SetUpdate(true)
            .SetId(tweenId);
    }

    private void ApplyInstantState(Vector3 scale)
    {
        if (targetTransform != null)
            targetTransform.localScale = scale;
    }

    private void ResetProgress()
    {
        if (progressFill != null)
            progressFill.DOFillAmount(0f, 0.1f).SetUpdate(true);
    }

    private IEnumerator HoldRoutine()
    {
        float timer = 0f;

        // Example: with holdTime 1 and frames of about 0.016 s, the fill rises about 0.016 per
        // frame and the loop ends after roughly 63 frames. Clamp01 caps the last step, so a timer
        // of 1.01 shows a full fill. A holdTime of zero or less skips the loop and activates at
        // once.
        while (timer < holdTime)
        {
            if (!isPressed)
                yield break;

            timer += Time.unscaledDeltaTime;

            if (progressFill != null)
                progressFill.fillAmount = Mathf.Clamp01(timer / holdTime);

            yield return null;
        }

        ActivateButton();
        ResetProgress();
        // Cleared so a later pointer exit or release does not try to stop a finished routine or
        // reset the fill again.
        holdCoroutine = null;
    }

    private void ActivateButton()
    {
        
        if(!offAudioClick)
            AudioManager.Instance.PlayClick();
        
        onClick?.Invoke();

        // After the callbacks, plays a short bump: down to pressedScale in half the duration, then
        // back to normalScale. With duration 0.15 that is 0.075 s, then 0.15 s.
        DOTween.Sequence()
            .Append(targetTransform.DOScale(pressedScale, duration * 0.5f).SetEase(Ease.OutQuad))
            .Append(targetTransform.DOScale(normalScale, duration).SetEase(Ease.OutQuad));
    }
}
