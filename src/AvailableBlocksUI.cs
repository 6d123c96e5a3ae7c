/*
 * Turns on the palette blocks whose command is in either given list, and hides the AIMove block
 * when RAM is off. It then pads the grid with copies of a plug object, so that the number of
 * active children is a multiple of three.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class AvailableBlocksUI : MonoBehaviour
{
    [SerializeField] private List<AlgorithmBlockUI> blocks;
    [SerializeField] private GameObject plug;

    public void Show(AlgorithmBlock[] availableBlock, AlgorithmCommand[] availableTypes)
    {
        for (int i = 0; i < availableBlock.Length; i++)
            foreach (var block in blocks.FindAll(block => block.AlgorithmBlock.Command == availableBlock[i].Command))
                block.gameObject.SetActive(true);

        for (int i = 0; i < availableTypes.Length; i++)
            foreach (var block in blocks.FindAll(block => block.AlgorithmBlock.Command == availableTypes[i]))
                block.gameObject.SetActive(true);

        // Only the first AIMove block found is hidden.
        if (!GameManager.Instance.IsRamEnabled)
            blocks.Where(block => block.AlgorithmBlock.Command == AlgorithmCommand.AIMove).
                ToList()?[0].gameObject.SetActive(false);

        // Counts every active sibling of the plug, including plugs added by earlier calls.
        int countActive = 0; // Сколько вообще включено блоков в UI
        foreach (Transform child in plug.transform.parent)
            if (child.gameObject.activeInHierarchy)
                countActive++;

        int remainder = countActive % 3;                    // Сколько лишних
        // For example, 7 active children leave a remainder of 1, so two plugs are added; 9 active
        // children add none.
        int plugsNeeded = (remainder == 0) ? 0 : 3 - remainder; // Сколько заглушек нужно добавить
        // Добавляем заглушки
        for (int i = 0; i < plugsNeeded; i++)
        {
            GameObject temp_plug = Instantiate(plug, plug.transform.parent);
            temp_plug.SetActive(true);
            // Each copy is moved to the start of the parent's children, ahead of the blocks.
            temp_plug.transform.SetSiblingIndex(0);
        }
    }

    public List<AlgorithmBlockUI> GetBlocks()
    {
        return blocks;
    }
}
