using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A scrolling list that keeps cells only for the lines in view. Items are laid out lineCount
/// to a line; as the list moves, cells of lines that leave the view go back to their pool and
/// the transform function (CacheSelector) turns each newly shown item into a cell taken from
/// the pools. Init fills pool i with cacheCount copies of cachePrefabs[i].
/// </summary>
public class RecycleList : MonoBehaviour
{
    public GameObject[] cachePrefabs;
    public int cacheCount = 20;
    public int lineCount = 1;
    public int showLines = 5;
    public float cellWidth = 100f;
    public float cellHeight = 100f;

    protected Queue<GameObject>[] caches;
    protected CacheSelector transformFunction;
    protected IList content;
    protected int firstLine = 0;
    protected List<GameObject> shownCells = new List<GameObject>();
    protected List<int> shownCacheIdx = new List<int>();

    public void Init()
    {
        if (caches != null)
        {
            return;
        }
        int poolCount = cachePrefabs != null && cachePrefabs.Length > 0 ? cachePrefabs.Length : 1;
        caches = new Queue<GameObject>[poolCount];
        for (int i = 0; i < poolCount; i++)
        {
            caches[i] = new Queue<GameObject>();
            if (cachePrefabs == null || i >= cachePrefabs.Length || cachePrefabs[i] == null)
            {
                continue;
            }
            for (int j = 0; j < cacheCount; j++)
            {
                GameObject cell = Instantiate(cachePrefabs[i]) as GameObject;
                cell.transform.parent = transform;
                cell.transform.localScale = Vector3.one;
                cell.SetActive(false);
                caches[i].Enqueue(cell);
            }
        }
    }

    public void setTransformFunction(CacheSelector transformFunction)
    {
        this.transformFunction = transformFunction;
    }

    /// <summary>
    /// Shows a new item list from its first line.
    /// </summary>
    public void setContent<T>(List<T> content)
    {
        Init();
        this.content = content;
        firstLine = 0;
        refresh();
    }

    public RecycleListPosition GetCurrentPosition()
    {
        return new RecycleListPosition(firstLine);
    }

    public void SetPosition(RecycleListPosition position)
    {
        if (position == null)
        {
            return;
        }
        firstLine = Mathf.Clamp(position.firstLine, 0, Mathf.Max(0, totalLines() - 1));
        transform.localPosition = new Vector3(transform.localPosition.x, firstLine * cellHeight, transform.localPosition.z);
        refresh();
    }

    void Update()
    {
        // The scroll view moves the list up, so its height over the start counts the lines
        // scrolled past.
        if (content == null || cellHeight <= 0)
        {
            return;
        }
        int line = Mathf.Clamp(Mathf.FloorToInt(transform.localPosition.y / cellHeight), 0, Mathf.Max(0, totalLines() - 1));
        if (line != firstLine)
        {
            firstLine = line;
            refresh();
        }
    }

    protected int totalLines()
    {
        if (content == null || lineCount <= 0)
        {
            return 0;
        }
        return (content.Count + lineCount - 1) / lineCount;
    }

    protected void refresh()
    {
        for (int i = 0; i < shownCells.Count; i++)
        {
            GameObject cell = shownCells[i];
            if (cell != null)
            {
                cell.SetActive(false);
                cell.name = "pooled";
                caches[shownCacheIdx[i]].Enqueue(cell);
            }
        }
        shownCells.Clear();
        shownCacheIdx.Clear();
        if (content == null || transformFunction == null)
        {
            return;
        }
        int end = Mathf.Min(content.Count, (firstLine + showLines) * lineCount);
        for (int i = firstLine * lineCount; i < end; i++)
        {
            int cacheIdx;
            GameObject cell = transformFunction(content[i], caches, out cacheIdx);
            if (cell == null)
            {
                continue;
            }
            cell.transform.parent = transform;
            // Named by its item's place in the list (a pooled cell is unnamed), so a tap names the cell it means.
            cell.name = "cell" + i;
            cell.transform.localPosition = new Vector3((i % lineCount) * cellWidth, -(i / lineCount) * cellHeight, 0f);
            cell.SetActive(true);
            shownCells.Add(cell);
            shownCacheIdx.Add(cacheIdx);
        }
    }
}
