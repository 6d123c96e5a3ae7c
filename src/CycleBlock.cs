/*
 * A repeat block that is dropped onto a command block rather than into the sequence. While it is
 * dragged, it highlights eligible command blocks. When dropped on one, it passes its own repeat
 * count to that CommandBlock and asks AlgorithmManager to refresh. Removing it sets the target's
 * count back to 0 before the base removal runs.
 */
using UnityEngine;
using DG.Tweening;

public class CycleBlock : AlgorithmBlockUI
{

    void Start()
    {

    }

    public override void OnBeginDrag()
    {        
        // Only command blocks with CountRepeats of 1 or less are highlighted as targets.
        var commands = AlgorithmManager.Instance.AlgorithmBlocksUI.FindAll(block => block.GetComponent<CommandBlock>() != null
                                                                                     && block.AlgorithmBlock.CountRepeats <= 1);

        foreach(var block in commands)
            block.SetSwapHighlight(true);
    }

    public override void OnEndDrag()
    {
        // Clears the highlight on every command block, not just the ones lit at drag start, so
        // none stay lit.
        var commands = AlgorithmManager.Instance.AlgorithmBlocksUI.FindAll(block => block.GetComponent<CommandBlock>() != null);

        foreach(var block in commands)
            block.SetSwapHighlight(false);
    }

    public override void SetToZone(DropZone dropZone)
    {  
        if (dropZone.GetComponent<CommandBlock>() != null)
        {
            var startPos = transform.position;

            var duration = 0.2f;
            var elapsed = 0f;

            // DOTween drives elapsed from 0 to 0.2 over 0.2 s. Each step lerps from the release
            // position, captured once, to the target's current position.
            DOTween.To(() => elapsed, x =>
            {
                elapsed = x;
                transform.position = Vector3.Lerp(startPos, dropZone.transform.position, elapsed / duration);
            }, duration, duration);


            // The repeat count is applied right away, without waiting for the tween to finish.
            dropZone.GetComponent<CommandBlock>().ChangeCountRepeats(this.AlgorithmBlock.CountRepeats);
            AlgorithmManager.Instance.UpdateAlgorithmBlocks();
        }
        else SyncWithManager();
    }
    /// <summary>
    /// Left empty, so moving a cycle block relative to another block does nothing here.
    /// </summary>
    public override void MoveBlock(AlgorithmBlock other) {}

    public override AlgorithmBlock GetAlgorithmBlock()
    {
        return AlgorithmBlock;
    }
    
    public override void RemoveFromZone()
    {
        // A count of 0 takes the repeat off the command block the cycle was sitting on.
        if (currentOnZone != null && currentOnZone.GetComponent<CommandBlock>() != null)
        {
            currentOnZone.GetComponent<CommandBlock>().ChangeCountRepeats(0);
            AlgorithmManager.Instance.UpdateAlgorithmBlocks();
        }
        base.RemoveFromZone();
    }
    
}
