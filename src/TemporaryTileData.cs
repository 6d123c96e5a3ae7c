/*
 * Custom tile data with two move counts, three visible and two hidden by default.
 */
using System;
using UnityEngine;

[Serializable]
public class TemporaryTileData : TileObjectCustomData
{
    public int MovesVisible = 3;
    public int MovesHidden = 2;
}
