/*
 * Lets a UI block be dragged, clicked into place or deleted, moving it between drop zones through
 * the DragDropManager singleton. OnBeginDrag records the original parent, position and sibling
 * index, may leave a copy behind, lifts the item to the canvas root and detaches it from its zone.
 * OnDrag then moves the item and finds the hovered zone and swap candidate by raycast. OnEndDrag
 * chooses between deleting, swapping, dropping or returning the item. Fields such as
 * originalParent, currentDropZone, swapCandidate and isCloned carry state across these three
 * calls, and virtual no-op hooks let subclasses react at each step.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DraggableItem : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler
{
    [Header("Item Settings")]
    public ItemType Type;

    /// <summary>
    /// When true the item acts as a source: a drag or click leaves a copy with this flag set in its
    /// place, and the item that moves loses the flag.
    /// </summary>
    public bool cloneOnDrag = false;

    public bool EnableAddByClick = false;

    [Header("Visual Settings")]
    [SerializeField] private Image itemImage;
    [SerializeField] private Color usingColor;
    [SerializeField] private Color usedColor;
    [SerializeField] private Color childUsingColor;
    [SerializeField] private Color childUsedColor;

    [SerializeField] private Color childOriginalColor;
    [SerializeField] private Color invalidDropColor = new Color(1f, 0.5f, 0.5f, 1f);

    private RectTransform rectTransform;
    private Canvas canvas;
    private CanvasGroup canvasGroup;
    private Vector2 originalPosition;
    private Transform originalParent;
    /// <summary>
    /// Zone under the pointer during the current drag, as found by CheckCurrentDropZone; it can
    /// differ from currentOnZone, the zone the item is registered in.
    /// </summary>
    [SerializeField] private DropZone currentDropZone;

    public DropZone currentOnZone;
    private Color originalColor;
    private int originalSiblingIndex;
    private DraggableItem swapCandidate;
    private DraggableItem clonedItem;
    private UIOutlineAnimator uiOutline;
    /// <summary>
    /// True only between spawning a copy and the end of that drag or click, so a rejected drop
    /// deletes the new item instead of sending it back.
    /// </summary>
    private bool isCloned = false;
    private bool isDragging = false;
    /// <summary>
    /// Distance in screen pixels the pointer must move from dragStartPos before the item follows
    /// it.
    /// </summary>
    private float dragThreshold = 5f;
    private Vector2 dragStartPos;
    /// <summary>
    /// Per-instance id, so DOTween.Kill(tweenId) stops only this item's scale and move tweens.
    /// </summary>
    private string tweenId;

    private void Awake()
    {
        rectTransform = GetComponent<RectTransform>();
        canvas = GetComponentInParent<Canvas>();
        // A CanvasGroup is required because dragging changes its alpha and raycast blocking.
        if (!TryGetComponent(out canvasGroup))
            canvasGroup = gameObject.AddComponent<CanvasGroup>();
        uiOutline = GetComponent<UIOutlineAnimator>();

        if (itemImage == null)
        {
            itemImage = GetComponent<Image>();
        }
        // Captured once here; ResetVisual and SetVisual state 2 restore it.
        originalColor = itemImage.color;
        tweenId = $"{gameObject.GetInstanceID()}_DragTween";
    }

    private void OnEnable()
    {
        // Stops any scale or move tween left running when the object was disabled, so it does not
        // resume on re-enable.
        DOTween.Kill(tweenId);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (isDragging || !EnableAddByClick) return;
        // Clicking an item already placed in an algorithm zone removes it instead of adding
        // another.
        if (currentOnZone && currentOnZone.IsAlgorithm)
        {
            Delete();
            return;
        }
        AudioManager.Instance.PlayDrop();
        originalPosition = rectTransform.anchoredPosition;
        originalParent = transform.parent;
        originalSiblingIndex = transform.GetSiblingIndex();
        // Same copy step as OnBeginDrag, plus the copy's press animation as click feedback.
        if (cloneOnDrag)
        {
            clonedItem = Instantiate(this, originalParent);
            clonedItem.rectTransform.anchoredPosition = originalPosition;
            clonedItem.cloneOnDrag = true;
            clonedItem.transform.SetSiblingIndex(originalSiblingIndex);
            clonedItem.GetComponent<UIButtonAnimator>().PlayPressAnimation();
            cloneOnDrag = false;
            isCloned = true;
        }
        // Click-adding runs a drag that drops straight into the manager's algorithm zone, without
        // the item ever following the pointer.
        DragDropManager.Instance.StartDrag(this);
        DragDropManager.Instance.TryDropInZone(DragDropManager.Instance.AlgorithmDropZone);
        ResetVisual();
        isCloned = false;
        currentDropZone = null;
        swapCandidate = null;
    }

    public virtual void RemoveFromZone()
    {
        // Does nothing for an item in no zone; otherwise it leaves the zone's list, runs the
        // subclass hook and clears the reference.
        if (currentOnZone != null)
        {
            currentOnZone.RemoveItem(this);
            RemoveFromAlgorithm();
            currentOnZone = null;
        }
    }

    public virtual void RemoveFromAlgorithm()
    {
    }

    public virtual void SetToZone(DropZone dropZone)
    {
    }

    public virtual void MoveBlock(AlgorithmBlock other)
    {
    }

    public virtual void OnReturnToOriginalPosition()
    { }

    public virtual void DragOnZone(DropZone dropZone)
    { }

    public virtual AlgorithmBlock GetAlgorithmBlock()
    {
        return null;
    }

    public virtual void OnBeginDrag()
    { }

    public virtual void OnEndDrag()
    { }

    public virtual void OnDrag()
    { }

    /// <summary>
    /// Play and Used recolor the item and every direct child, so each child needs a Graphic. In
    /// state 2, the first child with a CycleBlock gets its own SetVisual(2) and the loop returns,
    /// leaving later children unchanged.
    /// </summary>
    public virtual void SetVisual(int state)//(0 - using, 1 - used, 2 - original)
    {
        if (!itemImage) return;

        if (state == AlgorithmBlockVisualStates.Play)
        {
            itemImage.color = usingColor;
            foreach (Transform child in this.transform)
            {
                child.GetComponent<Graphic>().color = childUsingColor;
            }
        }
        else if (state == AlgorithmBlockVisualStates.Used)
        {
            itemImage.color = usedColor;
            foreach (Transform child in this.transform)
            {
                child.GetComponent<Graphic>().color = childUsedColor;
            }
        }
        else if (state == 2)
        {
            itemImage.color = originalColor;
            foreach (Transform child in this.transform)
            {
                if (child.GetComponent<CycleBlock>())
                {
                    child.GetComponent<CycleBlock>().SetVisual(state);
                    return;
                }
                else if (child.GetComponent<Image>())
                {
                    child.GetComponent<Image>().color = childOriginalColor;
                }
                else if (child.GetComponent<TMP_Text>())
                {
                    child.GetComponent<TMP_Text>().color = childOriginalColor;
                }
            }
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        isDragging = false;
        // isDragging stays false until OnDrag sees the pointer pass dragThreshold.
        dragStartPos = eventData.position;
        OnBeginDrag();
        // These values are recorded before reparenting; ReturnToOriginalPosition and
        // SwapWithCandidate rely on them.
        originalPosition = rectTransform.anchoredPosition;
        originalParent = transform.parent;
        originalSiblingIndex = transform.GetSiblingIndex();
        // The copy takes this item's parent, position and sibling index and becomes the new
        // source, while this object is the one that moves.
        if (cloneOnDrag)
        {
            clonedItem = Instantiate(this, originalParent);
            clonedItem.rectTransform.anchoredPosition = originalPosition;
            clonedItem.cloneOnDrag = true;
            clonedItem.transform.SetSiblingIndex(originalSiblingIndex);
            cloneOnDrag = false;
            isCloned = true;
        }
        canvasGroup.alpha = 0.8f;
        // With raycasts off, the dragged item is left out of the hits, so zones and items beneath
        // it can be found.
        canvasGroup.blocksRaycasts = false;

        // Moving the item to the end of the canvas root draws it above the other UI while dragged.
        transform.SetParent(canvas.transform);
        transform.SetAsLastSibling();
        // The item leaves its zone only after reparenting; if it is dropped nowhere,
        // ReturnToOriginalPosition registers it again.
        RemoveFromZone();
        DOTween.Kill(tweenId);
        transform.DOScale(1.2f, 0.2f).SetId(tweenId);
        DragDropManager.Instance.StartDrag(this);
    }

    public void OnDrag(PointerEventData eventData)
    {
        OnDrag();

        // For a start at (100,100), a pointer at (103,104) is exactly 5 away and does not start
        // the drag, while (104,104) at about 5.66 does.
        if (!isDragging && Vector2.Distance(dragStartPos, eventData.position) > dragThreshold)
        {
            isDragging = true;
        }

        if (isDragging)
        {
            // Screen-pixel delta converted to canvas units: with scaleFactor 2, a delta of (10,0)
            // moves the item 5 units.
            rectTransform.anchoredPosition += eventData.delta / canvas.scaleFactor;
            // The zone check runs first because the swap check reads the currentDropZone it
            // updates.
            CheckCurrentDropZone(eventData);
            CheckForSwapCandidate(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        canvasGroup.alpha = 1f;
        canvasGroup.blocksRaycasts = true;
        OnEndDrag();
        DOTween.Kill(tweenId);
        transform.DOScale(1f, 0.1f).SetId(tweenId);
        AudioManager.Instance.PlayDrop();
        // If the hovered zone object is itself an item registered in an algorithm zone, that item
        // becomes the swap target and its parent the target parent.
        if (IsClonedAndOnAlgorithmBlock(out DraggableItem getSwapItem))
        {
            swapCandidate = getSwapItem;
            originalParent = getSwapItem.transform.parent;
        }
        else if (!DragDropManager.Instance.CanDropInZone(currentDropZone))
        {
            if (isCloned)
            {
                RemoveFromZone();
                Delete();
                return;
            }
        }
        if (currentDropZone != null)
        {
            // A deleter zone, or a zone object that is a source item, discards the item; && binds
            // before ||.
            if (currentDropZone.IsDeleter || currentDropZone.TryGetComponent(out DraggableItem item) && item.cloneOnDrag)
            {

                RemoveFromZone();
                Delete();
                return;
            }
            else if (swapCandidate != null)
            {
                SwapWithCandidate();
                ResetVisual();
                isCloned = false;
                swapCandidate = null;
                isDragging = false;
                return;
            }
            else
            {
                DragDropManager.Instance.TryDropInZone(currentDropZone);
            }
        }
        else
        {
            // With no zone under the pointer, the item glides back and the drag ends without a
            // drop.
            ReturnToOriginalPosition();
            DragDropManager.Instance.EndDrag();
        }
        ResetVisual();
        isCloned = false;
        currentDropZone = null;
        swapCandidate = null;
        isDragging = false;
    }

    /// <summary>
    /// Unregisters the item, ends the drag, stops its transform tweens, lifts it to the canvas
    /// root, shrinks it to zero over 0.3 s and then destroys it. Passing false skips the call to
    /// UpdateAlgorithmBlocks.
    /// </summary>
    public void Delete(bool updateAlgorithm = true)
    {
        RemoveFromAlgorithm();
        ResetVisual();
        if (currentOnZone != null)
            currentOnZone.RemoveItem(this);
        currentOnZone = null;
        swapCandidate = null;
        DragDropManager.Instance.EndDrag();
        AudioManager.Instance.PlayError();
        GetComponent<UIButtonAnimator>().enabled = false;
        DOTween.Kill(transform);
        transform.SetParent(canvas.transform);
        if (updateAlgorithm)
        {
            AlgorithmManager.Instance.UpdateAlgorithmBlocks();
        }
        transform.DOScale(0f, 0.3f).SetId(tweenId).OnComplete(() =>
        {
            Destroy(gameObject);
        });
    }

    private void SwapWithCandidate()
    {
        if (swapCandidate != null)
        {
            transform.SetParent(originalParent);
            // originalParent was set to the candidate's parent in OnEndDrag, so this item takes
            // the candidate's slot and the candidate moves down one index.
            var index = swapCandidate.transform.GetSiblingIndex();
            transform.SetSiblingIndex(index);
            if (swapCandidate.GetAlgorithmBlock() != null)
            {
                MoveBlock(swapCandidate.GetAlgorithmBlock());
            }
            // The item joins the new parent's zone when that parent has one, and otherwise the
            // manager's algorithm zone.
            if (originalParent.TryGetComponent(out DropZone zone))
            {
                SetZone(zone);
            }
            else
            {
                SetZone(DragDropManager.Instance.AlgorithmDropZone);
            }
            swapCandidate.SetSwapHighlight(false);
            // Rebuilding now makes the layout group position the siblings this frame rather than
            // on the next layout pass.
            LayoutRebuilder.ForceRebuildLayoutImmediate(originalParent.GetComponent<RectTransform>());
        }
    }

    public void SetSwapHighlight(bool highlight)
    {
        if (itemImage != null)
        {
            uiOutline.SetColor(highlight ? new Color(1f, 1f, 0.7f, 1f) : Color.white);
            uiOutline.SetAlpha(0.9f);
            uiOutline.SetVisible(highlight, false);
        }
    }

    /// <summary>
    /// Records the zone and notifies it without adding the item to the zone's contained list;
    /// AcceptItem is what fills that list.
    /// </summary>
    public void SetZone(DropZone dropZone)
    {
        currentOnZone = dropZone;
        SetToZone(currentOnZone);
        dropZone.ForceUpdateItems();
    }

    /// <summary>
    /// Takes the first DropZone in the hit list, and acts only when it changes, so hover flags,
    /// DragOnZone and UpdateVisual run once per change.
    /// </summary>
    private void CheckCurrentDropZone(PointerEventData eventData)
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        DropZone newDropZone = null;
        foreach (RaycastResult result in results)
        {
            DropZone zone = result.gameObject.GetComponent<DropZone>();
            if (zone != null)
            {
                newDropZone = zone;
                break;
            }
        }

        if (currentDropZone != newDropZone)
        {
            currentDropZone?.SetHovered(false);
            currentDropZone = newDropZone;
            currentDropZone?.SetHovered(true);
            DragOnZone(currentDropZone);
            UpdateVisual();
        }
    }

    private void CheckForSwapCandidate(PointerEventData eventData)
    {
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);

        DraggableItem newSwapCandidate = null;
        foreach (RaycastResult result in results)
        {
            DraggableItem item = result.gameObject.GetComponent<DraggableItem>();
            if (item != null && item != this)
            {
                // The test depends on currentDropZone, not on the hit item, so when it holds the
                // first other item in the hits becomes the candidate.
                if (IsClonedAndOnAlgorithmBlock(out DraggableItem getSwapItem))
                {
                    newSwapCandidate = item;
                    break;
                }
            }
        }

        if (swapCandidate != newSwapCandidate)
        {
            if (newSwapCandidate)
            {
                // A source item never becomes the candidate; the change is dropped and the
                // previous candidate stays highlighted.
                if (newSwapCandidate.cloneOnDrag)
                {
                    return;
                }
            }
            swapCandidate?.SetSwapHighlight(false);
            swapCandidate = newSwapCandidate;
            swapCandidate?.SetSwapHighlight(true);
            UpdateVisual();
        }
    }

    /// <summary>
    /// Outline priority: a candidate that is the hovered zone shows pale yellow, a deleter zone or
    /// no zone shows invalidDropColor, and any other zone shows white or invalid according to
    /// CanDropInZone.
    /// </summary>
    private void UpdateVisual()
    {
        if (itemImage == null) return;

        if (currentDropZone != null)
        {
            if (swapCandidate && swapCandidate.TryGetComponent(out DropZone zone))
            {
                if (zone == currentDropZone)
                {
                    uiOutline.SetColor(new Color(1f, 1f, 0.7f, 1f));
                    uiOutline.SetAlpha(0.5f);
                    uiOutline.SetVisible(true);
                    return;
                }
            }
            if (currentDropZone.IsDeleter)
            {
                uiOutline.SetColor(invalidDropColor);
                uiOutline.SetAlpha(0.9f);
                uiOutline.SetVisible(true);
                return;
            }
            var isValid = DragDropManager.Instance.CanDropInZone(currentDropZone);
            // The item is dimmed while over a droppable zone, for example alpha 1 becomes 0.7;
            // ResetVisual restores it.
            itemImage.color = originalColor - new Color(0f, 0f, 0f, 0.3f);

            uiOutline.SetColor(isValid ? Color.white : invalidDropColor);
            uiOutline.SetAlpha(0.5f);
            uiOutline.SetVisible(true);
        }
        else
        {
            uiOutline.SetColor(invalidDropColor);
            uiOutline.SetAlpha(0.9f);
            uiOutline.SetVisible(true);
        }
    }

    public void ResetVisual()
    {
        if (itemImage != null)
        {
            itemImage.color = originalColor;
            // Alpha is raised by 1 on top of the original color.
            itemImage.color += new Color(0f, 0f, 0f, 1f);
        }
        uiOutline.SetColor(Color.white);
        uiOutline.SetVisible(false);
    }

    public void ReturnToOriginalPosition()
    {
        // The item goes back under the parent recorded at drag start and rejoins its zone, if it
        // has one, before tweening to its old position over 0.5 s.
        transform.SetParent(originalParent);
        if (originalParent.TryGetComponent(out DropZone zone))
        {
            SetZone(zone);
        }
        DOTween.Kill(tweenId);
        rectTransform.DOAnchorPos(originalPosition, 0.5f).SetId(tweenId);
    }

    /// <summary>
    /// Items with a CycleBlock never swap. The result is true only when the hovered zone object
    /// carries a DraggableItem that is registered in an algorithm zone; swapItem can be set even
    /// when the result is false.
    /// </summary>
    private bool IsClonedAndOnAlgorithmBlock(out DraggableItem swapItem)
    {
        swapItem = null;
        if (GetComponent<CycleBlock>()) return false;
        if (currentDropZone && currentDropZone.TryGetComponent(out DraggableItem gotItem))
        {
            swapItem = gotItem;
        }
        return swapItem && swapItem.currentOnZone && swapItem.currentOnZone.IsAlgorithm;
    }

    public void SetParent(Transform newParent)
    {
        // Updating originalParent too means a later ReturnToOriginalPosition returns the item to
        // this new parent.
        originalParent = newParent;
        transform.SetParent(newParent);
    }

    private void OnDestroy()
    {
        // Kills tweens whose target is this transform, including the id-tagged scale tweens.
        DOTween.Kill(this.transform);
    }
}
