/*
 * Updates the cached tower state from server replies and tells listeners what changed. Entering,
 * resetting and finishing a battle each replace gamer.TowerData with the server's copy, and
 * opening a chest overwrites only CurrentRewardFloor. Entering a battle converts the BattleInfo
 * into LocalCache.battleData for the fight. Each handler raises its own notification type, and the
 * finish handler reports through BattleCommited with the win flag as its argument.
 */
using System.Collections.Generic;
using COTK;
using UnityEngine;
using COTK.Helpers;
using CYMEZO.Models;
using CYMEZO.Game;
using model;
using DrasaNia.Framework;
using CYMEZO.Client;

namespace COTK
{
    public static class TowerDispatcher
    {
        public static void EnterTower(Message msg)
        {
            GamerTowerData gtd = SerializationHelper.Deserialize<GamerTowerData>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            gamer.TowerData = gtd;
            ClientNotifier.Instance().NotifyAll(NotifyType.TowerEnter, null);
        }

        public static void EnterTowerBattle(Message msg)
        {
            BattleInfo battleInfo = SerializationHelper.Deserialize<BattleInfo>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            // Only the battle cache changes here; TowerData keeps whatever EnterTower or
            // ResetTower last stored.
            LocalCache.battleData = BattleInfoHelper.TransformTo(battleInfo);
            ClientNotifier.Instance().NotifyAll(NotifyType.TowerBattleEnter, null);
        }

        public static void ResetTower(Message msg)
        {
            GamerTowerData gtd = SerializationHelper.Deserialize<GamerTowerData>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            gamer.TowerData = gtd;
            ClientNotifier.Instance().NotifyAll(NotifyType.TowerReset, null);
        }

        public static void OpenTowerChest(Message msg)
        {
            int currentRewardFloor = CollectionHelper.Get<int>(msg.Int, 0);
            List<Item> itemList = SerializationHelper.Deserialize<List<Item>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            List<GameValue> valueList = SerializationHelper.Deserialize<List<GameValue>>(CollectionHelper.Get<byte[]>(msg.Obj, 1));
            LocalGamer gamer = LocalCache.Gamer;
            // Needs TowerData from an earlier EnterTower, ResetTower or FinishTowerBattle. The
            // rewards are not added to the gamer here; they go to listeners in the event, items
            // first and then values.
            gamer.TowerData.CurrentRewardFloor = currentRewardFloor;
            GameEvent e = new GameEvent();
            e.addArgs(itemList);
            e.addArgs(valueList);
            ClientNotifier.Instance().NotifyAll(NotifyType.TowerOpenChest, e);
        }

        public static void FinishTowerBattle(Message msg)
        {
            bool success = CollectionHelper.Get<bool>(msg.Bool, 0);
            GamerTowerData gtd = SerializationHelper.Deserialize<GamerTowerData>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            // The tower data is replaced before the notification, so BattleCommited listeners
            // already see the post-battle state.
            gamer.TowerData = gtd;
            GameEvent e = new GameEvent();
            e.addArgs(success);
            ClientNotifier.Instance().NotifyAll(NotifyType.BattleCommited, e);
        }
    }
}
