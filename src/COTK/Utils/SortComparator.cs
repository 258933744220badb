/*
 * Orders items by a key that the selector takes from each item, ascending unless descending is
 * set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace COTK.Utils
{
	public class SortComparator<T, TResult> : IComparer<T> where TResult : IComparable
	{
		
		Func<T, TResult> selector;
		
		bool descending;
		
		public SortComparator(Func<T, TResult> selector, bool descending = false)
		{	
			this.selector = selector;
			this.descending = descending;
		}

		public int Compare (T x, T y)
		{
			// Descending negates the result: for keys 3 and 5, ascending puts 3 first and
			// descending puts 5 first.
			if(!descending) return selector(x).CompareTo( selector(y) ); 
			else return -selector(x).CompareTo( selector(y) ); 
		}
	}
	
	
}
