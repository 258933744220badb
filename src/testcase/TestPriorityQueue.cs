/*
 * Exercises PriorityQueue<int> as a min-first queue: each Remove must return the smallest element
 * held and lower Count by one, with duplicates returned separately.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;
using UUnit;
using utils;

namespace testcase
{
	using ProtoBuf;
	using UnityEngine;
	using UUnit;
	using utils;

	public class TestPriorityQueue : UUnitTestCase
	{
		[UUnitTest]
		public void testPriorityQueue() {
			PriorityQueue<int> queue = new PriorityQueue<int>();
			queue.Add(5);
			queue.Add(1);
			queue.Add(82);
			queue.Add(3);
			queue.Add(7);
			queue.Add(13);
			UUnitAssert.True(queue.Remove() == 1);
			UUnitAssert.True(queue.Count == 5);
			queue.Add(4);
			queue.Add(10000);
			UUnitAssert.True(queue.Remove() == 3);
			UUnitAssert.True(queue.Count == 6);
			// A second 5 joins the one left from the start, so the next two removals both return
			// 5; the drain then logs 7, 13, 76, 82, 100 and 10000.
			queue.Add(5);
			UUnitAssert.True(queue.Remove() == 4);
			UUnitAssert.True(queue.Count == 6);
			queue.Add(100);
			UUnitAssert.True(queue.Remove() == 5);
			UUnitAssert.True(queue.Count == 6);
			queue.Add(76);
			UUnitAssert.True(queue.Remove() == 5);
			UUnitAssert.True(queue.Count == 6);

			while (queue.Count > 0) {
				Debug.Log(queue.Remove());
			}
		}
	}
}
