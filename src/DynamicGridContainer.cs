using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DynamicGridContainer : DropZone
{
    [Header("Grid Settings")] [SerializeField]
    private HorizontalMasonryLayoutGroup layoutGroup;

    [SerializeField] private bool enableReordering = true;

    [Header("Hovers")] 
    [SerializeField] private GameObject hover;
    [SerializeField] private int hoversCount = 3; // Количество фантомных элементов
    [SerializeField] private bool enableHovers; // Включить отображение фантомных элементов

    private readonly List<DraggableItem> gridItems = new List<DraggableItem>(); // Отслеживаем элементы в сетке
    private readonly List<GameObject> activeHovers = new List<GameObject>();
   
    private void Start()
    {
        base.Start();

        if (enableHovers)
        {
            RefreshHovers();
        }
    }

    /// <summary>
    /// Изменить количество фантомов
    /// </summary>
    public void SetHoverCount(int count)
    {
        // This refreshes even when enableHovers is off.
        hoversCount = count;
        RefreshHovers();
    }

    /// <summary>
    /// Переопределяем метод, принимающий элемент в сетке
    /// </summary>
    public override void OnItemAccepted(DraggableItem item)
    {
        base.OnItemAccepted(item); // Вызываем базовую логику

        // The Contains check keeps an item from being listed twice when it is accepted again. Only
        // newly added items are reparented.
        if (!gridItems.Contains(item))
        {
            gridItems.Add(item);
            item.transform.SetParent(transform); // Добавляем в сетку
        }

        if (enableHovers)
        {
            RefreshHovers(); // Обновляем фантомные элементы после изменения
        }

        UpdateLayout(); // Обновляем расположение элементов
    }

    public override void RemoveItem(DraggableItem item)
    {
        base.RemoveItem(item);
        gridItems.Remove(item);

        if (enableHovers)
        {
            RefreshHovers();
        }
    }

    /// <summary>
    /// Перемещение элемента в локальной системе координат (например, между слотами)
    /// </summary>
    public void InsertItemAt(DraggableItem item, int index)
    {
        if (!gridItems.Contains(item))
        {
            // Min keeps Insert within the list end. An item that is already listed keeps its list
            // position, and only its sibling order changes.
            gridItems.Insert(Mathf.Min(index, gridItems.Count), item);
        }

        item.transform.SetParent(transform);
        item.transform.SetSiblingIndex(index);

        if (enableHovers)
        {
            RefreshHovers(); // Перерисовываем фантомы
        }

        UpdateLayout();
    }

    /// <summary>
    /// Переместить элементы внутри контейнера
    /// </summary>
    public void SwapItems(int index1, int index2)
    {
        // An index outside the list makes the swap do nothing.
        if (index1 < 0 || index1 >= gridItems.Count || index2 < 0 || index2 >= gridItems.Count)
            return;

        // Обмен элементов
        (gridItems[index1], gridItems[index2]) = (gridItems[index2], gridItems[index1]);

        // Обновляем их позиции
        gridItems[index1].transform.SetSiblingIndex(index1);
        // List order and sibling order are kept equal, because the layout group places children in
        // hierarchy order.
        gridItems[index2].transform.SetSiblingIndex(index2);

        // Обновляем расположение элементов
        UpdateLayout();
    }
    
    /// <summary>
    /// Создание фантомных элементов
    /// </summary>
    public void RefreshHovers()
    {
        // Destroy is deferred to the end of the frame, so the old hovers are still children during
        // the count below. They are left out of the count only if they carry neither component.
        foreach (var activeHover in activeHovers)
            Destroy(activeHover);
        activeHovers.Clear();

        int filledCount = 0;
        // Filled slots are counted from the child components, not from gridItems, so
        // VisualizeAlgorithmBlock children also take up a slot.
        foreach (Transform child in transform)
            if (child.GetComponent<DraggableItem>() || child.GetComponent<VisualizeAlgorithmBlock>())
                filledCount++;

        // Hovers fill the remaining slots and are added as the last children. Example: hoversCount
        // 3 with 1 filled child gives 2 hovers. If filledCount is hoversCount or more, no hovers
        // are made.
        for (int i = filledCount; i < hoversCount; i++)
            activeHovers.Add(Instantiate(hover, transform));
    }
    
    /// <summary>
    /// Обновляем только визуальное расположение
    /// </summary>
    private void UpdateLayout()
    {
        if (layoutGroup != null)
        {
            // The rebuild runs now, so positions are correct in this frame. It is skipped when no
            // layout group is assigned.
            LayoutRebuilder.ForceRebuildLayoutImmediate(layoutGroup.GetComponent<RectTransform>());
        }
    }
}
