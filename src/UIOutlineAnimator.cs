/*
 * Drives a UI Outline effect on the object's Image through its alpha. Initialization finds or adds
 * the Outline and makes it fully transparent, and SetVisible moves the alpha between zero and
 * outlineAlpha on unscaled time. SetVisible and Pulse share one tween id, so starting either kills
 * whatever the other had running, and OnDisable kills it too. SetVisible, SetColor, SetThickness,
 * SetAlpha and Pulse do nothing while isEnabled is false or no Outline exists.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Lightweight outline animator for UI buttons.
/// Automatically adds outline component and animates it on show/hide.
/// </summary>
[RequireComponent(typeof(Image))]
public class UIOutlineAnimator : MonoBehaviour
{
    [Header("Outline Settings")]
    [SerializeField] private Color outlineColor = Color.white;
    [SerializeField, Range(0f, 1f)] private float outlineAlpha = 0.9f;
    [SerializeField] private float outlineThickness = 2f;
    [SerializeField] private float outlineFadeDuration = 0.15f;
    [SerializeField] private bool startVisible = false;
    
    private Outline outline;
    private string outlineTweenId;
    private bool isEnabled = true;

    private void Awake()
    {
        outlineTweenId = $"{gameObject.GetInstanceID()}_OutlineTween";
        InitializeOutline();
    }

    private void Start()
    {
        SetVisible(startVisible, instant: true);
    }

    private void OnEnable()
    {
        // If the component was disabled during Awake, initialization stopped before creating the
        // Outline, so it is retried here once the component is enabled.
        if (outline == null)
            InitializeOutline();
        if (outline != null)
            SetVisible(startVisible, instant: true);
    }

    private void OnDisable()
    {
        DOTween.Kill(outlineTweenId);
    }

    private void InitializeOutline()
    {
        // Ensure Image component exists
        Image img = GetComponent<Image>();
        if (img == null)
        {
            Debug.LogWarning($"{nameof(UIOutlineAnimator)} requires an Image component!");
            isEnabled = false;
            return;
        }

        // Check if script is disabled
        if (!enabled)
            return;

        // Add or get Outline component
        outline = img.GetComponent<Outline>();
        if (outline == null)
            outline = img.gameObject.AddComponent<Outline>();

        // Configure outline
        outline.effectColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0f);
        outline.effectDistance = new Vector2(outlineThickness, outlineThickness);
        // useGraphicAlpha scales the outline's opacity by the Image's own alpha, so fading the
        // Image also fades its outline.
        outline.useGraphicAlpha = true;
    }

    /// <summary>
    /// Animate outline visibility.
    /// </summary>
    public void SetVisible(bool visible, bool instant = false)
    {
        if (!isEnabled || outline == null)
            return;

        // Killing the previous tween lets the new fade start from the color the outline shows now,
        // so reversing mid-fade has no jump.
        DOTween.Kill(outlineTweenId);

        Color targetColor = outlineColor;
        targetColor.a = visible ? outlineAlpha : 0f;

        if (instant)
        {
            outline.effectColor = targetColor;
            return;
        }

        // Animate alpha
        DOTween.To(
            () => outline.effectColor,
            c => outline.effectColor = c,
            targetColor,
            outlineFadeDuration
        )
        .SetUpdate(true)
        .SetId(outlineTweenId);
    }

    /// <summary>
    /// Change outline color while keeping alpha.
    /// </summary>
    public void SetColor(Color color)
    {
        if (!isEnabled || outline == null) return;

        outlineColor = color;
        // The current alpha is kept, so recoloring a half-faded outline at alpha 0.4 leaves it at
        // 0.4.
        float currentAlpha = outline.effectColor.a;
        outline.effectColor = new Color(color.r, color.g, color.b, currentAlpha);
    }

    /// <summary>
    /// Change outline thickness.
    /// </summary>
    public void SetThickness(float thickness)
    {
        if (!isEnabled || outline == null) return;

        outlineThickness = thickness;
        outline.effectDistance = new Vector2(thickness, thickness);
    }

    /// <summary>
    /// Set maximum alpha value for outline.
    /// </summary>
    public void SetAlpha(float alpha)
    {
        if (!isEnabled || outline == null) return;

        // Clamped to 0..1, so SetAlpha(1.5) stores 1. The value is applied at once, so a hidden
        // outline becomes visible at the new alpha.
        outlineAlpha = Mathf.Clamp01(alpha);
        Color current = outline.effectColor;
        current.a = outlineAlpha;
        outline.effectColor = current;
    }

    /// <summary>
    /// Pulse the outline (useful for attention-grabbing effects).
    /// </summary>
    public void Pulse(float pulseDuration = 0.5f, int pulses = 1)
    {
        if (!isEnabled || outline == null) return;

        DOTween.Kill(outlineTweenId);

        Sequence pulseSequence = DOTween.Sequence();
        // Each pulse rises to outlineAlpha in 30% of pulseDuration and falls to zero in the other
        // 70%. With 0.5 and two pulses that is 0.15 s up and 0.35 s down, twice, one second in
        // all, ending hidden. Zero or negative pulses build an empty sequence.
        for (int i = 0; i < pulses; i++)
        {
            pulseSequence.Append(DOTween.To(
                () => outline.effectColor.a,
                alpha => outline.effectColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, alpha),
                outlineAlpha,
                pulseDuration * 0.3f
            ));
            pulseSequence.Append(DOTween.To(
                () => outline.effectColor.a,
                alpha => outline.effectColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, alpha),
                0f,
                pulseDuration * 0.7f
            ));
        }
        
        pulseSequence
            .SetUpdate(true)
            .SetId(outlineTweenId);
    }

    /// <summary>
    /// Enable or disable the outline feature at runtime.
    /// </summary>
    public void SetEnabled(bool enabled)
    {
        isEnabled = enabled;
        if (!enabled && outline != null)
        {
            // Disabling hides the outline at once by zeroing its alpha. Enabling again does not
            // restore it, so a later SetVisible or Pulse is needed.
            outline.effectColor = new Color(outlineColor.r, outlineColor.g, outlineColor.b, 0f);
        }
    }
}
