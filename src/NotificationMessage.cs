/*
 * Serializable data for one notification: its text, icon, spawning event, display type and timing
 * flags.
 */
using System;
using UnityEngine;

[Serializable]
public class NotificationMessage
{
    public Sprite Icon;
    public NotificationSpeaker Speaker;
    [TextArea] public string Message;
    public NotificationEvent SpawnEvent;
    public NotificationType Type;
    public bool CloseOnHalf;
    public bool OnlyOnFirstPlay;
}
