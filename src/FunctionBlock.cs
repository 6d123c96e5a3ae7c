/*
 * A block that holds other blocks as its own children and also serves as a drop zone. In Start it
 * subscribes to its DropZone's enter, exit and forced-update events. Each of these rebuilds
 * NestedAlgorithmBlocks from the child transforms, and OnDestroy unsubscribes the same handlers.
 */
using System.Collections.Generic;
using UnityEngine;


public class FunctionBlock : AlgorithmBlockUI
{
    public List<AlgorithmBlock> NestedAlgorithmBlocks;
    public bool IsEditMode;
    public bool IsAbbreviated;
    private DropZone thisDropZone;

    private void Start()
    {
        // The DropZone must be on the same GameObject, because its events are subscribed to right
        // away.
        thisDropZone = GetComponent<DropZone>();

        thisDropZone.OnItemToThis += OnItemToThis;
        thisDropZone.OnItemExitFromThis += OnItemExitFromThis;
        thisDropZone.OnForceUpdateItems += UpdateNested;
    }

    private void OnDestroy()
    {
        thisDropZone.OnItemToThis -= OnItemToThis;
        thisDropZone.OnItemExitFromThis -= OnItemExitFromThis;
        thisDropZone.OnForceUpdateItems -= UpdateNested;
    }

    public void OnItemToThis(DraggableItem item)
    {
        UpdateNested();
    }

    public void OnItemExitFromThis(DraggableItem item)
    {
        UpdateNested();
    }

    private void UpdateNested()
    {
        // The list is rebuilt from scratch, so its order follows the children's sibling order.
        // Children without an AlgorithmBlockUI are skipped.
        NestedAlgorithmBlocks.Clear();
        foreach (Transform item in transform)
        {
            if(item.TryGetComponent(out AlgorithmBlockUI value))
                NestedAlgorithmBlocks.Add(value.AlgorithmBlock);

        }
    }

    public override void DragOnZone(DropZone dropZone)
    {
        if (dropZone == null) return;
        // IsAbbreviated is true only over a zone flagged IsAlgorithm, and a null zone leaves it
        // unchanged.
        if (dropZone.IsAlgorithm)
            IsAbbreviated = true;
        else 
            IsAbbreviated = false;
    }

    public override void RemoveFromAlgorithm()
    {
        // Removes both the data block, by its Id, and this UI entry from AlgorithmManager.
        AlgorithmManager.Instance.RemoveBlock(AlgorithmBlock.Id);
        AlgorithmManager.Instance.RemoveBlockUI(this);
    }
    
    public override AlgorithmBlock GetAlgorithmBlock()
    {
        return AlgorithmBlock;
    }

    public List<AlgorithmBlock> GetNestedBlocks()
    {
        return NestedAlgorithmBlocks;
    }
}
