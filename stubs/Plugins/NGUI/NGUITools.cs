// Stand-in for NGUI: NGUITools, helpers to add UI children and to find components up the hierarchy.
using UnityEngine;

public static class NGUITools
{
    /// <summary>
    /// Makes a copy of prefab under parent, at the parent's origin with no rotation and unit
    /// scale, on the parent's layer.
    /// </summary>
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab) as GameObject;
        if (go != null && parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
            go.layer = parent.layer;
        }
        return go;
    }

    /// <summary>
    /// Tells the widgets and panels on go and under it that their parent changed, so they are
    /// laid out again.
    /// </summary>
    public static void MarkParentAsChanged(GameObject go)
    {
        foreach (UIRect rect in go.GetComponentsInChildren<UIRect>())
        {
            rect.Invalidate(false);
        }
    }

    /// <summary>
    /// The first T on go or on one of its parents, or null.
    /// </summary>
    public static T FindInParents<T>(GameObject go) where T : Component
    {
        if (go == null)
        {
            return null;
        }
        for (Transform t = go.transform; t != null; t = t.parent)
        {
            T comp = t.GetComponent<T>();
            if (comp != null)
            {
                return comp;
            }
        }
        return null;
    }
}
