/*
 * Each handler stores one ranking list from the server in its own LocalCache field. It records a
 * refresh time in refreshTimeConfig under a key for that ranking, then notifies listeners with no
 * event arguments. Storing comes before notifying, so listeners read the new list.
 */
using System.Collections.Generic;
using COTK.Helpers;
using model;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK
{
    /// <summary>
    /// 排行榜数据更新
    /// </summary>
    public static class LadderDispatcher
    {
        public static void QueryLadder_Level(Message msg)
        {
            var list = msg.Obj.Get(0).Deserialize<List<LevelLadder>>();
            LocalCache.LevelLadderList = list;
            // The key string identifies this ranking in refreshTimeConfig; each of the other
            // handlers marks its own key.
            GameManager.getInstance().getConfig().refreshTimeConfig.MarkRefreshTime("LevelRank");
            ClientNotifier.Instance().NotifyAll(NotifyType.LadderUpdate_Level, null);
        }

        public static void QueryLadder_Strength(Message msg)
        {
            var list = msg.Obj.Get(0).Deserialize<List<StrengthLadder>>();
            LocalCache.StrengthLadderList = list;
            GameManager.getInstance().getConfig().refreshTimeConfig.MarkRefreshTime("StrengthRank");
            ClientNotifier.Instance().NotifyAll(NotifyType.LadderUpdate_Strength, null);
        }


        public static void QueryLadder_Charge(Message msg)
        {
            // Charge ranking entries deserialize as LevelLadder, the same type used for the level
            // ranking.
            var list = msg.Obj.Get(0).Deserialize<List<LevelLadder>>();
            LocalCache.ChargeLadderList = list;
            GameManager.getInstance().getConfig().refreshTimeConfig.MarkRefreshTime("ChargeRank");
            ClientNotifier.Instance().NotifyAll(NotifyType.LadderUpdate_Charge, null);
        }


        public static void QueryLadder_Consume(Message msg)
        {
            // The consume ranking also deserializes as LevelLadder.
            var list = msg.Obj.Get(0).Deserialize<List<LevelLadder>>();
            LocalCache.ConsumeLadderList = list;
            GameManager.getInstance().getConfig().refreshTimeConfig.MarkRefreshTime("ConsumeRank");
            ClientNotifier.Instance().NotifyAll(NotifyType.LadderUpdate_Consume, null);
        }
    }
}
