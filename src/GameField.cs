/*
 * Builds a tile grid from a LevelInfo, places level objects on tiles and answers position and
 * neighbor queries. GenerateField must run first, because it stores the level and offsets used by
 * CreateGrid, OpenSecretTiles and GetWorldPosition. Tiles sit in a dictionary keyed by grid
 * coordinates, so lookups outside the built area return null. Secret tiles of type SecretOpen
 * appear at generation time, and the rest are added later by OpenSecretTiles with a fade-in.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class GameField : MonoBehaviour
{
    [SerializeField] private TileObjectWithType[] TileObjectWithTypes;
    [SerializeField] private Tile tilePrefab;

    [SerializeField] private float offsetX = -3f;
    [SerializeField] private float offsetY = 0f;

    private LevelInfo levelInfo;
    /// <summary>
    /// Holds every created tile by coordinate, including secret tiles outside the Width by Height
    /// rectangle.
    /// </summary>
    private Dictionary<Vector2Int, Tile> grid = new Dictionary<Vector2Int, Tile>();

    public void GenerateField(LevelInfo levelInfo)
    {
        this.levelInfo = levelInfo;
        this.offsetX = levelInfo.OffsetX;
        // The level's offsets replace the serialized ones, with one extra unit added to Y.
        this.offsetY = levelInfo.OffsetY + 1f;
        CreateGrid();
    }

    private void CreateGrid()
    {
        for (int x = 0; x < levelInfo.Width; x++)
        {
            for (int y = 0; y < levelInfo.Height; y++)
            {
                // Создаем плитку
                Tile tile = CreateTileAt(x, y);

                // Each cell scans the whole object list, so several objects at one cell are all
                // placed on that tile.
                for (int i = 0; i < levelInfo.TileObjects.Length; i++)
                {
                    TileObjectInfo obj = levelInfo.TileObjects[i];
                    if (obj.PosX == x && obj.PosY == y)
                    {
                        TileObject tileObject = CreateTileObject(obj, tile);
                        tile.PlaceObject(tileObject);
                    }
                }
            }
        }

        if (levelInfo.SecretTiles != null)
        {
            for (int i = 0; i < levelInfo.SecretTiles.Length; i++)
            {
                // Only SecretOpen entries are built here; OpenSecretTiles adds the others later.
                if (levelInfo.SecretTiles[i].Type == TileObjectType.SecretOpen)
                {
                    Tile tile = CreateTileAt(levelInfo.SecretTiles[i].PosX, levelInfo.SecretTiles[i].PosY);
                    TileObject tileObject = CreateTileObject(levelInfo.SecretTiles[i], tile);
                    tile.PlaceObject(tileObject);
                }
            }
        }
    }

    private Tile CreateTileAt(int x, int y)
    {
        // With offsetX -3 and a level OffsetY of 0 (so offsetY is 1), cell (2,1) sits at world
        // (-1, 2, 0).
        Vector3 position = new Vector3(x + offsetX, y + offsetY, 0);
        Tile tile = Instantiate(tilePrefab, position, Quaternion.identity, transform);
        tile.name = $"Tile_{x}_{y}";
        tile.x = x;
        tile.y = y;
        tile.Initialize();

        // A tile created again at the same coordinate replaces the earlier dictionary entry.
        grid[new Vector2Int(x, y)] = tile;
        return tile;
    }

    public void OpenSecretTiles()
    {
        for (int i = 0; i < levelInfo.SecretTiles.Length; i++)
        {
            TileObjectInfo info = levelInfo.SecretTiles[i];
            Vector2Int pos = new Vector2Int(info.PosX, info.PosY);
            // Positions already in the grid are skipped, so repeated calls add nothing new.
            if (!grid.ContainsKey(pos))
            {
                Tile tile = CreateTileAt(info.PosX, info.PosY);
                // The sprite alpha drops by 1 so it starts invisible, then fades to 1 over 0.5 s.
                tile.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 1);
                tile.GetComponent<SpriteRenderer>().DOFade(1f, 0.5f).SetEase(Ease.InBack);
                TileObject tileObject = CreateTileObject(info, tile);
                tile.PlaceObject(tileObject);
            }
        }
    }

    public TileObject CreateTileObject(TileObjectInfo objectInfo, Tile tile)
    {
        GameObject prefab = null;
        // The first TileObjectWithTypes entry with a matching type supplies the prefab.
        for (int i = 0; i < TileObjectWithTypes.Length; i++)
        {
            if (TileObjectWithTypes[i].Type == objectInfo.Type)
            {
                prefab = TileObjectWithTypes[i].Prefab;
                break;
            }
        }
        // With no matching prefab, the method logs a warning and returns null.
        if (prefab == null)
        {
            Debug.LogWarning($"Prefab for {objectInfo.Type} not found!");
            return null;
        }

        GameObject objInstance = Instantiate(prefab, transform);
        TileObject tileObject = objInstance.GetComponent<TileObject>();
        tileObject.SetData(this);
        tileObject.SetGridPosition(tile.x, tile.y);

        // Temporary tiles copy their hidden and visible move counts from the level's custom data
        // when it is a TemporaryTileData.
        if (objectInfo.Type == TileObjectType.TemporaryTile)
        {
            var data = objectInfo.CustomData as TemporaryTileData;
            if (data != null)
            {
                var tempTile = objInstance.GetComponent<TemporaryTile>();
                tempTile.movesHidden = data.MovesHidden;
                tempTile.movesVisible = data.MovesVisible;
            }
        }

        return tileObject;
    }

    public Tile GetTile(int x, int y)
    {
        // Returns null for coordinates that have no tile.
        grid.TryGetValue(new Vector2Int(x, y), out Tile tile);
        return tile;
    }

    public bool IsFreePosition(int x, int y)
    {
        var tile = GetTile(x, y);
        // A position is free only when a tile exists there and none of its objects occupies it.
        return tile != null && !tile.IsOccupied();
    }

    public void MoveObjectByTiles(TileObject tileObject, Tile goalTile, Tile prevTile)
    {
        // The object is placed on the goal tile before it leaves the previous tile.
        goalTile.PlaceObject(tileObject);
        prevTile.RemoveObject(tileObject);
    }

    public void RemoveObjectFromTile(Tile tile, TileObject tileObject)
    {
        tile.RemoveObject(tileObject);
    }

    /// <summary>
    /// Orthogonal neighbors come first, then diagonals if requested; missing tiles are skipped, so
    /// the corner (0,0) of a full 3 by 3 grid yields 2 orthogonal neighbors.
    /// </summary>
    public List<Tile> GetNeighbors(int x, int y, bool includeDiagonals = false)
    {
        List<Tile> neighbors = new List<Tile>(8);

        // Добавляем ортогональных соседей
        TryAddNeighbor(x + 1, y, neighbors);
        TryAddNeighbor(x - 1, y, neighbors);
        TryAddNeighbor(x, y + 1, neighbors);
        TryAddNeighbor(x, y - 1, neighbors);

        // Добавляем диагональных соседей если нужно
        if (includeDiagonals)
        {
            TryAddNeighbor(x + 1, y + 1, neighbors);
            TryAddNeighbor(x + 1, y - 1, neighbors);
            TryAddNeighbor(x - 1, y + 1, neighbors);
            TryAddNeighbor(x - 1, y - 1, neighbors);
        }

        return neighbors;
    }

    private void TryAddNeighbor(int x, int y, List<Tile> list)
    {
        Tile neighbor = GetTile(x, y);
        if (neighbor != null)
        {
            list.Add(neighbor);
        }
    }

    public Vector3 GetWorldPosition(int x, int y)
    {
        // Uses the same formula as CreateTileAt, so it matches where a tile at (x, y) was placed.
        return new Vector3(x + offsetX, y + offsetY, 0);
    }
}
