/*
 * Computes a per-enemy level adjustment that pulls the enemy-minus-player total level gap into a
 * band chosen by floor.
 */
using System.Linq;
using model;
using System;
using UnityEngine;

namespace COTK.Helpers
{
	public static class LevelAdjustHelper
	{
		private static int[] K_min = new int[]{ 0, -40, -35, -30, -25, -20, -20, -15, -15, -10, -5, 0, 5, 10, 15, 20 };
		private static int[] K_max = new int[]{ 0, -20, -20, -15, -15, -10, -10, -5, -5, 0, 0, 5, 10, 15, 20, 25 };
		/// <summary>
		/// Floor clamps to 1..15; e.g. floor 1 and gap 10 clamps to -20, so (-20-10)/3 enemies
		/// gives -10. With no enemies it divides by 1.
		/// </summary>
		public static int AdjustLevel(this int[] myLevels, int[] enemyLevels, int floor)
		{
			int myTotalLevel = 0;
			if (myLevels != null) {
				for (int i = 0; i < myLevels.Length; i++) {
					myTotalLevel += myLevels [i];
				}
			}

			int enemyTotalLevel = 0;
			if (enemyLevels != null) {
				for (int i=0; i<enemyLevels.Length; i++) {
					enemyTotalLevel += enemyLevels [i];
				}
			}

			var kChange = enemyTotalLevel - myTotalLevel;
			floor = Mathf.Clamp (floor, 1, K_min.Length - 1);
			var k = Mathf.Clamp (kChange, K_min [floor], K_max [floor]);

			return (k - kChange) / Math.Max(1, enemyLevels != null ? enemyLevels.Count() : 0);
		}
	}
}
