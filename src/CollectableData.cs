/*
 * Editor-created asset describing a collectable by its id, icon, name, description and a set of
 * opinion texts.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Collectable_", menuName = "Collectable", order = 0)]
public class CollectableData : ScriptableObject
{
    public int Id;
    public Sprite Icon;
    public string Name;
    [TextArea]
    public string Description;
    [TextArea]
    public string[] Opinions;
}
