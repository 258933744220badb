/*
 * Caches special-activity data from the server and relays daily gacha results to listeners. The
 * list query replaces LocalCache.SpecialActivityList wholesale, and the single-activity query
 * replaces or appends one entry by ID in that same list. Both raise SpecialActivityUpdate with no
 * arguments, while the two gacha handlers store nothing and pass the deserialized data as the
 * event's only argument.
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
    public static class SpecialActivityDispatcher
    {
        public static void QuerySpecialActivityList(Message msg)
        {
            List<SpecialActivity> list = SerializationHelper.Deserialize<List<SpecialActivity>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalCache.SpecialActivityList = list;
            ClientNotifier.Instance().NotifyAll(NotifyType.SpecialActivityUpdate, null);
        }

        public static void QuerySpecialActivity(Message msg)
        {
            SpecialActivity activity = SerializationHelper.Deserialize<SpecialActivity>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            // Works on the list set by QuerySpecialActivityList, so that query must come first.
            // Removing matching IDs before adding keeps one entry per SpecialActivityID, with the
            // updated one placed last.
            LocalCache.SpecialActivityList.RemoveAll(sa => sa.SpecialActivityID == activity.SpecialActivityID);
            LocalCache.SpecialActivityList.Add(activity);
            ClientNotifier.Instance().NotifyAll(NotifyType.SpecialActivityUpdate, null);
        }

        public static void QueryDailyGacha(Message msg)
        {
            List<DailyGachaData> data = SerializationHelper.Deserialize<List<DailyGachaData>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            GameEvent e = new GameEvent();
            // The whole list travels as a single event argument; listeners receive the list object
            // itself, not one argument per day.
            e.addArgs(data);
            ClientNotifier.Instance().NotifyAll(NotifyType.SpecialActivityQueryDailyGacha, e);
        }

        public static void DailyGacha(Message msg)
        {
            DailyGachaData data = SerializationHelper.Deserialize<DailyGachaData>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            GameEvent e = new GameEvent();
            e.addArgs(data);
            ClientNotifier.Instance().NotifyAll(NotifyType.SpecialActivityDailyGacha, e);
        }
    }
}
