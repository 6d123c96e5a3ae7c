using UnityEngine;

public class TileObject : MonoBehaviour
{
    public TileObjectType Type;
    public bool IsOccupied;

    protected GameField gameField;
    protected int x;
    protected int y;

    public void SetData(GameField gameField)
    {
        this.gameField = gameField;
    }

    public void SetGridPosition(int x, int y)
    {
        this.x = x;
        this.y = y;
        transform.position = gameField.GetWorldPosition(x, y);
    }

    public void Destroy()
    {
        Destroy(gameObject);
    }
}
