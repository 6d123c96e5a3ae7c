/*
 * One numbered slot that hosts an algorithm block's UI. Initialize binds a block once and pops it
 * in with a scale tween, while UpdateData rebinds to another block without animation. Both
 * reparent the block and copy blockPos's anchors, position, size and pivot onto it. The label
 * shows the slot number or, for repeated blocks, the repeat count. Play, Used and Reset forward
 * visual states to the hosted block, and Delete rehomes the block before destroying the slot.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class VisualizeAlgorithmBlock : MonoBehaviour
{
    public AlgorithmBlockUI ThisAlgorithmBlockUI;
    
    [SerializeField] private RectTransform blockPos;
    [SerializeField] private AlgorithmBlockUI createdBlock;
    [SerializeField] private TMP_Text txtId;

    private RectTransform rect;
    private LayoutElement layout;
    private int id;

    private void Start()
    {
        rect = GetComponent<RectTransform>();
        layout = GetComponent<LayoutElement>();
    }
    public void Initialize(int id, AlgorithmBlockUI algorithmBlockUI)
    {
        // A slot that is already bound ignores further calls; rebinding goes through UpdateData.
        if (ThisAlgorithmBlockUI != null) return;
        
        this.id = id;
        ThisAlgorithmBlockUI = algorithmBlockUI;
        UpdateCountRepeats();
        algorithmBlockUI.SetParent(transform);
        RectTransform rect = algorithmBlockUI.GetComponent<RectTransform>();
        rect.anchorMin = blockPos.anchorMin;
        rect.anchorMax = blockPos.anchorMax;
        rect.anchoredPosition = blockPos.anchoredPosition;
        rect.sizeDelta = blockPos.sizeDelta;
        rect.pivot = blockPos.pivot;
        algorithmBlockUI.ResetVisual();
        createdBlock = algorithmBlockUI;
        
        algorithmBlockUI.transform.localScale = Vector2.zero;
        algorithmBlockUI.transform.DOScale(1, 0.3f);
        
        
        
    }

    public void UpdateCountRepeats()
    {
        // Counts of 0 or 1 show the slot number; e.g. count 3 shows "x3", and count 1 in slot 2
        // shows "2".
        if (ThisAlgorithmBlockUI.AlgorithmBlock.CountRepeats != 0
            && ThisAlgorithmBlockUI.AlgorithmBlock.CountRepeats != 1)

        {
            txtId.text = $"x{ThisAlgorithmBlockUI.AlgorithmBlock.CountRepeats}";
        }

        else
        {
            txtId.text = id.ToString();
        }
    }
    
    
    public void UpdateData(int id, AlgorithmBlockUI algorithmBlockUI)
    {
        this.id = id;
        ThisAlgorithmBlockUI =  algorithmBlockUI;
        // Written first and overwritten for repeated blocks, which gives the same label
        // UpdateCountRepeats would.
        txtId.text = id.ToString();
        
        if (ThisAlgorithmBlockUI.AlgorithmBlock.CountRepeats != 0
            && ThisAlgorithmBlockUI.AlgorithmBlock.CountRepeats != 1)
            
        {
            txtId.text = $"x{ThisAlgorithmBlockUI.AlgorithmBlock.CountRepeats}";
        }
        
        algorithmBlockUI.SetParent(transform);
        RectTransform rect = algorithmBlockUI.GetComponent<RectTransform>();
        rect.anchorMin = blockPos.anchorMin;
        rect.anchorMax = blockPos.anchorMax;
        rect.anchoredPosition = blockPos.anchoredPosition;
        rect.sizeDelta = blockPos.sizeDelta;
        rect.pivot = blockPos.pivot;
        algorithmBlockUI.ResetVisual();
        createdBlock = algorithmBlockUI;
    }

    public void Play()
    {
        if(createdBlock)
            createdBlock.SetVisual(AlgorithmBlockVisualStates.Play);
    }

    public void Used()
    {
        if(createdBlock)
            createdBlock.SetVisual(AlgorithmBlockVisualStates.Used);
    }

    public void Reset()
    {
        if(createdBlock)
            createdBlock.ResetVisual();
    }

    public void Delete()
    {
        Debug.Log(gameObject);
        Debug.Log(gameObject.name);
        // Moving the block to the first Canvas found before Destroy keeps it from being destroyed
        // along with the slot's children.
        createdBlock.SetParent(FindFirstObjectByType<Canvas>().transform);
        Destroy(gameObject);
    }
        
}
