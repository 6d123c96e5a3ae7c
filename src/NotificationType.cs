/// <summary>
/// Three constants numbered 0 to 2; the default value is SmallMessage.
/// </summary>
public enum NotificationType
{
	SmallMessage,
	BigMessage,
	Dialogue
}
