using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "LevelInfoCollection", menuName = "LevelInfoCollection")]
public class LevelInfoCollection : ScriptableObject
{
    public LevelInfo[] Levels;

    public LevelInfo GetLevelByID(int id, bool copy)
    {
        LevelInfo level = Levels.FirstOrDefault(item => item.ID == id);
        return copy ? Instantiate(level) : level;
    }
}
