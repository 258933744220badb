/*
 * UIGrid that sorts its children by their names parsed as integers, and shifts every cell by delta
 * rows, or by delta columns in vertical arrangement.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RecycleGrid : UIGrid {

    public int delta;
	
    public static int SortByID(Transform a, Transform b)
    {
        // Never returns 0: equal names compare as 1. A non-numeric name makes int.Parse throw.
        return int.Parse(a.name) < int.Parse(b.name) ? -1 : 1;
    }

    protected override void Sort(List<Transform> list)
    {
        list.Sort(SortByID);
    }

    protected override Vector3 GetPosition(int x, int y, float depth)
    {
        // delta is added to y. For example, delta 3, y 0 and cellHeight 50 place a horizontal
        // grid's row at -150.
        return arrangement == Arrangement.Horizontal ?
            new Vector3(cellWidth * x,
                -cellHeight * (delta + y), depth) :
                new Vector3(cellWidth * (delta + y),
                -cellHeight * x, depth);
    }
}
