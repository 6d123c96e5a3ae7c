using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// A reusable UI Transform Move tween helper using DOTween.
/// Attach to any RectTransform UI element to move it between points with optional looping and easing.
/// </summary>
[DisallowMultipleComponent]
public class UITweenMover : MonoBehaviour
{
    [Header("Target Settings")]
    [SerializeField] private Vector3 targetPosition;
    [SerializeField] private bool useLocalPosition = true;

    [Header("Tween Settings")]
    [SerializeField] private float duration = 1f;
    [SerializeField] private Ease easeType = Ease.OutQuad;
    [SerializeField] private LoopType loopType = LoopType.Yoyo;
    [SerializeField] private int loops = -1; // -1 = infinite
    [SerializeField] private bool loop = false;

    [Header("Animation Curve (Overrides Ease)")]
    [SerializeField] private bool useAnimationCurve = false;
    [SerializeField] private AnimationCurve animationCurve = AnimationCurve.EaseInOut(0, 0, 1, 1);

    [Header("Start Settings")]
    [SerializeField] private bool playOnStart = false;
    [SerializeField] private bool playOnEnable = false;

    [Header("Visualization")]
    [SerializeField] private bool showTargetGizmo = true;
    [SerializeField] private Color gizmoColor = Color.red;
    [SerializeField] private float gizmoSize = 10f;

    // Private fields
    private Vector3 originalPosition;
    private RectTransform rectTransform;
    private Tween currentTween;
    private int tweenID;

    // Events
    public event Action OnTweenStart;
    public event Action OnTweenComplete;
    public event Action OnTweenRewind;

    // Static tracking for performance
    private static readonly Dictionary<int, Tween> activeTweens = new Dictionary<int, Tween>();

    /// <summary>
    /// False once the tween is paused, completed or killed.
    /// </summary>
    public bool IsPlaying => currentTween != null && currentTween.IsActive() && currentTween.IsPlaying();

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        // Captured once, in the space chosen by useLocalPosition at Awake. Toggling that flag
        // later mixes local and world coordinates.
        StoreOriginalPosition();
        // Used both as the DOTween id and as the key into activeTweens.
        tweenID = GetInstanceID();
    }

    private void Start()
    {
        if (playOnStart)
        {
            Play();
        }
    }

    private void OnEnable()
    {
        if (playOnEnable)
        {
            Play();
        }
    }

    private void OnDisable()
    {
        KillTweenSafe();
    }

    private void OnDestroy()
    {
        KillTweenSafe();
    }

    #region Public Methods

    /// <summary>
    /// Starts the move tween from original to target position.
    /// </summary>
    /// <param name="onComplete">Action to fire upon tween completion.</param>
    /// <param name="restart">Whether to kill existing tween and restart.</param>
    public void Play(Action onComplete = null, bool restart = false)
    {
        try
        {
            // Snaps back to originalPosition first, so the move always starts from there.
            if (restart)
                ResetToStart();

            // A running tween is left alone, so a changed target or duration only takes effect on
            // the next Play.
            if (IsPlaying)
                return;

            // Removes a paused or finished tween. The new tween starts from the current position,
            // not from originalPosition.
            KillTweenSafe();

            currentTween = useLocalPosition
                ? rectTransform.DOLocalMove(targetPosition, duration)
                : rectTransform.DOMove(targetPosition, duration);

            currentTween.SetId(tweenID);

            if (useAnimationCurve)
                currentTween.SetEase(animationCurve);
            else
                currentTween.SetEase(easeType);

            // loops -1 means endless, and an endless tween never raises OnComplete. Without loop
            // the move plays once.
            if (loop)
                currentTween.SetLoops(loops, loopType);

            currentTween.OnStart(() => OnTweenStart?.Invoke())
                        .OnRewind(() => OnTweenRewind?.Invoke())
                        .OnComplete(() =>
                        {
                            OnTweenComplete?.Invoke();
                            onComplete?.Invoke();
                        });

            currentTween.Play();
            // Recorded so KillTweenSafe can find and kill it.
            activeTweens[tweenID] = currentTween;
        }
        catch (Exception e)
        {
            // Setup errors are logged rather than thrown, so the caller carries on.
            Debug.LogWarning($"[UITweenMover] Failed to play tween: {e.Message}");
        }
    }

    /// <summary>
    /// Stops the tween and kills it immediately.
    /// </summary>
    public void Stop()
    {
        KillTweenSafe();
    }

    /// <summary>
    /// Pauses the tween if playing.
    /// </summary>
    public void Pause()
    {
        if (IsPlaying)
        {
            currentTween.Pause();
        }
    }

    /// <summary>
    /// Resumes the tween if paused.
    /// </summary>
    public void Resume()
    {
        if (currentTween != null && currentTween.IsActive())
        {
            currentTween.Play();
        }
    }

    /// <summary>
    /// Restarts the tween from the beginning.
    /// </summary>
    public void Restart()
    {
        Play(restart: true);
    }

    /// <summary>
    /// Smoothly moves back to the original position.
    /// </summary>
    public void PlayToOriginal()
    {
        Vector3 savedTarget = targetPosition;
        // The tween keeps the end value given at creation, so restoring targetPosition right after
        // Play does not affect it. Nothing happens if a tween is already playing.
        targetPosition = originalPosition;
        Play();
        targetPosition = savedTarget;
    }

    /// <summary>
    /// Instantly resets position to the original.
    /// </summary>
    public void ResetToStart()
    {
        KillTweenSafe();
        if (useLocalPosition)
            rectTransform.localPosition = originalPosition;
        else
            rectTransform.position = originalPosition;
    }

    /// <summary>
    /// Changes the target position dynamically.
    /// </summary>
    public void ChangeTargetPosition(Vector3 newTarget, bool playImmediately = false)
    {
        targetPosition = newTarget;
        if (playImmediately)
            Play();
    }

    /// <summary>
    /// Changes the duration of the tween.
    /// </summary>
    public void ChangeDuration(float newDuration, bool restartTween = false)
    {
        duration = newDuration;
        // While idle, the new duration is used only by the next Play.
        if (restartTween && IsPlaying)
            Restart();
    }

    /// <summary>
    /// Saves the current position as the new original position.
    /// </summary>
    public void SetCurrentAsOriginal()
    {
        originalPosition = useLocalPosition
            ? rectTransform.localPosition
            : rectTransform.position;
    }

    /// <summary>
    /// Saves current position as new target position.
    /// </summary>
    public void SetCurrentAsTarget()
    {
        targetPosition = useLocalPosition
            ? rectTransform.localPosition
            : rectTransform.position;
    }

    /// <summary>
    /// Inverts movement direction so the object returns to its origin.
    /// </summary>
    public void SwapPositions()
    {
        // Only swaps stored values. Nothing moves, and a running tween keeps its old end point.
        Vector3 temp = targetPosition;
        targetPosition = originalPosition;
        originalPosition = temp;
    }

    #endregion

    #region Internal Methods

    private void StoreOriginalPosition()
    {
        originalPosition = useLocalPosition
            ? rectTransform.localPosition
            : rectTransform.position;
    }

    private void KillTweenSafe()
    {
        if (activeTweens.TryGetValue(tweenID, out var tween))
        {
            // Completed or already-killed tweens report inactive, so only live ones are killed.
            // The entry is removed either way.
            if (tween != null && tween.IsActive())
                tween.Kill();
            activeTweens.Remove(tweenID);
        }
        currentTween = null;
    }

    #endregion
}
