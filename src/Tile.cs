using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the objects standing on one cell and hides its own sprite under some object types.
/// </summary>
public class Tile : MonoBehaviour
{
    [SerializeField] private List<TileObject> currentObjects = new List<TileObject>();
    public int x;
    public int y;

    public void Initialize()
    {
    }

    /// <summary>
    /// A non-occupying object can always be added. An occupying one is refused only when an
    /// occupying object is already there.
    /// </summary>
    public bool PlaceObject(TileObject tileObject)
    {
        // Для статических объектов используем строгую проверку
        if (IsOccupied())
        {
            if (tileObject.IsOccupied)
                return false;
        }

        // Если это объект с дополнительным поведением (как трава)
        if (tileObject.Type == TileObjectType.None || tileObject.Type == TileObjectType.TemporaryTile || tileObject.Type == TileObjectType.SecretOpen)
        {
            // The sprite is hidden for these types, and removing the object does not show it
            // again.
            GetComponent<SpriteRenderer>().enabled = false;
        }

        currentObjects.Add(tileObject);
        return true;
    }

    /// <summary>
    /// true returns the first occupying object or null; false returns the first non-occupying one.
    /// </summary>
    public TileObject GetTileObject(bool needOccupied)
    {
        if (needOccupied)
        {
            if (IsOccupied())
                return currentObjects.FirstOrDefault((i) => i.IsOccupied);
            else return null;
        }

        return currentObjects.FirstOrDefault((i) => i.IsOccupied == false);
    }

    public TileObject RemoveObject(TileObject tileObject)
    {
        currentObjects.Remove(tileObject);
        return tileObject;
    }

    /// <summary>
    /// Удаляет первый найденный объект с указанным типом.
    /// </summary>
    /// <param name="type">Тип объекта для удаления.</param>
    /// <returns>True, если объект был найден и удалён, иначе false.</returns>
    public bool RemoveObjectByType(TileObjectType type)
    {
        foreach (var obj in currentObjects)
        {
            if (obj.Type == type)
            {
                // Returning right after Remove keeps the foreach from continuing over the changed
                // list, which would throw.
                currentObjects.Remove(obj);
                obj.Destroy();
                return true; // Объект удалён
            }
        }
        return false; // Объект не найден
    }

    public bool IsOccupied()
    {
        if (currentObjects.Count > 0)
        {
            foreach (var obj in currentObjects)
            {
                if (obj.IsOccupied)
                    return true;
            }
        }
        return false;
    }
}
