/*
 * Lays out the UI children of this object along horizontal rows or columns and reports the
 * resulting width to Unity's layout system. With autoLayoutMode off it packs children
 * masonry-style into a fixed number of equal-height rows, each child going to the currently
 * narrowest row; with it on, children of their own preferred size fill columns top to bottom and
 * wrap to a new column when the container height runs out. Both modes measure first to get the
 * content size for the alignment offset, then place children in a second pass with that offset
 * added. Positioning happens in the calculate passes, so the set passes are empty.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Also runs in the editor, so layout updates while editing the scene.
/// </summary>
[ExecuteInEditMode]
public class HorizontalMasonryLayoutGroup : LayoutGroup
{
    [Header("Settings")]
    [SerializeField] private int rows = 3;
    [SerializeField] private float spacing = 10f;

    [SerializeField] private bool autoLayoutMode;
    public bool AutoLayoutMode
    {
        get { return autoLayoutMode; }
        // LayoutGroup's SetProperty marks the layout for rebuild when the value changes.
        set { SetProperty(ref autoLayoutMode, value); }
    }


    public override void CalculateLayoutInputHorizontal()
    {
        // The base call gathers rectChildren, which CalculateLayout reads, so it must come first.
        base.CalculateLayoutInputHorizontal();
        CalculateLayout();
    }

    public override void CalculateLayoutInputVertical()
    {
        CalculateLayout();
    }

    public override void SetLayoutHorizontal()
    {
        // Мы переопределяем это в CalculateLayout
    }

    public override void SetLayoutVertical()
    {
        // Мы переопределяем это в CalculateLayout
    }

    private void CalculateLayout()
    {
        // With no children it returns before setting any position or size.
        if (rectChildren.Count == 0) return;

        // Usable height excludes vertical padding; both modes size rows or columns against it.
        float containerHeight = rectTransform.rect.height - padding.top - padding.bottom;

        // Masonry mode requires rows of at least 1: the tile height divides by it and GetMaxWidth
        // reads element 0.
        if (!autoLayoutMode)
        {
            
            // Средняя высота одной плитки
            float tileHeight = (containerHeight - (rows - 1) * spacing) / rows;

            // Создаем счетчики для отслеживания занятости каждого ряда
            float[] rowWidths = new float[rows];

            // Рассчитываем положения элементов
            foreach (RectTransform child in rectChildren)
            {
                // Находим ряд с наименьшей текущей шириной
                int narrowestRowIndex = GetNarrowestRowIndex(rowWidths);

                // Получаем ширину текущего элемента (из его preferred width)
                float childWidth = LayoutUtility.GetPreferredWidth(child);
                // A child with no preferred width is treated as a square tile of tileHeight.
                if (childWidth <= 0)
                {
                    childWidth = tileHeight; // Если ширина не определена, используем высоту плитки
                }

                // Вычисляем общую ширину контейнера
                rowWidths[narrowestRowIndex] += childWidth + spacing;
            }

            // Определяем общую ширину всех рядов
            float maxWidth = GetMaxWidth(rowWidths) - spacing + padding.left + padding.right;
            // Adds the padding back, so the height passed to alignment is the full rect height.
            float totalHeight = containerHeight + padding.top + padding.bottom;

            // Рассчитываем смещение для выравнивания всей группы
            Vector2 groupOffset = GetAlignmentOffset(maxWidth, totalHeight);

            // The first pass only measured widths for alignment; clearing them lets the second
            // pass repeat the same row choices while placing.
            for (int i = 0; i < rows; i++)
            {
                rowWidths[i] = 0f; // Сбрасываем ширину для реального размещения элементов
            }

            // Теперь размещаем элементы с учетом расчетов
            for (int i = 0; i < rectChildren.Count; i++)
            {
                int narrowestRowIndex = GetNarrowestRowIndex(rowWidths);
                RectTransform child = rectChildren[i];

                float childWidth = LayoutUtility.GetPreferredWidth(child);
                if (childWidth <= 0)
                {
                    childWidth = tileHeight;
                }

                // Example: widths 100, 100, 100, 50 with spacing 10 fill rows 0, 1, 2 to 110 each,
                // and the fourth child ties and goes to row 0 at x 110.
                float childX = padding.left + rowWidths[narrowestRowIndex] + groupOffset.x;
                // Rows stack downward from the top, each tileHeight plus spacing below the
                // previous.
                float childY = padding.top + narrowestRowIndex * (tileHeight + spacing) + groupOffset.y;

                SetChildAlongAxis(child, 0, childX, childWidth);
                SetChildAlongAxis(child, 1, childY, tileHeight);

                rowWidths[narrowestRowIndex] += childWidth + spacing;
            }

            // Устанавливаем итоговые размеры оболочки
            float contentWidth = GetMaxWidth(rowWidths);
            // Min and preferred width are both the widest row plus horizontal padding, flexible
            // width is -1 and only the horizontal axis is reported.
            SetLayoutInputForAxis(contentWidth + padding.left + padding.right,
                contentWidth + padding.left + padding.right,
                -1, 0);
        }
        else
        {
            // Column mode uses each child's preferred size, with 50 as a fallback for either side.
            float x = padding.left;
            float y = padding.top;
            float columnWidth = 0f;
            float totalWidth = 0f, totalHeight = 0f;
            float columnHeight = 0f;

            // Определяем общий размер содержимого
            foreach (RectTransform child in rectChildren)
            {
                float childWidth = LayoutUtility.GetPreferredWidth(child);
                float childHeight = LayoutUtility.GetPreferredHeight(child);

                if (childWidth <= 0) childWidth = 50f;
                if (childHeight <= 0) childHeight = 50f;

                // A child that would pass the container height closes the current column: its
                // width and spacing join the total and a new column starts.
                if (columnHeight + childHeight > containerHeight)
                {
                    totalWidth += columnWidth + spacing;
                    totalHeight = Mathf.Max(totalHeight, columnHeight);
                    columnHeight = 0f;
                    columnWidth = 0f;
                }

                // Column height includes the spacing after each child, and column width is its
                // widest child.
                columnHeight += childHeight + spacing;
                columnWidth = Mathf.Max(columnWidth, childWidth);
            }

            totalWidth += columnWidth + padding.left + padding.right;
            totalHeight = Mathf.Max(totalHeight, columnHeight) + padding.top + padding.bottom;

            // Вычисляем смещение выравнивания
            Vector2 offset = GetAlignmentOffset(totalWidth, totalHeight);
            x = padding.left + offset.x;
            y = padding.top + offset.y;

            columnWidth = 0f;
            for (int i = 0; i < rectChildren.Count; i++)
            {
                RectTransform child = rectChildren[i];

                float childWidth = LayoutUtility.GetPreferredWidth(child);
                float childHeight = LayoutUtility.GetPreferredHeight(child);

                if (childWidth <= 0) childWidth = 50f;
                if (childHeight <= 0) childHeight = 50f;

                // Same test as the measuring pass, shifted by the top padding and offset that y
                // starts from.
                if (y + childHeight > containerHeight + padding.top + offset.y)
                {
                    y = padding.top + offset.y; // Возвращаемся в верхнюю позицию
                    x += columnWidth + spacing; // Сдвигаем позицию по X для новой колонки
                    columnWidth = 0f;           // Сбрасываем текущую ширину колонки
                }

                // Выравнивание элементов
                SetChildAlongAxis(child, 0, x, childWidth);
                SetChildAlongAxis(child, 1, y, childHeight);

                y += childHeight + spacing;
                columnWidth = Mathf.Max(columnWidth, childWidth);
            }


            // The alignment offset is removed so the reported width is the content extent.
            // Example: two 80-wide columns, spacing 10, padding 5 on each side give a second
            // column at 95 and a width of 95 + 80 + 5 = 180.
            float layoutWidth = x + columnWidth + padding.right - offset.x;
            SetLayoutInputForAxis(layoutWidth, layoutWidth, -1, 0);
        }
    }

    // Находим ряд с минимальной текущей шириной
    private int GetNarrowestRowIndex(float[] rowWidths)
    {
        int index = 0;
        // Uses strict less-than, so ties go to the lowest row index.
        for (int i = 1; i < rowWidths.Length; i++)
        {
            if (rowWidths[i] < rowWidths[index])
            {
                index = i;
            }
        }

        return index;
    }

    // Находим максимальную ширину среди всех рядов
    private float GetMaxWidth(float[] rowWidths)
    {
        // Expects a non-empty array.
        float max = rowWidths[0];
        for (int i = 1; i < rowWidths.Length; i++)
        {
            if (rowWidths[i] > max)
            {
                max = rowWidths[i];
            }
        }

        return max;
    }

    // Метод для вычисления смещения выравнивания
    private Vector2 GetAlignmentOffset(float contentWidth, float contentHeight)
    {
        Vector2 offset = Vector2.zero;

        // Offsets compare the full rect with content sizes that already include padding; they go
        // negative when the content is larger.
        Rect rect = rectTransform.rect;

        switch (childAlignment)
        {
            case TextAnchor.UpperLeft: // Верхний левый угол
                offset = new Vector2(0, 0);
                break;
            case TextAnchor.UpperCenter: // Верхний центр
                // Centering splits the free space: rect width 500 and content 300 give an x offset
                // of 100.
                offset = new Vector2((rect.width - contentWidth) / 2, 0);
                break;
            case TextAnchor.UpperRight: // Верхний правый угол
                offset = new Vector2(rect.width - contentWidth, 0);
                break;
            case TextAnchor.MiddleLeft: // Левый центр
                offset = new Vector2(0, (rect.height - contentHeight) / 2);
                break;
            case TextAnchor.MiddleCenter: // Центр
                offset = new Vector2((rect.width - contentWidth) / 2, (rect.height - contentHeight) / 2);
                break;
            case TextAnchor.MiddleRight: // Правый центр
                offset = new Vector2(rect.width - contentWidth, (rect.height - contentHeight) / 2);
                break;
            case TextAnchor.LowerLeft: // Нижний левый угол
                offset = new Vector2(0, rect.height - contentHeight);
                break;
            case TextAnchor.LowerCenter: // Нижний центр
                offset = new Vector2((rect.width - contentWidth) / 2, rect.height - contentHeight);
                break;
            case TextAnchor.LowerRight: // Нижний правый угол
                offset = new Vector2(rect.width - contentWidth, rect.height - contentHeight);
                break;
        }

        return offset;
    }
}
