using System;

[Serializable]
public class TileObjectCustomData
{
}
