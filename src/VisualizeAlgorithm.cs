/*
 * Keeps a horizontal row of numbered slots in step with a list of algorithm blocks and highlights
 * the block that is running. Visualize trims or grows the slot list to the block count, rebinds
 * slots whose block changed, restores sibling order and refreshes the labels. VisualizeBlockState
 * marks the previous slot used and the current one playing, and ResetBlocksState clears all of
 * them; each then scrolls the view. A drop into the container scrolls to the last slot.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class VisualizeAlgorithm : MonoBehaviour
{
    [SerializeField] private List<VisualizeAlgorithmBlock> visualizeAlgorithmBlocks;
    [SerializeField] private VisualizeAlgorithmBlock visualizeAlgorithmBlock;
    [SerializeField] private Transform visualizeContainer;
    [SerializeField] private ScrollRect scrollRect;

    private DropZone dropZoneContainer;

    private void Start()
    {
        dropZoneContainer = visualizeContainer.GetComponent<DropZone>();
        dropZoneContainer.OnItemToThis += ScrollToBlockInZone;
    }
    
    private void OnDestroy()
    {
        dropZoneContainer.OnItemToThis -= ScrollToBlockInZone;
    }

    public void Visualize(List<AlgorithmBlockUI> algorithmBlocks)
    {
        // Surplus slots are removed from the end, so the remaining indexes still line up with the
        // block list.
        while (visualizeAlgorithmBlocks.Count > algorithmBlocks.Count)
        {
            int lastIndex = visualizeAlgorithmBlocks.Count - 1;
            visualizeAlgorithmBlocks[lastIndex].Delete();
            visualizeAlgorithmBlocks.RemoveAt(lastIndex);
        }

        while (visualizeAlgorithmBlocks.Count < algorithmBlocks.Count)
        {
            var newObj = Instantiate(visualizeAlgorithmBlock, visualizeContainer);
            visualizeAlgorithmBlocks.Add(newObj);
            // The id is one-based: adding the third slot makes Count 3, so it gets id 3 and the
            // block at index 2.
            newObj.Initialize(visualizeAlgorithmBlocks.Count, algorithmBlocks[visualizeAlgorithmBlocks.Count - 1]);
        }

        for (int idx = 0; idx < algorithmBlocks.Count; idx++)
        {
            var algorithmBlockUI = algorithmBlocks[idx];
            var visualizeAlgorithmBlock = visualizeAlgorithmBlocks[idx];

            // Slots created just above are already bound to their block, so only slots whose block
            // moved or changed are rebound.
            if (visualizeAlgorithmBlock.ThisAlgorithmBlockUI != algorithmBlockUI)
            {
                visualizeAlgorithmBlock.UpdateData(idx + 1, algorithmBlockUI);
            }
            
            if(visualizeAlgorithmBlock.transform.GetSiblingIndex() != idx)
                visualizeAlgorithmBlock.transform.SetSiblingIndex(idx);
            
            visualizeAlgorithmBlock.UpdateCountRepeats();
            
        }
    }


    public void VisualizeBlockState(int index)
    {
        if (visualizeAlgorithmBlocks.Count > index)
        {
            // Slot 0 has no predecessor to mark as used.
            if (index - 1 >= 0)
                visualizeAlgorithmBlocks[index - 1].Used();
            
            visualizeAlgorithmBlocks[index].Play();
            ScrollToBlock(index);
        }
    }

    public void ResetBlocksState()
    {
        foreach (var visualizeAlgorithmBlock in visualizeAlgorithmBlocks)
        {
            visualizeAlgorithmBlock.Reset();
        }
        
        ScrollToBlock(0);
    }

    private void ScrollToBlockInZone(DraggableItem item)
    {
        ScrollToBlock(visualizeAlgorithmBlocks.Count - 1);
    }

    private void ScrollToBlock(int index)
    {
        if (index < 0 || visualizeAlgorithmBlocks.Count <= index)
            return;

        RectTransform targetPos = visualizeAlgorithmBlocks[index].GetComponent<RectTransform>();
        
        float containerWidth = visualizeContainer.GetComponent<RectTransform>().rect.width;
        float viewportWidth = scrollRect.viewport.rect.width;
        
        // The target's x minus half its width, divided by the scrollable width and clamped to
        // 0..1; e.g. x 650, width 100, container 1600 and viewport 400 give 600 / 1200 = 0.5.
        float normalizedPos = Mathf.Clamp01
            (
                (targetPos.localPosition.x - targetPos.rect.width * 0.5f)
                / (containerWidth - viewportWidth)
            );

        DOTween.To(
                () => scrollRect.horizontalNormalizedPosition,
                x => scrollRect.horizontalNormalizedPosition = x,
                normalizedPos, 
                0.3f
            )
            .SetEase(Ease.OutQuad);
    }
}
