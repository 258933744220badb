/*
 * Holds one ranking entry for a special activity together with its rank.
 */
using UnityEngine;
using CYMEZO.Game;
namespace view.ui{
	public class SpecialActivityRankData {
		/**活动排行信息*/
		public SpecialActivityRanking SpRanking;
		/**排名*/
		public int Rank;
		public SpecialActivityRankData (SpecialActivityRanking SpRanking, int Rank) {
			this.SpRanking = SpRanking;
			this.Rank = Rank;
		}
	}
}
