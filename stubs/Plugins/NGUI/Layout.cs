// Stand-in for NGUI: layout (UIRoot, UIAnchor, UIStretch, UIGrid, UITable, UIScrollView, UIDragScrollView). Grids and tables place their children; a scroll view moves itself and its panel's clip.
using System.Collections.Generic;
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    /// <summary>
    /// The height, in pixels, that the UI is laid out for: the screen's.
    /// </summary>
    public int activeHeight
    {
        get { return Screen.height; }
    }
}

public class UIAnchor : MonoBehaviour
{
    public enum Side
    {
        Center,
    }

    public Side side = Side.Center;
    public Camera uiCamera;
}

public class UIStretch : MonoBehaviour
{
}

/// <summary>
/// Lays its active children out in cells of cellWidth by cellHeight, in hierarchy order (Sort may
/// change it), maxPerLine to a line (0: one line).
/// </summary>
public class UIGrid : MonoBehaviour
{
    public enum Arrangement
    {
        Horizontal,
        Vertical,
    }

    public Arrangement arrangement = Arrangement.Horizontal;
    public int maxPerLine = 0;
    public float cellWidth = 100f;
    public float cellHeight = 100f;
    /// <summary>
    /// Set to lay the children out at the end of this frame.
    /// </summary>
    public bool repositionNow = false;

    protected void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        Transform t = transform;
        List<Transform> list = new List<Transform>();
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (child.gameObject.activeSelf)
            {
                list.Add(child);
            }
        }
        Sort(list);

        int x = 0;
        int y = 0;
        foreach (Transform child in list)
        {
            child.localPosition = GetPosition(x, y, child.localPosition.z);
            if (++x >= maxPerLine && maxPerLine > 0)
            {
                x = 0;
                y++;
            }
        }
    }

    /// <summary>
    /// Orders the children before they are placed; the hierarchy order is kept here.
    /// </summary>
    protected virtual void Sort(List<Transform> list)
    {
    }

    /// <summary>
    /// The local position of the cell x along a line, on line y.
    /// </summary>
    protected virtual Vector3 GetPosition(int x, int y, float depth)
    {
        return arrangement == Arrangement.Horizontal ?
            new Vector3(cellWidth * x, -cellHeight * y, depth) :
            new Vector3(cellWidth * y, -cellHeight * x, depth);
    }
}

/// <summary>
/// Stacks its active children from the top down, each as tall as the tallest widget in it.
/// </summary>
public class UITable : MonoBehaviour
{
    public bool repositionNow = false;

    protected void LateUpdate()
    {
        if (repositionNow)
        {
            repositionNow = false;
            Reposition();
        }
    }

    public void Reposition()
    {
        Transform t = transform;
        float y = 0f;
        for (int i = 0; i < t.childCount; i++)
        {
            Transform child = t.GetChild(i);
            if (!child.gameObject.activeSelf)
            {
                continue;
            }
            child.localPosition = new Vector3(0f, -y, child.localPosition.z);
            float height = 0f;
            foreach (UIWidget widget in child.GetComponentsInChildren<UIWidget>())
            {
                height = Mathf.Max(height, widget.height);
            }
            y += height;
        }
    }
}

/// <summary>
/// Scrolls by moving itself; its panel's clip moves the other way, so the clipped area stays put
/// on screen while the content slides under it.
/// </summary>
public class UIScrollView : MonoBehaviour
{
    Vector3 startPosition;

    protected void Awake()
    {
        startPosition = transform.localPosition;
    }

    public void MoveRelative(Vector3 relative)
    {
        transform.localPosition += relative;
        UIPanel panel = GetComponent<UIPanel>();
        if (panel != null)
        {
            Vector4 clip = panel.clipRange;
            clip.x -= relative.x;
            clip.y -= relative.y;
            panel.clipRange = clip;
        }
    }

    /// <summary>
    /// Scrolls back to where the view stood when it was made.
    /// </summary>
    public void ResetPosition()
    {
        MoveRelative(startPosition - transform.localPosition);
    }
}

public class UIDragScrollView : MonoBehaviour
{
    public UIScrollView scrollView;
}
