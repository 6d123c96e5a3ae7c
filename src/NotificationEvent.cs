/// <summary>
/// None is last, with value 5, so default(NotificationEvent) is OnStartLevel rather than None.
/// </summary>
public enum NotificationEvent
{
    OnStartLevel,
    OnStartAlgorithm,
    OnEndAlgorithm,
    OnCancelAlgorithm,
    OnEndLevel,
    None
}
