using UnityEngine;

public class TemporaryTile : TileObject
{
    public int movesVisible = 3;
    public int movesHidden = 2;

    private int playedBlocks;

    private void Start()
    {
        AlgorithmManager.Instance.OnAlgorithmBlockPostPlayed += OnBlockPlayed;
        AlgorithmManager.Instance.OnAlgorithmCanceled += ResetState;
    }

    private void OnDestroy()
    {
        AlgorithmManager.Instance.OnAlgorithmBlockPostPlayed -= OnBlockPlayed;
        AlgorithmManager.Instance.OnAlgorithmCanceled -= ResetState;
    }

    private void OnBlockPlayed(AlgorithmBlock block)
    {
        playedBlocks++;
        SetVisible(playedBlocks % (movesVisible + movesHidden) < movesVisible);
    }

    private void ResetState()
    {
        playedBlocks = 0;
        SetVisible(true);
    }

    private void SetVisible(bool visible)
    {
        IsOccupied = !visible;
        GetComponent<SpriteRenderer>().enabled = visible;
    }
}
