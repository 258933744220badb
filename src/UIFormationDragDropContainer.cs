using UnityEngine;

/// <summary>
/// A formation slot that hero heads (ui.UIFormationDragItem) are dropped on; index is its
/// position in the formation.
/// </summary>
public class UIFormationDragDropContainer : MonoBehaviour
{
    public int index;
}
