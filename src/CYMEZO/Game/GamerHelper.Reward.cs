using System;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public static class RewardHelper
    {
        /// <summary>
        /// Returns a new Reward that copies each value entry and clones each reward item, so later
        /// changes to the copy do not touch the source. A null source gives null.
        /// </summary>
        public static Reward ToReward(this IReward reward, bool isDirectReward = true)
        {
            if (reward == null) { return null; }

            var r = new Reward { RewardID = reward.RewardID, IsDirect = isDirectReward };
            foreach (var gameValue in reward.RewardValueList)
            {
                r.RewardValueList.Add(new GameValue { Type = gameValue.Type, Value = gameValue.Value });
            }
            foreach (var item in reward.RewardItemList)
            {
                r.RewardItemList.Add(item.Clone());
            }
            return r;
        }
    }
}
