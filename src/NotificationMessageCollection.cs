/*
 * Asset type creatable from the editor menu; it declares no fields.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NotificationMessageCollection", menuName = "NotificationMessageCollection")]
public class NotificationMessageCollection : ScriptableObject
{
}
