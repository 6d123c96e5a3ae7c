using UnityEngine;
using TMPro;
using System;
using System.Collections;
using UnityEngine.UI;

public class DialogueManager : MonoBehaviour
{
    [Header("UI References")]
    [SerializeField]
    private GameObject dialoguePanel;

    [SerializeField]
    private Image speakerImage;

    [SerializeField]
    private TMP_Text dialogueText;

    DialogueData currentDialogue;

    [Header("Settings")]
    [SerializeField]
    private float textSpeed = 0.03f;

    private int currentLineIndex = 0;
    private Coroutine typingCoroutine;

    private bool isTyping = false;
    private Action onEndDialogue;

    public static DialogueManager Instance { get; private set; }

    private void Awake()
    {
        // A second instance destroys its own GameObject, so the first one stays as Instance.
        if (Instance != null && Instance != this)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;
    }

    public void StartDialogue(DialogueData dialogue, Action onEndDialogue = null)
    {
        // A null dialogue is ignored, which leaves any current dialogue and callback in place.
        if (dialogue == null) return;

        this.onEndDialogue = onEndDialogue;
        currentDialogue = dialogue;

        currentLineIndex = 0;
        dialoguePanel.SetActive(true);

        ShowLine();
    }

    public void NextLine()
    {
        // The click sound plays on every call, including calls that only complete typing.
        AudioManager.Instance.PlayClick(0, true);
        if (isTyping)
        {
            CompleteTyping();
            return;
        }

        currentLineIndex++;

        // With no dialogue loaded this branch is taken, which hides the panel and invokes the
        // stored callback again.
        if (currentDialogue == null || currentLineIndex >= currentDialogue.lines.Count)
        {
            EndDialogue();
            return;
        }

        ShowLine();
    }

    private void ShowLine()
    {
        var line = currentDialogue.lines[currentLineIndex];
        
        dialogueText.text = "";
        dialogueText.color = line.textColor;

        // The speaker Image is optional, and it is disabled for lines without a sprite.
        if (speakerImage != null)
        {
            speakerImage.sprite = line.speakerImage;
            speakerImage.enabled = line.speakerImage != null;
        }

        // Any earlier typing is stopped first, so two coroutines never write into the same text.
        if (typingCoroutine != null)
            StopCoroutine(typingCoroutine);
        typingCoroutine = StartCoroutine(TypeText(line.text));
    }

    private IEnumerator TypeText(string text) 
    {
        isTyping = true;
        dialogueText.text = "";

        foreach (char c in text)
        {
            dialogueText.text += c;
            // At the default 0.03 s per character, a 100-character line takes about 3 s.
            yield return new WaitForSeconds(textSpeed);
        }

        isTyping = false;
    }

    private void CompleteTyping()
    {
        if (currentDialogue == null)
            return;
        
        // Shows the whole current line at once. Clearing isTyping means the next NextLine call
        // advances instead of completing.
        StopCoroutine(typingCoroutine);
        dialogueText.text = currentDialogue.lines[currentLineIndex].text;
        isTyping = false;
    }

    private void EndDialogue()
    {
        dialoguePanel.SetActive(false);
        currentDialogue = null;
        currentLineIndex = 0;

        onEndDialogue?.Invoke();
    }
}
