/*
 * Comparer that sorts false ahead of true, returning 0 for equal values and ±1 otherwise.
 */
using System.Collections.Generic;

namespace COTK.Utils
{
	// 定义自己的比较器  
	public class BoolComparator : Comparer<bool>
	{
		// true -> 1
		// false -> 0
		public override int Compare(bool x, bool y) {
			int ix = x ? 1 : 0;
			int iy = y ? 1 : 0;

			return ix > iy ? 1 : ix == iy ? 0 : -1;
		}
	
	}

}
