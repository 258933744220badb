using UnityEngine;

/// <summary>
/// Keeps one child of this grid centered, moving the grid so the child sits at its origin.
/// Recenter centers target when one is set; with isCenterNext it steps once from the current
/// child, to the next for dir 1 and to the previous for dir 2. onFinished runs after each
/// centering except CenterObjectByIndexImm.
/// </summary>
public class UICenterOnChildNext : MonoBehaviour
{
    public delegate void OnFinished();

    public OnFinished onFinished;
    public GameObject target;
    public bool isCenterNext = false;
    public int dir = 1;

    protected GameObject mCenteredObject;
    protected int centerIndex = 0;

    public GameObject centeredObject
    {
        get { return mCenteredObject; }
    }

    public int getCenterIndex()
    {
        return centerIndex;
    }

    public void Recenter()
    {
        if (target != null)
        {
            int index = indexOf(target.transform);
            target = null;
            if (index >= 0)
            {
                CenterObjectByIndex(index);
                return;
            }
        }
        if (isCenterNext)
        {
            isCenterNext = false;
            CenterObjectByIndex(dir == 2 ? centerIndex - 1 : centerIndex + 1);
            return;
        }
        CenterObjectByIndex(centerIndex);
    }

    public void CenterObjectByIndex(int index)
    {
        if (center(index) && onFinished != null)
        {
            onFinished();
        }
    }

    public void CenterObjectByIndexImm(int index)
    {
        center(index);
    }

    protected bool center(int index)
    {
        if (transform.childCount == 0)
        {
            return false;
        }
        centerIndex = Mathf.Clamp(index, 0, transform.childCount - 1);
        Transform child = transform.GetChild(centerIndex);
        mCenteredObject = child.gameObject;
        transform.localPosition = -child.localPosition;
        return true;
    }

    protected int indexOf(Transform child)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i) == child)
            {
                return i;
            }
        }
        return -1;
    }
}
