/*
 * Asset holding an ordered list of dialogue lines. Each line has its text, an optional speaker
 * sprite and a text colour that defaults to black.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[CreateAssetMenu(fileName = "NewDialogue", menuName = "Dialogue/DialogueData")]
public class DialogueData : ScriptableObject
{
    public List<DialogueLine> lines = new List<DialogueLine>();
}

[System.Serializable]
public class DialogueLine
{
    [TextArea(2, 5)]
    public string text;
    public Sprite speakerImage;
    public Color textColor = Color.black;
}
