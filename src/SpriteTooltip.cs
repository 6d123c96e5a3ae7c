/*
 * Shows a hover tooltip for this collider's object once the pointer has rested on it for a delay,
 * and fades it out when the pointer leaves. Start takes the shared tooltip rect from the game
 * manager and hides it. Update adds up unscaled hover time and calls ShowTooltip once the delay
 * has passed while the tooltip is hidden. In Text mode a CanvasGroup alpha of zero means hidden;
 * in Object mode an inactive tooltipObject does. Show and hide share fadeTween, so each new fade
 * kills the one before it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

/// <summary>
/// OnMouseEnter and OnMouseExit are only raised for objects with a collider, so the component
/// requires one.
/// </summary>
[RequireComponent(typeof(Collider2D))]
public class SpriteTooltip : MonoBehaviour
{
    [Header("Mode")]
    [SerializeField] private TooltipMode mode = TooltipMode.Text;

    [Header("Tooltip (Shared)")]
    [SerializeField] private RectTransform tooltip;
    [SerializeField] private CanvasGroup tooltipGroup;
    [SerializeField] private TMP_Text tooltipText;

    [Header("Tooltip (Object Mode)")]
    [SerializeField] private RectTransform tooltipObject;

    [Header("Settings")]
    [SerializeField] private string text = "Tooltip text";
    [SerializeField] private float showDelay = 0.6f;
    [SerializeField] private float fadeDuration = 0.2f;
    [SerializeField] private Vector2 offset = new Vector2(12f, 12f);
    [SerializeField] private bool followMouse = true;

    public enum TooltipMode
    {
        Text,
        Object
    }

    private bool isPointerOver;
    private float hoverTime;
    private Tween fadeTween;
    private Camera cam;
    private Canvas canvas;

    private void Start()
    {
        // This overwrites any inspector value and runs in both modes, because the canvas lookup at
        // the end of Start depends on it.
        tooltip = GameManager.Instance.notificationManager.Tooltip.GetComponent<RectTransform>();

        if (mode == TooltipMode.Text)
        {
            if (tooltip == null)
            {
                Debug.LogWarning(name + ": Tooltip reference not assigned!");
            }
            else
            {
                tooltipGroup = tooltip.GetComponent<CanvasGroup>();
            }

            if (tooltipGroup != null)
            {
                // Alpha must start at zero because Update treats zero alpha as the hidden state
                // that allows ShowTooltip.
                tooltipGroup.alpha = 0f;
                tooltipGroup.gameObject.SetActive(false);
            }

            if (tooltipText == null)
            {
                tooltipText = tooltip.GetComponentInChildren<TMP_Text>();
            }
        }
        else
        {
            if (tooltipObject != null)
            {
                tooltipObject.gameObject.SetActive(false);
            }
        }

        cam = Camera.main;
        canvas = tooltip != null ? tooltip.GetComponentInParent<Canvas>() : null;
    }

    private void Update()
    {
        if (mode == TooltipMode.Text && (tooltip == null || tooltipGroup == null))
        {
            return;
        }

        if (isPointerOver)
        {
            // Unscaled time lets the delay elapse even when Time.timeScale is zero; the tweens use
            // SetUpdate(true) for the same reason.
            hoverTime += Time.unscaledDeltaTime;
            if (hoverTime >= showDelay)
            {
                // With showDelay 0.6, the tooltip is shown once hoverTime reaches 0.6 seconds, and
                // only while it is still hidden, so later frames do not restart the fade.
                if (mode == TooltipMode.Object ? !tooltipObject.gameObject.activeSelf : tooltipGroup.alpha == 0f)
                {
                    ShowTooltip();
                }
            }
        }

        if (followMouse)
        {
            // In Text mode the tooltip moves only while its alpha is above zero, which includes
            // the fade-out after the pointer leaves.
            if (mode == TooltipMode.Object || (tooltipGroup != null && tooltipGroup.alpha > 0f))
            {
                UpdateTooltipPosition();
            }
        }
    }

    private void UpdateTooltipPosition()
    {
        var parent = (mode == TooltipMode.Object ? tooltipObject?.parent : tooltip?.parent) as RectTransform;
        if (parent == null)
        {
            return;
        }

        Vector2 mousePos = Input.mousePosition;
        Vector2 localPoint;
        // Overlay canvases need a null camera here, while a Screen Space Camera canvas needs its
        // own worldCamera.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(parent, mousePos,
            canvas != null && canvas.renderMode == RenderMode.ScreenSpaceCamera ? canvas.worldCamera : null,
            out localPoint);

        RectTransform targetTooltip = mode == TooltipMode.Object ? tooltipObject : tooltip;

        // Approximates the tooltip's on-screen size by scaling its rect size with its world scale.
        Vector2 tooltipSize = targetTooltip.sizeDelta * targetTooltip.lossyScale;

        Vector2 screenSize = new Vector2(Screen.width, Screen.height);
        Vector2 adjustedPos = mousePos + offset;

        // Check if tooltip goes out of bounds
        bool outOfRight = adjustedPos.x + tooltipSize.x > screenSize.x;
        bool outOfTop = adjustedPos.y + tooltipSize.y > screenSize.y;
        bool outOfLeft = adjustedPos.x < 0;
        bool outOfBottom = adjustedPos.y < 0;

        // Example: with offset (12, 12), the mouse at x 1900 on a 1920-wide screen, and a tooltip
        // 200 wide, 1912 + 200 exceeds 1920, so the x offset becomes -12. Only the sign of the
        // offset changes; the tooltip's size is not subtracted.
        Vector2 adjustedOffset = offset;

        // Flip the offset on the affected axis
        if (outOfRight || outOfLeft)
        {
            adjustedOffset.x *= -1f;
        }
        if (outOfTop || outOfBottom)
        {
            adjustedOffset.y *= -1f;
        }

        // Calculate target position with adjusted offset
        Vector2 finalPos = localPoint + adjustedOffset;

        // localPoint is in the parent's space, so the result is applied as localPosition in that
        // same space.
        targetTooltip.localPosition = finalPos;
    }

    private void ShowTooltip()
    {
        // The tooltip is positioned before it is activated, so it does not appear for a frame at
        // its old position.
        UpdateTooltipPosition();

        if (mode == TooltipMode.Text)
        {
            if (tooltipText != null)
            {
                tooltipText.text = text;
            }

            tooltipGroup.gameObject.SetActive(true);
            // This kills a hide fade that may still be running; otherwise its OnComplete would
            // deactivate the tooltip just shown.
            fadeTween?.Kill();
            tooltipGroup.alpha = 0f;
            fadeTween = tooltipGroup.DOFade(1f, fadeDuration).SetEase(Ease.OutQuad).SetUpdate(true);
        }
        else
        {
            tooltipObject.gameObject.SetActive(true);
            fadeTween?.Kill();

            // Without a CanvasGroup the object appears at once, with no fade.
            var group = tooltipObject.GetComponent<CanvasGroup>();
            if (group != null)
            {
                group.alpha = 0f;
                fadeTween = group.DOFade(1f, fadeDuration).SetEase(Ease.OutQuad).SetUpdate(true);
            }
        }
    }

    private void HideTooltip()
    {
        fadeTween?.Kill();

        if (mode == TooltipMode.Text)
        {
            // Deactivation waits until the fade finishes, and is dropped if ShowTooltip kills this
            // tween first.
            fadeTween = tooltipGroup.DOFade(0f, fadeDuration).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
            {
                tooltipGroup.gameObject.SetActive(false);
            });
        }
        else
        {
            if (tooltipObject != null)
            {
                var group = tooltipObject.GetComponent<CanvasGroup>();
                if (group != null)
                {
                    fadeTween = group.DOFade(0f, fadeDuration).SetEase(Ease.OutQuad).SetUpdate(true).OnComplete(() =>
                    {
                        tooltipObject.gameObject.SetActive(false);
                    });
                }
                else
                {
                    tooltipObject.gameObject.SetActive(false);
                }
            }
        }
    }

    private void OnMouseEnter()
    {
        isPointerOver = true;
        // Resetting here makes the delay count from this entry only.
        hoverTime = 0f;
    }

    private void OnMouseExit()
    {
        isPointerOver = false;
        hoverTime = 0f;
        // Called even if the tooltip never appeared; the fade starts from whatever alpha it has
        // now.
        HideTooltip();
    }
}
