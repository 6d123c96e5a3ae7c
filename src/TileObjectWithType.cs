using System;
using UnityEngine;

[Serializable]
public class TileObjectWithType
{
    public TileObjectType Type;
    public GameObject Prefab;
}
