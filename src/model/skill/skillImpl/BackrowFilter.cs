/*
 * Picks up to count opposing units that stand on a line collinear with the model's, ahead of it
 * along its forward direction, and within range by grid distance. It orders them farthest first
 * and keeps them as the latest result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using COTK.Helpers;
using COTK.Models;
using UnityEngine;

namespace model.skill.skillImpl
{
	public class BackrowFilter : ShowTargetFilter
	{
		HeroUnitModel model;
		float range;
		int count;

		public BackrowFilter (float range, HeroUnitModel model,int count) : base (true)
		{
			this.model = model;
			this.range = range;
			this.count = count;
		}

		class BattleUnitPair
		{
			public IBattleUnit target;
			public float distance;
		}

		protected override LinkedList<IBattleUnit> doFilter ()
		{
			latestResult.Clear ();
			IEnumerable<IBattleUnit> candidates = from u in GameManager.getInstance().battleManager.GetActiveBattleUnit() 
				where BattleLineHelper.IsCollinear(u.line,model.line) && u.getGameSide() != model.getGameSide()
					select u;
			Vector3 forwardDir = BattleUnitHelpers.GetForwardDirection (model);
			List<BattleUnitPair> sortedCandidates = new List<BattleUnitPair> ();


			foreach (IBattleUnit candidate in candidates) {
				BattleUnitPair pair = new BattleUnitPair ();
				// This is the signed projection onto the forward direction. Units level with or
				// behind the model get a value of 0 or less and are dropped below.
				pair.distance = Vector3.Dot (candidate.getPosition()- model.getPosition (), forwardDir);
				pair.target = candidate;
				float d = BattleUnitHelpers.GetDistanceInGrid (candidate, model);
				if (pair.distance > 0 && d <= range) {
					sortedCandidates.Add (pair);
				}
			}

			// Sorts by descending projection. Example: candidates with projections 1, 2 and 3 and
			// a count of 2 give the units at 3 and 2.
			sortedCandidates.Sort ((BattleUnitPair u, BattleUnitPair v) => {
				return u.distance > v.distance ? -1 : (u.distance == v.distance) ? 0 : 1;
			});

			int num = Math.Min (count, sortedCandidates.Count);
			LinkedList<IBattleUnit> result = new LinkedList<IBattleUnit> ();
			for (int i = 0; i < num; i++) {
				result.AddLast (sortedCandidates[i].target);
			}
			latestResult = result;
			return result;
		}
	}
}
