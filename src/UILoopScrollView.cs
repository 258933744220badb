using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Sits on a vertical UIGrid inside a scroll view and makes it endless: a cell that scrolls a
/// whole cell above the top is moved below the last one. initData takes the grid's cells as
/// laid out; clearData stops the looping.
/// </summary>
public class UILoopScrollView : MonoBehaviour
{
    protected List<Transform> cells;
    protected float cellHeight;

    public void initData()
    {
        cells = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            cells.Add(transform.GetChild(i));
        }
        UIGrid grid = GetComponent<UIGrid>();
        cellHeight = grid != null ? grid.cellHeight : 0f;
    }

    public void clearData()
    {
        cells = null;
    }

    void Update()
    {
        if (cells == null || cellHeight <= 0 || transform.parent == null)
        {
            return;
        }
        float offset = transform.parent.localPosition.y + transform.localPosition.y;
        float loopLength = cells.Count * cellHeight;
        foreach (Transform cell in cells)
        {
            if (cell == null)
            {
                continue;
            }
            Vector3 pos = cell.localPosition;
            if (pos.y + offset > cellHeight)
            {
                cell.localPosition = new Vector3(pos.x, pos.y - loopLength, pos.z);
            }
            else if (pos.y + offset < -loopLength + cellHeight)
            {
                cell.localPosition = new Vector3(pos.x, pos.y + loopLength, pos.z);
            }
        }
    }
}
