/*
 * Static handlers for item messages read their arguments from the message, look up or change
 * cached data, and broadcast a NotifyType through ClientNotifier with the relevant object as the
 * event argument.
 */
using model;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK
{
    /// <summary>
    /// 道具（法宝）数据更新
    /// </summary>
    public static class ItemDispatcher
    {
        /// <summary>
        /// Equipping appends the deserialized item to the hero's EquipList. An unknown hero id
        /// returns before any notification.
        /// </summary>
        public static void EquipItem(Message msg)
        {
            var heroid = msg.Str.GetGuid(0);
            var funcItem = msg.Obj.Get(0).Deserialize<Item>();

            var myGamer = LocalCache.Gamer;
            var hero = myGamer.GetHero(heroid);
            if (hero == null)
            {
                return;
            }
            hero.Hero.EquipList.Add(funcItem);

            var evt = new GameEvent();
            evt.addArgs(hero);
            evt.addArgs(funcItem);
            ClientNotifier.Instance().NotifyAll(NotifyType.ItemEquip, evt);
        }

        public static void SellItem(Message msg)
        {
            int slotKey = msg.Int.Get(0);
            int itemID = msg.Int.Get(1);

            var myGamer = LocalCache.Gamer;
            // The item is looked up by slot key in the gamer's cached item list and passed to
            // listeners.
            var item = myGamer.ItemList.GetItemBySlotKey(slotKey);

            var evt = new GameEvent();
            evt.addArgs(item);
            ClientNotifier.Instance().NotifyAll(NotifyType.ItemSell, evt);
        }

        public static void ForgeItem(Message msg)
        {
            int resultItemID = msg.Int.Get(0);
            var myGamer = LocalCache.Gamer;
            // The forge result is the ItemSource definition for the resulting item id, taken from
            // SourceCache, not an item instance.
            var forgeResult = SourceCache<ItemSource>.GetSource(resultItemID);

            var evt = new GameEvent();
            evt.addArgs(forgeResult);
            ClientNotifier.Instance().NotifyAll(NotifyType.ItemForge, evt);
        }
    }
}
