/*
 * Keeps the pending daily reward list and notifies observers each time it is replaced. On claim it
 * sends request 273 and empties the list.
 */
using System.Collections.Generic;

namespace model.dailypresent
{
	public class DailyPresent : IObservable<GameEvent> {
		private List<ResourceCost> rewards;

		public DailyPresent(){
			rewards = new List<ResourceCost>();
		}

		public bool hasPresent(){
			return rewards != null&&rewards.Count>0;
		}

		public void updateReward(List<ResourceCost> rewards)
		{
			this.rewards = rewards;
			NotifyAll(new GameEvent(EventConstants.EVT_PRESENTUPDATE));
		}

		/// <summary>
		/// Clears the same list object that updateReward stored, so a caller still holding that
		/// list sees it emptied too.
		/// </summary>
		public void receiveReward()
		{
			ClientHelper.SendRequest (273, new object[]{});
			rewards.Clear ();
		}
	}
}
