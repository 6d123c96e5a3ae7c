using UnityEngine;

public class DragDropManager : MonoBehaviour
{
    public static DragDropManager Instance;

    public DropZone AlgorithmDropZone;

    private DraggableItem draggedItem;

    private void Awake()
    {
        Instance = this;
    }

    public void StartDrag(DraggableItem item)
    {
        draggedItem = item;
    }

    public void TryDropInZone(DropZone zone)
    {
        if (CanDropInZone(zone))
        {
            zone.AcceptItem(draggedItem);
            draggedItem.SetZone(zone);
        }
        else
        {
            draggedItem.ReturnToOriginalPosition();
        }
        EndDrag();
    }

    public bool CanDropInZone(DropZone zone)
    {
        return zone != null && draggedItem != null && zone.CanAcceptItem(draggedItem);
    }

    public void EndDrag()
    {
        draggedItem = null;
    }

    public bool IsDragging()
    {
        return draggedItem != null;
    }
}
