/*
 * Editor-created asset that holds a speaker's sprite.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NotificationSpeaker", menuName = "NotificationSpeaker")]

public class NotificationSpeaker : ScriptableObject
{
    public Sprite Icon;
}
