/*
 * Turns level and algorithm events into on-screen notifications. Initialize copies the message
 * list, subscribes to algorithm cancel, algorithm end and level completion, then fires the
 * start-level event at once; OnDestroy unsubscribes. For each event the matching messages are
 * filtered. A small message spawns one popup whose close callback reruns the same event, so small
 * messages appear one after another. A dialogue batch is merged into one DialogueData. Shown
 * messages leave the list, so each appears at most once.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NotificationManager : MonoBehaviour
{
    public GameObject Tooltip;
    [SerializeField] private List<NotificationMessage> messages;
    [SerializeField] private NotificationMessageUI objNotificationMessage;
    [SerializeField] private RectTransform notificationsContainer;
    /// <summary>
    /// Read once in Initialize, so later changes to the first-play flag do not affect which
    /// messages pass the filter.
    /// </summary>
    private bool isFirstPlay;
    public void Initialize(NotificationMessage[] notificationMessages)
    {
        isFirstPlay = GameData.IsFirstPlayLevel;
        messages = notificationMessages.ToList();
        AlgorithmManager.Instance.OnAlgorithmCanceled += OnCancelAlgorithm;
        AlgorithmManager.Instance.OnAlgorithmEnded += OnEndAlgorithm;
        GameManager.Instance.OnCompleteLevel += OnEndLevel;

        OnStartLevel();
    }

    private void OnDestroy()
    {
        AlgorithmManager.Instance.OnAlgorithmCanceled -= OnCancelAlgorithm;
        AlgorithmManager.Instance.OnAlgorithmEnded -= OnEndAlgorithm;
        GameManager.Instance.OnCompleteLevel -= OnEndLevel;
    }


    private void OnStartLevel() => ShowMessageByEvent(NotificationEvent.OnStartLevel);

    private void OnEndLevel() => ShowMessageByEvent(NotificationEvent.OnEndLevel);

    private void OnCancelAlgorithm() => ShowMessageByEvent(NotificationEvent.OnCancelAlgorithm);

    private void OnEndAlgorithm() => ShowMessageByEvent(NotificationEvent.OnEndAlgorithm);

    public void ShowCustomMessage(NotificationMessage notificationMessage)
    {
        Instantiate(objNotificationMessage, notificationsContainer)
            .Show(notificationMessage, () => { });
    }

    private void ShowMessageByEvent(NotificationEvent notificationEvent)
    {
        List<NotificationMessage> eventMessages = new List<NotificationMessage>();

        foreach (var message in messages)
        {
            if (message.SpawnEvent == notificationEvent)
            {
                // A message passes if it is not first-play-only, or if this is the first play;
                // e.g. OnlyOnFirstPlay true with isFirstPlay false is skipped.
                if (message.OnlyOnFirstPlay == false || message.OnlyOnFirstPlay == isFirstPlay)
                {
                    eventMessages.Add(message);
                }
            }
        }

        if (eventMessages.Count > 0)
        {
            if (eventMessages[0].Type == NotificationType.SmallMessage)
            {
                Instantiate(objNotificationMessage, notificationsContainer)
                    .Show(eventMessages[0], () => ShowMessageByEvent(notificationEvent));
                // Removed before the popup's callback can fire, so the rerun of this event picks
                // the next matching message instead of repeating this one; when none remain the
                // chain stops.
                messages.Remove(eventMessages[0]);
            }

            else if (eventMessages[0].Type == NotificationType.Dialogue)
            {
                CreateAndShowDialogue(eventMessages
                    .Where(message => message.Type == NotificationType.Dialogue)
                    .ToList());
                // Only the dialogue entries of this batch are dropped; small messages matched by
                // the same event stay in the list and are not shown by this call.
                messages.RemoveAll(message => message.Type == NotificationType.Dialogue && eventMessages.Contains(message));
            }
            
        }
    }

    private void CreateAndShowDialogue(List<NotificationMessage> messages)
    {
        DialogueData dialogueData = new DialogueData();

        foreach (var message in messages)
        {
            dialogueData.lines.Add(new DialogueLine
            {
                text = message.Message,
                speakerImage = message.Icon
            });
        }

        DialogueManager.Instance.StartDialogue(dialogueData, null);
    }
}
