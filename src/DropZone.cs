/*
 * Holds a list of the items placed in a UI area, decides by count, emptiness and item type whether
 * to take a new one, and tints a highlight image. AcceptItem checks CanAcceptItem, reparents and
 * records the item, then raises OnItemToThis through the overridable OnItemAccepted. RemoveItem
 * raises OnItemExitFromThis before taking the item off the list. Hover state comes both from
 * pointer events and from dragged items calling SetHovered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class DropZone : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Header("Zone Settings")]
    [SerializeField] private List<ItemType> acceptedTypes = new List<ItemType> { ItemType.Any };
    public bool IsDeleter = false;
    public bool IsAlgorithm = false;
    [SerializeField] private int maxItems = 1;
    [SerializeField] private bool requireEmpty = false;

    [Header("Visual Feedback")]
    [SerializeField] private Image highlightImage;
    [SerializeField] private Color validColor = new Color(0, 1, 0, 0.3f);
    [SerializeField] private Color hoverColor = new Color(1, 1, 0, 0.3f);
    private Color originalColor;
    private bool isHovered;
    private bool isValidTarget;

    private List<DraggableItem> containedItems = new List<DraggableItem>();

    public List<ItemType> AcceptedTypes => acceptedTypes;
    public int CurrentItemCount => containedItems.Count;
    /// <summary>
    /// With maxItems 1, a zone holding one item is full.
    /// </summary>
    public bool IsFull => CurrentItemCount >= maxItems;

    public event Action<DraggableItem> OnItemToThis;
    public event Action<DraggableItem> OnItemExitFromThis;
    public event Action OnForceUpdateItems;

    public void Start()
    {
        if (highlightImage != null)
        {
            originalColor = highlightImage.color;
        }
    }

    /// <summary>
    /// Checks run in order: capacity, then requireEmpty, then type. With maxItems 3, requireEmpty
    /// set and one item inside, the zone rejects the item even though it is not full.
    /// </summary>
    public bool CanAcceptItem(DraggableItem item)
    {
        // Проверяем, не заполнена ли зона
        if (IsFull)
            return false;

        // Проверяем, требуется ли пустая зона
        if (requireEmpty && CurrentItemCount > 0)
            return false;

        // Проверяем, принимает ли зона данный тип предмета
        bool typeAccepted = acceptedTypes.Contains(ItemType.Any) || acceptedTypes.Contains(item.Type);

        return typeAccepted;
    }

    public void AcceptItem(DraggableItem item)
    {
        // A rejected item is ignored silently and stays where it is.
        if (!CanAcceptItem(item))
            return;

        // Если принятие успешно, добавляем предмет в зону
        item.SetParent(transform);
        // SetParent also makes this zone the item's return parent.
        containedItems.Add(item);

        OnItemAccepted(item);
    }

    public List<DraggableItem> GetItems()
    {
        // Returns the live list, so callers see later changes and can change it.
        return containedItems;
    }

    public virtual void RemoveItem(DraggableItem item)
    {
        // Listeners run while the item is still in the list.
        OnItemExitFromThis?.Invoke(item);
        containedItems.Remove(item);
    }

    public void ForceUpdateItems()
    {
        OnForceUpdateItems?.Invoke();
    }

    // Переопределите этот метод в наследниках для кастомных действий при принятии предмета
    public virtual void OnItemAccepted(DraggableItem item)
    {
        OnItemToThis?.Invoke(item);
    }

    public void SetHovered(bool hovered)
    {
        isHovered = hovered;
        UpdateVisual();
    }

    public void SetValidTarget(bool valid)
    {
        isValidTarget = valid;
        UpdateVisual();
    }

    /// <summary>
    /// Hover wins over valid-target, which wins over the color captured in Start.
    /// </summary>
    private void UpdateVisual()
    {
        if (highlightImage == null) return;

        // Если зона наведена - красим в цвет наведения
        if (isHovered)
        {
            highlightImage.color = hoverColor;
        }
        // Если зона является валидной целью для перетаскиваемого предмета
        else if (isValidTarget)
        {
            highlightImage.color = validColor;
        }
        // В обычном состоянии - оригинальный цвет
        else
        {
            highlightImage.color = originalColor;
        }
    }

    // IPointerEnterHandler
    public void OnPointerEnter(PointerEventData eventData)
    {
        // The zone highlights on hover only during a drag, while exit always clears the hover.
        if (DragDropManager.Instance.IsDragging())
        {
            SetHovered(true);
        }
    }

    // IPointerExitHandler
    public void OnPointerExit(PointerEventData eventData)
    {
        SetHovered(false);
    }

    // Вспомогательные методы для кастомных проверок в наследниках
    public void AddAcceptedType(ItemType type)
    {
        if (!acceptedTypes.Contains(type))
            acceptedTypes.Add(type);
    }

    public void RemoveAcceptedType(ItemType type)
    {
        acceptedTypes.Remove(type);
    }

    public void ClearAcceptedTypes()
    {
        acceptedTypes.Clear();
    }
}
