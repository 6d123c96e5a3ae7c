using System;
using UnityEngine;

[Serializable]
public class TileObjectInfo
{
    public int PosX;
    public int PosY;
    public TileObjectType Type;
    [SerializeReference] public TileObjectCustomData CustomData;
}
