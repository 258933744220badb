/*
 * Battle-unit queries used during combat: facing by game side, nearest enemy or ally searches over
 * the battle manager's active units, grid distance and attack-range tests through the path finder,
 * collider overlap, and counts over a unit grid. It also spreads cloned campaign loot over a list
 * of units at random.
 */
using model;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using pathfinder;
using CYMEZO.Game;
using System;
using COTK.Models;

namespace COTK.Helpers
{
	
	public static class BattleUnitHelpers
	{
		/// <summary>
		/// Attackers face +x and defenders -x; any other side, or a null owner, gives a zero
		/// vector.
		/// </summary>
		public static Vector3 GetForwardDirection(this IBattleUnit owner)
		{
			if (owner != null) {
				if (owner.getGameSide () == GameSide.attacker)
					return Vector3.right;
				if (owner.getGameSide () == GameSide.defencer)
					return Vector3.left;
			}
			return Vector3.zero;
		}

		/// <summary>
		/// Returns [row, column] of the first living unit on the ALL line, scanning row by row, or
		/// null when there is none.
		/// </summary>
		public static int[] GetBossPosition(this IBattleUnit[,] units)
		{
			for (int i = 0; i < units.GetLength(0); i++) {
				for (int j = 0; j < units.GetLength(1); j++) {
					if (units != null && units [i, j] != null && units [i, j].line == BattleLine.ALL && units [i, j].getHP () > 0) {
						return new int[] {i, j};
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Distance is the offset projected onto the forward axis, so enemies behind are skipped;
		/// e.g. an attacker at x=2 picks an enemy at x=5 (distance 3) over one at x=1 (distance
		/// -1).
		/// </summary>
		public static IBattleUnit FindNearestObstacle(this IBattleUnit owner)
		{
			IBattleUnit target = null;
			float min = float.MaxValue;
			Vector3 forwardDirection = owner.GetForwardDirection ();
			BattleLine myLine = owner.line;
			// A middle-line owner also considers enemies on the ALL line.
			if (owner.line == BattleLine.MIDDLE)
				myLine = BattleLine.ALL;
			var list = GameManager.getInstance().battleManager.GetActiveBattleUnit();
			foreach (var unit in list.Where(u => u.getGameSide() != owner.getGameSide() && (u.line == owner.line || u.line == myLine))) {
				float distance = Vector3.Dot (unit.getPosition () - owner.getPosition (), forwardDirection);
				if (Mathf.Abs (distance) < min && distance >= 0) {
					min = distance;
					target = unit;
				}
			}
			return target;
		}

		/// <summary>
		/// Uses straight-line distance in any direction, so enemies behind the owner also qualify.
		/// </summary>
		public static IBattleUnit FindNearestTarget(this IBattleUnit owner, List<IMatcher> matcher = null)
		{
			IBattleUnit target = null;
			float min = float.MaxValue;
			Vector3 forwardDirection = owner.GetForwardDirection ();
			var list = GameManager.getInstance().battleManager.GetActiveBattleUnit();
			foreach (var unit in list.Where(u => u.getGameSide() != owner.getGameSide() && BattleLineHelper.IsCollinear(u.line, owner.line))) {
				float distance = (unit.getPosition () - owner.getPosition ()).magnitude;
				if (Mathf.Abs (distance) < min && distance >= 0) {
					min = distance;
					target = unit;
				}
			}
			return target;
		}

		/// <summary>
		/// Only allies strictly ahead count; with a zero axis nothing is ahead, so null is
		/// returned.
		/// </summary>
		public static IBattleUnit FindNearestAlliance(this IBattleUnit owner)
		{
			IBattleUnit target = null;
			float min = float.MaxValue;
			Vector3 forwardDirection = owner.GetForwardDirection ();

			var list = GameManager.getInstance().battleManager.GetActiveBattleUnit();
			foreach (var unit in list.Where(u => u.getGameSide() == owner.getGameSide() && BattleLineHelper.IsCollinear(u.line, owner.line))) {
				float distance = Vector3.Dot (unit.getPosition () - owner.getPosition (), forwardDirection);
				if (distance < min && distance > 0) {
					min = distance;
					target = unit;
				}
			}
			return target;
		}

		/// <summary>
		/// E.g. grid points (1,1) and (4,5) are 5 apart.
		/// </summary>
		public static float GetDistanceInGrid(this IBattleUnit owner, IBattleUnit target)
		{
			float[] p1 = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());
			float[] p2 = GameManager.getInstance().getPathFinder().Vector2Point(target.getPosition());
			float distance = DistanceUtils.GetDistance(p1, p2);
			return distance;
		}

		/// <summary>
		/// Takes the larger grid-axis gap minus the target's radius and compares it with range + 2,
		/// plus 3.5 more if either unit is on ALL; e.g. range 3, gaps 6 and 2, radius 1 gives 5
		/// &lt;= 5. Overlapping colliders also count as in range.
		/// </summary>
		public static bool IsTargetInRange(this IBattleUnit owner, IBattleUnit target)
		{
			if (target != null) {
				float attackRange = owner.attackRange;
				attackRange += 2.0f;
				// 增加攻击范围修正
				if(target.line == BattleLine.ALL || owner.line == BattleLine.ALL)
				{
					attackRange += 3.5f;
				}
				float[] p1 = GameManager.getInstance().getPathFinder().Vector2Point(owner.getPosition());
				float[] p2 = GameManager.getInstance().getPathFinder().Vector2Point(target.getPosition());
				float dx = Mathf.Abs( p1[0] - p2[0]);
				float dy = Mathf.Abs( p1[1] - p2[1]);
				float maxD = Mathf.Max(dx, dy) - target.getBattleUnitRenderer().GetRadius();
				return (maxD <= attackRange) || owner.IsCollideWith(target);
			}
			return false;
		}
		
		/// <summary>
		/// Missing roots or colliders count as no collision.
		/// </summary>
		public static bool IsCollideWith(this IBattleUnit owner, IBattleUnit target)
		{
			var root1 = owner.getRoot ();
			var root2 = target.getRoot ();
			if(root1 != null && root2 != null && root1.GetComponent<Collider>() != null && root2.GetComponent<Collider>() != null)
			{
				return root1.GetComponent<Collider>().bounds.Intersects( root2.GetComponent<Collider>().bounds );
			}
			return false;
		}

		public static int GetAliveCount(this IBattleUnit[,] units)
		{
			int alive = 0;
			for (int i = 0; i < units.GetLength (0); i++) {
				for (int j = 0; j < units.GetLength (1); j++) {
					if (units [i, j] != null && units [i, j].getHP () > 0)
						alive++;
				}
			}
			return alive;
		}

		/// <summary>
		/// Each loot clone goes to a randomly chosen unit, so one unit may get several and others
		/// none; nothing happens without a hero drop list.
		/// </summary>
		public static void AssignLoot(this List<UnitData> units, List<Item> itemLoot, CampaignSource campSource)
		{
			if (campSource.HeroDropList != null) {
				List<ItemDrop> heroProbability = campSource.HeroDropList.ToList ();
				List<Item> lootItemList = new List<Item> ();
				foreach (var item in itemLoot) {
					lootItemList.Add (ItemHelper.Clone (item));
				}
				foreach (var var in heroProbability) {
					if (!string.IsNullOrEmpty (var.Var)) {
						var dropInfo = ParseDropInfo (var.Var);
					}
				}
				// The cast applies before the multiply, so calls within the same whole second of
				// game time share a seed.
				System.Random rand = new System.Random((int)Time.time * 10);
				// The index is Count times a value in [0,1), so it runs from 0 to Count-1.
				lootItemList.ForEach (u => CYMEZO.Game.ItemHelper.AddItem (units [(int)(units.Count * rand.NextDouble ())].loot, u, null));
			}
		}

		private class DropInfo
		{
			public int sceneID;
			public int MobID;
		}
		/// <summary>
		/// E.g. "12:34" gives sceneID 12 and MobID 34; any other number of parts gives null, and
		/// non-numeric parts make int.Parse throw.
		/// </summary>
		private static DropInfo ParseDropInfo(string dropStr)
		{
			string[] parts = dropStr.Split (new string[]{ ":" }, StringSplitOptions.None);
			if (parts.Length == 2) {
				int[] results = new int[2];
				results [0] = int.Parse (parts [0]);
				results [1] = int.Parse (parts [1]);
				return new DropInfo () {
					sceneID = results [0],
					MobID = results [1]
				};
			}
			return null;
		}

		public static void AddEquipmentAttributes(this HeroUnitModel model, List<Item> equipments)
		{
			if (equipments != null) {
				foreach (Item item in equipments) {

				}
			}
		}
	}
}
