using UnityEngine;
using UnityEngine.Video;

[CreateAssetMenu(fileName = "Level_", menuName = "LevelInfo")]
public class LevelInfo : ScriptableObject
{
    public int ID;
    public int Width;
    public int Height;
    public float OffsetX;
    public float OffsetY;
    public TileObjectInfo[] TileObjects;
    public TileObjectInfo[] SecretTiles;
    public AlgorithmBlock[] AvailableBlocks;
    public int RequiredCount;
    public float RequiredRAM;
    public EnvironmentType EnvironmentType;
    public NotificationMessage[] NotificationMessages;
    public VideoClip TutorialVideo;
    public CollectableData Collectable;
}
