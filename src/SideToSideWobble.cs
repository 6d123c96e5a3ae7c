using UnityEngine;
using DG.Tweening;
using System.Collections;

/// <summary>
/// Rocks the object around local Z from the rotation captured in Awake. Stopping always restores
/// that rotation.
/// </summary>
public class SideToSideWobble : MonoBehaviour
{
    [Header("Tilt Settings")]
    [SerializeField] private float tiltAngle = 15f;          // Максимальный угол наклона в градусах
    [SerializeField] private float tiltDuration = 0.5f;      // Длительность одного наклона
    [SerializeField] private int tiltCount = -1;             // Количество наклонов (-1 = бесконечно)
    [SerializeField] private Ease easeType = Ease.InOutSine; // Тип плавности анимации
    
    [Header("Auto Start")]
    [SerializeField] private bool startOnEnable = true;      // Запускать при включении
    [SerializeField] private float startDelay = 0f;          // Задержка перед запуском
    
    private Vector3 originalRotation;
    private Tween tiltTween;
    private bool isInitialized = false;

    private void Awake()
    {
        // The base rotation is captured once, here. Any later change to it is overwritten by
        // StopTilt.
        Initialize();
    }

    private void OnEnable()
    {
        // On the first enable Awake has already run, so the flag is set.
        if (startOnEnable && isInitialized)
        {
            StartTiltWithDelay();
        }
    }

    private void OnDisable()
    {
        StopTilt();
    }

    private void OnDestroy()
    {
        CleanupTween();
    }

    /// <summary>
    /// Инициализация компонента
    /// </summary>
    private void Initialize()
    {
        if (isInitialized) return;
        
        // Сохраняем исходное вращение
        originalRotation = transform.localEulerAngles;
        isInitialized = true;
    }

    /// <summary>
    /// Запуск анимации наклона туда-сюда
    /// </summary>
    public void StartTilt()
    {
        if (!isInitialized)
            Initialize();
        
        if (!gameObject.activeInHierarchy)
            return;
        
        // Resets rotation first, so every cycle starts from the original rotation.
        StopTilt();
        
        // Создаем последовательность анимации наклона
        Sequence sequence = DOTween.Sequence();
        
        // Наклон влево (отрицательный угол)
        sequence.Append(
            transform.DOLocalRotate(
                new Vector3(originalRotation.x, originalRotation.y, originalRotation.z - tiltAngle), 
                tiltDuration / 2f,
                RotateMode.Fast
            ).SetEase(easeType)
        );
        
        // Наклон вправо (положительный угол)
        sequence.Append(
            transform.DOLocalRotate(
                new Vector3(originalRotation.x, originalRotation.y, originalRotation.z + tiltAngle), 
                tiltDuration,
                RotateMode.Fast
            ).SetEase(easeType)
        );
        
        // Возврат в исходное положение
        sequence.Append(
            transform.DOLocalRotate(
                originalRotation, 
                tiltDuration / 2f,
                RotateMode.Fast
            ).SetEase(easeType)
        );
        
        
        // Устанавливаем количество повторов
        sequence.SetLoops(tiltCount);
        
        tiltTween = sequence;
        // Auto-kill is off, so tiltTween stays valid after finishing. OnComplete kills it and
        // clears the field itself.
        tiltTween.SetAutoKill(false);
        tiltTween.OnComplete(() => 
        {
            tiltTween.Kill();
            tiltTween = null;
        });
    }

    /// <summary>
    /// Запуск простой анимации наклона (покачивание между исходным положением и наклоном влево)
    /// </summary>
    public void StartSimpleTilt()
    {
        if (!isInitialized)
            Initialize();
        
        if (!gameObject.activeInHierarchy)
            return;
        
        StopTilt();
        
        // Простое покачивание между исходным положением и наклоном влево
        tiltTween = transform.DOLocalRotate(
                new Vector3(originalRotation.x, originalRotation.y, originalRotation.z - tiltAngle), 
                tiltDuration / 2f,
                RotateMode.Fast
            ).SetEase(easeType)
            .SetLoops(tiltCount * 2, LoopType.Yoyo)
            .OnComplete(() => 
            {
                tiltTween = null;
            });
    }

    /// <summary>
    /// Запуск анимации с задержкой
    /// </summary>
    public void StartTiltWithDelay()
    {
        if (!isInitialized)
            Initialize();
        
        // Cancels a pending delayed start, so repeated calls start the animation only once.
        StopAllCoroutines();
        
        if (gameObject.activeInHierarchy)
        {
            StartCoroutine(StartTiltCoroutine());
        }
    }
    
    /// <summary>
    /// Корутина для запуска анимации с задержкой
    /// </summary>
    private IEnumerator StartTiltCoroutine()
    {
        yield return new WaitForSeconds(startDelay);
        StartTilt();
    }

    /// <summary>
    /// Остановка анимации
    /// </summary>
    public void StopTilt()
    {
        // A killed tween reports inactive, so a stale reference is skipped.
        if (tiltTween != null && tiltTween.IsActive())
        {
            tiltTween.Kill(false);
            tiltTween = null;
        }
        
        // Возвращаем исходное вращение
        if (isInitialized)
        {
            // Runs even when no tween was active.
            transform.localEulerAngles = originalRotation;
        }
    }

    /// <summary>
    /// Пауза анимации
    /// </summary>
    public void PauseTilt()
    {
        if (tiltTween != null && tiltTween.IsActive())
        {
            tiltTween.Pause();
        }
    }

    /// <summary>
    /// Возобновление анимации
    /// </summary>
    public void ResumeTilt()
    {
        if (tiltTween != null && tiltTween.IsActive())
        {
            tiltTween.Play();
        }
    }
    
    /// <summary>
    /// Очистка ресурсов tween
    /// </summary>
    private void CleanupTween()
    {
        if (tiltTween != null)
        {
            tiltTween.Kill(false);
            tiltTween = null;
        }
    }

    /// <summary>
    /// Методы для изменения параметров в runtime
    /// </summary>
    
    public void UpdateTiltSettings(float newAngle, float newDuration, int newCount)
    {
        tiltAngle = newAngle;
        tiltDuration = newDuration;
        tiltCount = newCount;
        
        // Перезапускаем с новыми параметрами, если анимация активна
        if (tiltTween != null && tiltTween.IsActive())
        {
            // Restarts only a running animation. Otherwise the new values apply on the next start.
            StopTilt();
            StartTilt();
        }
    }
    
    /// <summary>
    /// Устанавливает ось вращения для наклона
    /// </summary>
    public void SetTiltAxis(float xAxis = 0f, float yAxis = 0f, float zAxis = 1f)
    {
        StopTilt();
        
        // The axis values multiply tiltAngle. The default (0, 0, 1) tilts +tiltAngle around Z, and
        // (1, 0, 0) tilts around X instead.
        Vector3 newRotation = new Vector3(
            originalRotation.x + xAxis * tiltAngle,
            originalRotation.y + yAxis * tiltAngle,
            originalRotation.z + zAxis * tiltAngle
        );
        
        tiltTween = transform.DOLocalRotate(
                newRotation, 
                tiltDuration / 2f,
                RotateMode.Fast
            ).SetEase(easeType)
            .SetLoops(tiltCount * 2, LoopType.Yoyo)
            .OnComplete(() => 
            {
                tiltTween = null;
            });
    }
}
