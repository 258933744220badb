/*
 * Keeps the cached gamer's black list in step with the server. A query replaces the whole list; a
 * change either appends one SocialGamer or removes every entry with its GamerID, depending on the
 * Bool flag. Both handlers raise BlackListUpdate with no arguments.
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

public static class SocialDispatcher
{
    public static void QueryBlackList(Message msg)
    {
        List<SocialGamer> blackList = SerializationHelper.Deserialize<List<SocialGamer>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
        LocalGamer gamer = LocalCache.Gamer;
        gamer.BlackList = blackList;

        ClientNotifier.Instance().NotifyAll(NotifyType.BlackListUpdate, null);
    }

    public static void ChangeBlackList(Message msg)
    {
        SocialGamer target = SerializationHelper.Deserialize<SocialGamer>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
        bool add = CollectionHelper.Get<bool>(msg.Bool, 0);
        if (add)
        {
            // Adding does not check for an existing entry, so the same GamerID can appear twice; a
            // later removal clears every copy.
            LocalCache.Gamer.BlackList.Add(target);
        }
        else
        {
            LocalCache.Gamer.BlackList.RemoveAll(sg => sg.GamerID == target.GamerID);
        }

        ClientNotifier.Instance().NotifyAll(NotifyType.BlackListUpdate, null);
    }
}
