// Stand-in for the base class of the drag-and-drop UI package (DragAndDropItem): dragging is a touch
// gesture that the host does not make, so the item only stands where the scene puts it.
using UnityEngine;

public class DragAndDropItem : MonoBehaviour
{
    protected void Start()
    {
    }
}
