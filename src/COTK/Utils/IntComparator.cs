/*
 * Integer comparer that orders values ascending by returning the difference of its two arguments.
 */
using System.Collections.Generic;

namespace COTK.Utils
{
    public class IntComparator : Comparer<int>
    {
        public override int Compare(int x, int y)
        {
            return x - y;
        }
    }
}
