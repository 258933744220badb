/*
 * Pairs a reward with the first cached RewardSource sharing its RewardID, or the default value if
 * none matches.
 */
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

public struct RewardDataItem
{
	public Reward reward;

	public RewardSource source;

	public RewardDataItem(Reward reward)
	{
		this.reward = reward;
		this.source = Enumerable.ToList<RewardSource>(SourceCache<RewardSource>.GetSourceList()).Find((RewardSource r) => r.RewardID == reward.RewardID);
	}
}
