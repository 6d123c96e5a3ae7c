using DG.Tweening;
using UnityEngine;

public class Player : TileObject
{
    private int startX;
    private int startY;

    private void Start()
    {
        startX = x;
        startY = y;
        AlgorithmManager.Instance.OnAlgorithmBlockPlayed += OnBlockPlayed;
        AlgorithmManager.Instance.OnAlgorithmCanceled += ReturnToStart;
    }

    private void OnDestroy()
    {
        AlgorithmManager.Instance.OnAlgorithmBlockPlayed -= OnBlockPlayed;
        AlgorithmManager.Instance.OnAlgorithmCanceled -= ReturnToStart;
    }

    private void OnBlockPlayed(AlgorithmBlock block)
    {
        switch (block.Command)
        {
            case AlgorithmCommand.MoveUp:
                Move(0, 1);
                break;
            case AlgorithmCommand.MoveDown:
                Move(0, -1);
                break;
            case AlgorithmCommand.MoveLeft:
                Move(-1, 0);
                break;
            case AlgorithmCommand.MoveRight:
                Move(1, 0);
                break;
            case AlgorithmCommand.Win:
                Win();
                break;
        }
    }

    private void Move(int dx, int dy)
    {
        if (!gameField.IsFreePosition(x + dx, y + dy))
        {
            AudioManager.Instance.PlayMistake(0, true);
            return;
        }

        Tile goalTile = gameField.GetTile(x + dx, y + dy);
        MoveTo(goalTile);
        transform.DOMove(gameField.GetWorldPosition(x, y), GameManager.Instance.PlayerMoveDuration);
        AudioManager.Instance.PlayFootstep(0, true);

        if (goalTile.RemoveObjectByType(TileObjectType.Collectable))
            GameManager.Instance.ReceiveCollectable();

        TileObject tileObject = goalTile.GetTileObject(false);
        if (tileObject != null && tileObject.Type == TileObjectType.SecretOpen)
            gameField.OpenSecretTiles();
    }

    private void Win()
    {
        TileObject tileObject = gameField.GetTile(x, y).GetTileObject(false);
        if (tileObject != null && tileObject.Type == TileObjectType.Finish)
        {
            AudioManager.Instance.PlayWin();
            GameManager.Instance.CompleteLevel();
        }
        else
        {
            AudioManager.Instance.PlayMistake(0, true);
        }
    }

    private void ReturnToStart()
    {
        if (x != startX || y != startY)
            MoveTo(gameField.GetTile(startX, startY));
        transform.DOKill();
        transform.position = gameField.GetWorldPosition(x, y);
    }

    private void MoveTo(Tile goalTile)
    {
        gameField.MoveObjectByTiles(this, goalTile, gameField.GetTile(x, y));
        x = goalTile.x;
        y = goalTile.y;
    }
}
