/*
 * Shows a tooltip once the pointer has hovered over this element for showDelay seconds of unscaled
 * time, and fades it out when the pointer leaves. Awake picks the panel to drive: either a shared
 * panel whose text comes from tooltipText, or a custom panel. It also makes sure that panel has a
 * CanvasGroup whose alpha the fades animate. Update counts hover time and keeps the visible
 * tooltip beside the mouse, flipping the offset near screen edges.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;

[RequireComponent(typeof(RectTransform))]
public class UITooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public enum TooltipMode { DynamicText, CustomTooltip }

    [Header("General Settings")]
    [SerializeField] private TooltipMode mode = TooltipMode.DynamicText;
    [SerializeField] private float showDelay = 0.6f;
    [SerializeField] private float fadeDuration = 0.2f;
    [SerializeField] private Vector2 offset = new Vector2(12, -12);
    [SerializeField] private bool followMouse = true;

    [Header("Dynamic Text Mode")]
    [SerializeField] private string tooltipText;
    [SerializeField] private RectTransform sharedTooltip;
    [SerializeField] private TextMeshProUGUI sharedTooltipText; // assigned automatically

    [Header("Custom Tooltip Mode")]
    [SerializeField] private RectTransform customTooltip;

    private RectTransform activeTooltip;
    private CanvasGroup tooltipGroup;
    private Canvas canvas;
    private Camera cam;

    private Tween fadeTween;
    private bool isPointerOver = false;
    private float hoverTime = 0f;

    void Awake()
    {
        canvas = GetComponentInParent<Canvas>();
        if (canvas != null)
            cam = canvas.renderMode == RenderMode.ScreenSpaceCamera ? canvas.worldCamera : null;

        if (mode == TooltipMode.DynamicText)
        {
            if (sharedTooltip == null)
            {
                Debug.LogWarning($"{name}: Shared tooltip reference not assigned!");
                // Returning here leaves activeTooltip unset, which makes Update do nothing.
                return;
            }

            activeTooltip = sharedTooltip;
            tooltipGroup = sharedTooltip.GetComponent<CanvasGroup>();
            if (tooltipGroup == null)
                tooltipGroup = sharedTooltip.gameObject.AddComponent<CanvasGroup>();
            if (sharedTooltipText == null)
                sharedTooltipText = sharedTooltip.GetComponentInChildren<TextMeshProUGUI>();
        }
        else // CustomTooltip
        {
            if (customTooltip == null)
            {
                Debug.LogWarning($"{name}: Custom tooltip not assigned!");
                return;
            }

            activeTooltip = customTooltip;
            tooltipGroup = customTooltip.GetComponent<CanvasGroup>();
            if (tooltipGroup == null)
                tooltipGroup = customTooltip.gameObject.AddComponent<CanvasGroup>();
        }

        tooltipGroup.alpha = 0f;
        tooltipGroup.gameObject.SetActive(false);
    }

    void Update()
    {
        if (activeTooltip == null || tooltipGroup == null)
            return;

        if (isPointerOver)
        {
            hoverTime += Time.unscaledDeltaTime;
            // Requiring alpha of exactly zero starts the fade-in once per hover; while the tooltip
            // is visible or mid-fade, no new fade-in starts.
            if (hoverTime >= showDelay && tooltipGroup.alpha == 0) ShowTooltip();
        }

        if (followMouse && tooltipGroup.alpha > 0f)
            UpdateTooltipPosition();
    }

    private void UpdateTooltipPosition()
    {
        RectTransform rect = activeTooltip.parent as RectTransform;
        if (rect == null) return;

        // The mouse is converted into the parent's local space because localPosition is set
        // relative to that parent.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            rect,
            Input.mousePosition,
            cam,
            out Vector2 localMouse
        );

        Vector2 adjustedOffset = offset;

        Vector2 tooltipSize = activeTooltip.rect.size * activeTooltip.lossyScale;
        Vector2 screenMouse = Input.mousePosition;
        // The tooltip's size times its lossyScale is compared against screen pixels. For example,
        // on a 1920-wide screen with the mouse at x 1850 and a 200-wide tooltip, 1850 + 200
        // exceeds 1920, so the horizontal offset flips to -12. The vertical offset turns positive
        // when the tooltip would reach below the screen bottom.
        if (screenMouse.x + tooltipSize.x > Screen.width)
            adjustedOffset.x = -Mathf.Abs(offset.x);
        else if (screenMouse.x < 0)
            adjustedOffset.x = Mathf.Abs(offset.x);

        if (screenMouse.y - tooltipSize.y < 0)
            adjustedOffset.y = Mathf.Abs(offset.y);
        else if (screenMouse.y > Screen.height)
            adjustedOffset.y = -Mathf.Abs(offset.y);

        activeTooltip.localPosition = localMouse + adjustedOffset;
    }

    private void ShowTooltip()
    {
        if (mode == TooltipMode.DynamicText && sharedTooltipText != null)
            sharedTooltipText.text = tooltipText;

        // Text and position are set before activation, so the first visible frame already sits at
        // the pointer.
        UpdateTooltipPosition();
        tooltipGroup.gameObject.SetActive(true);
        fadeTween?.Kill();
        tooltipGroup.alpha = 0;
        fadeTween = tooltipGroup.DOFade(1, fadeDuration).SetEase(Ease.OutQuad).SetUpdate(true);
    }

    private void HideTooltip()
    {
        fadeTween?.Kill();
        // The panel is deactivated only when this fade finishes. If ShowTooltip kills the tween
        // first, OnComplete does not run and the panel stays active.
        fadeTween = tooltipGroup.DOFade(0, fadeDuration)
            .SetEase(Ease.OutQuad)
            .SetUpdate(true)
            .OnComplete(() => tooltipGroup.gameObject.SetActive(false));
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        isPointerOver = true;
        hoverTime = 0f;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isPointerOver = false;
        hoverTime = 0f;
        HideTooltip();
    }

    /// <summary>
    /// Kills the fade so its completion callback does not run after this component is destroyed.
    /// </summary>
    private void OnDestroy() => fadeTween?.Kill();
}
