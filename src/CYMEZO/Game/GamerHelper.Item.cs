/*
 * Extension helpers over item lists in which a null entry stands for an empty slot and each item
 * carries a SlotKey. Adding first tops up matching stacks (same ItemID and tradable flag) and then
 * appends new stacks. Removing drains stacks in list order and drops the ones that become empty.
 * Optional track lists collect each item that was touched, so callers can report changes. The
 * IsFull variants estimate how many slots are needed from stack capacity and count only null
 * entries as free.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public static class ItemHelper
    {
        #region Method - Get Item

            public static List<Item>  GetItemList(this GamerItemData itemData, ItemContainerType containerType = ItemContainerType.Bag)
            { 
                var list = new List<Item>();
                switch (containerType)
                {
                }
                return list;
            }

            public static List<Item> GetItemList(List<Reagent> reagentList, int number = 1)
            {
                var list = new List<Item>();
                foreach (var reagent in reagentList)
                {
                    // Each reagent amount is multiplied by the batch number, and then equal items
                    // are merged into as few stacks as possible.
                    list.Add(new Item(reagent.ItemID, reagent.Number * number));
                }
                return list.StackItems();
            }

            public static List<Item> GetItemList(this Gamer gamer, List<int> slotKeyList)
            {
                var list = new List<Item>();
                foreach (var slotKey in slotKeyList)
                {
                    // An unknown slot key adds a null entry, so the result keeps one element per
                    // requested key.
                    list.Add(gamer.GetItem(slotKey));
                }
                return list;
            }

            public static Item GetItem(this Gamer gamer, int slotKey)
            {
                return gamer.ItemData.ItemList.GetItemBySlotKey(slotKey);
            }

            public static Item GetItem(this List<Item> list, int itemID)
            {
                return list.Find(c => c != null && c.ItemID == itemID);
            }

            public static Item GetItemBySlotKey(this List<Item> list, int slotKey)
            {
                return list.FirstOrDefault(s => s != null && s.SlotKey == slotKey);
            }

            public static List<Item> GetAll(this List<Item> list)
            {
                return list.FindAll(c => c != null);
            }

            public static List<Item> GetAll(this List<Item> list, Predicate<Item> pred)
            {
                return list.GetAll().FindAll(pred);
            }

        #endregion

        #region Method - Add Item

            /// <summary>
            /// Puts newItem into the list and changes newItem.Number as it goes. Existing stacks in
            /// the slot-key range are filled first. Whatever is left is split into new stacks of at
            /// most MaxStackNumber, and each is appended with a fresh slot key.
            /// </summary>
            public static void AddItem(this List<Item> list, Item newItem, List<Item> trackItemList = null, int slotKeyFrom = -1, int slotKeyTo = -1)
            {
                if (slotKeyFrom == -1) { slotKeyFrom = 0; }
                // By default every slot key is in range: keys may run past the list's count after removals.
                if (slotKeyTo == -1) { slotKeyTo = int.MaxValue; }

                // Only stacks with the same tradable flag may merge, so tradable and untradable
                // copies of one item stay apart.
                var stackList = list.GetAll(i => i.ItemID == newItem.ItemID && i.IsTradable == newItem.IsTradable && i.SlotKey >= slotKeyFrom && i.SlotKey <= slotKeyTo);
                if (newItem.Data.IsStackable)
                {
                    foreach (var item in stackList)
                    {
                        item.Stack(newItem, trackItemList);
                        // Once all of newItem has gone into existing stacks, no new slot is used.
                        if (newItem.Number <= 0) { return; }
                    }
                }

                // The loop count comes from the amount left over after stacking, not from the
                // original amount.
                var loopCount = MathHelper.DivideMore(newItem.Number, newItem.Data.MaxStackNumber);
                for (var i = 0; i < loopCount; i++)
                {
                    var number = MathHelper.GetBetween(newItem.Number, 0, newItem.Data.MaxStackNumber);
                    // Cloning with isSplit takes the cloned amount off newItem, so each pass works
                    // on what is left.
                    var item = newItem.Clone(number, true);
                    var success = list.AddItemToList(item, trackItemList);
                    if (!success) { break; }
                }
            }

            private static bool AddItemToList(this List<Item> list, Item item, List<Item> trackItemList = null)
            {
                // The new slot key is one past the highest existing key, not the first free null
                // slot. A list with no item starts at 0.
                int slotKey = list.Any(i => i != null) ? list.Where(i => i != null).Select(i => i.SlotKey).Max() + 1 : 0;

                // If the highest key is int.MaxValue, adding one wraps to a negative number, and
                // the add stops there.
                if (slotKey < 0) return false;
                if (item != null) item.SlotKey = slotKey;
                list.Add(item);

                if (trackItemList != null) trackItemList.Add(item);

                return true;
            }

        #endregion

        #region Method - Remove Item

            /// <summary>
            /// Takes up to number units of itemID from matching stacks in list order. For each
            /// stack it touched, it records a copy holding the amount actually taken.
            /// </summary>
            public static void RemoveItem(this List<Item> list, int itemID, int number, ref List<Item> trackItemList)
            {
                // FindAll returns a separate list, so removing emptied stacks from list inside the
                // loop does not disturb this enumeration.
                var findlist = list.FindAll(c => c != null && c.ItemID == itemID);
                foreach (var item in findlist)
                {
                    if (number <= 0) break;

                    // The record keeps the original slot key, so a change report can point at the
                    // slot that was drained.
                    var newItem = item.Clone(isSplit: false, slotKey: item.SlotKey);
                    newItem.Number = list.RemoveItem(item, number);
                    trackItemList.Add(newItem);
                    // If the stacks hold less than number, the loop simply ends with the remainder
                    // not taken.
                    number -= newItem.Number;
                }
            }

            public static int RemoveItem(this List<Item> list, Item item, int number)
            {
                // The request is capped at the stack's size. A stack of 5 asked for 8 gives up 5
                // and returns 5.
                number = MathHelper.GetBetween(number, 0, item.Number);
                item.Number -= number;

                if (item.Number <= 0)
                {
                    // An emptied stack is taken out of the list by its slot key instead of being
                    // left with a count of zero.
                    list.RemoveItem(item.SlotKey);
                }

                return number;
            }

            public static void RemoveItem(this List<Item> list, int slotKey)
            {
                // Removes every non-null entry with this key. Null slots are kept.
                list.RemoveAll(i => i != null && i.SlotKey == slotKey);
            }

        #endregion

        #region Method - Stack Items

            /// <summary>
            /// Builds a new list in which each incoming item is first poured into the earliest
            /// matching stack that is not full, and any remainder is appended as its own entry. The
            /// input items are changed and reused, not copied. With a max stack of 10, inputs of 7
            /// and 6 become [10, 3].
            /// </summary>
            public static List<Item> StackItems(this List<Item> itemList)
            {
                var newItemList = new List<Item>();
                foreach (var newItem in itemList)
                {
                    var item = newItemList.Find(i => i != null && i.ItemID == newItem.ItemID && i.IsTradable == newItem.IsTradable && !i.IsMaxStack);
                    if (item != null)
                    {
                        item.Stack(newItem);
                    }

                    if (newItem.Number > 0)
                    {
                        newItemList.Add(newItem);
                    }
                }

                return newItemList;
            }

            private static void Stack(this Item item, Item newItem, List<Item> trackItemList = null)
            {
                // Moves as much as the stack has room for. A stack of 8 with max 10 takes 2 out of
                // an incoming 5, leaving 3 in newItem.
                var stackNumber = MathHelper.GetBetween(newItem.Number, 0, item.Data.MaxStackNumber - item.Number);
                if(stackNumber == 0) return;

                item.Number += stackNumber;
                newItem.Number -= stackNumber;

                // Only the receiving stack is recorded. The shrunken newItem is not.
                if (trackItemList != null) trackItemList.Add(item);
            }

        #endregion

        #region Method - Get Item Status

            public static bool HasSlotKey(this List<Item> list, int slotKey)
            {
                return list.Has(c => c != null && c.SlotKey == slotKey);
            }

            public static bool Has(this List<Item> list, int itemID)
            {
                return list.Has(t => t != null && t.ItemID == itemID);
            }

            public static bool IsFull(this List<Item> list)
            {
                // A list counts as full when no null entry, and so no empty slot, is left.
                return !list.Has(c => c == null);
            }

            public static bool IsFull(this List<Item> list, int number)
            {
                var count = list.Count(c => c == null);
                // True when there are fewer empty slots than number.
                return count < number;
            }

            public static bool IsFull(this List<Item> list, Item item)
            {
                return list.IsFull(new List<Item> { item });
            }

            /// <summary>
            /// Estimates how many empty slots newItems would need after filling matching stacks,
            /// and reports full when that is more than the null entries available. With a max stack
            /// of 10, two existing stacks holding 15 leave room for 5, so 12 incoming units need 7,
            /// which is one new slot.
            /// </summary>
            public static bool IsFull(this List<Item> list, List<Item> newItems)
            {
                var notUseCount = list.Count(c => c == null);

                var summaryTable = new Dictionary<int, int>();
                foreach (var t in newItems)
                {
                    // Items without source data are ignored and need no slot.
                    if (t.Data == null) continue;
                    if (summaryTable.ContainsKey(t.ItemID))
                    {
                        // A later entry with the same ItemID adds its full amount, with no stack
                        // room taken off it.
                        summaryTable[t.ItemID] += t.Number;
                    }
                    else
                    {
                        var needNumber = t.Number;
                        if (t.Data.IsStackable)
                        {
                            var items = list.GetAll().FindAll(c => c.ItemID == t.ItemID && c.IsTradable == t.IsTradable);
                            // Free room is the capacity of the matching stacks minus what they
                            // hold.
                            var surplusNumber = items.Count * t.Data.MaxStackNumber - items.Sum(c => c.Number);
                            needNumber -= surplusNumber;
                        }
                        summaryTable.Add(t.ItemID, needNumber);
                    }
                }

                var totalCount = 0;
                foreach (var n in summaryTable)
                {
                    // Amounts that fit completely into existing stacks need no new slot.
                    if (n.Value <= 0) continue;

                    var item = newItems.Find(c => c.ItemID == n.Key);
                    if (item.Data.IsStackable)
                    {
                        var x = Convert.ToDouble(n.Value) / Convert.ToDouble(item.Data.MaxStackNumber);
                        // The rounding up counts a partly filled new stack as a whole slot: 7 / 10
                        // gives 1, and 21 / 10 gives 3.
                        totalCount += Convert.ToInt32(Math.Ceiling(x));
                    }
                    else { totalCount += n.Value; }
                }

                return totalCount > notUseCount;
            }

            public static int Count(this List<Item> list, int itemID)
            {
                // Sums the amounts across all stacks of the item. Null slots are skipped.
                return list.GetAll().Where(b => b.ItemID == itemID).Sum(d => d.Number);
            }

            /// <summary>
            /// A number of -1, or one larger than the source holds, copies the whole amount. When
            /// isSplit is true, the cloned amount is taken off the source, so the source and the
            /// clone together keep the original total. The clone's SlotKey is -1 unless one is
            /// given.
            /// </summary>
            public static Item Clone(this Item item, int number = -1, bool isSplit = false, int slotKey = -1)
            {
                var clone = new Item
                {
                    SlotKey = slotKey,
                    ItemID = item.ItemID,
                    Number = number == -1 || number > item.Number ? item.Number : number,
                    HeroLevel = item.HeroLevel,
                    HeroRank = item.HeroRank,
                    IsTradable = item.IsTradable
                };

                // The source's equipment data is copied, not shared.
                if (item.EquipData != null)
                {
                    clone.EquipData = new ItemEquipData
                                      {
                                          PowerUpLevel = item.EquipData.PowerUpLevel
                                      };
                    foreach (var attr in item.EquipData.AttributeList)
                    {
                        clone.EquipData.AttributeList.Add(new AttributeValue
                                                          {
                                                              Type = attr.Type,
                                                              Value = attr.Value,
                                                              PercentageValue = attr.PercentageValue,
                                                              Flag = attr.Flag
                                                          });
                    }
                }

                if (isSplit) item.Number -= clone.Number;

                return clone;
            }

            public static List<Item> Clone(this List<Item> itemList, bool isTradable = false)
            {
                var list = new List<Item>();
                foreach (var oldItem in itemList)
                {
                    // The tradable flag is set on the source item itself before it is cloned, so
                    // the input list is changed as well.
                    if (isTradable) oldItem.IsTradable = true;
                    list.Add(oldItem.Clone());
                }
                return list;
            }

            public static bool ValidateItemContainerSlot(this GamerItemData itemData, ItemContainerType containerType = ItemContainerType.Bag, int slot = 1)
            {
                bool success = false;
                switch (containerType)
                {
                }
                return success;
            }

        #endregion

        #region Method - Operation

            /// <summary>
            /// Returns the shortfall for each required item, counted across all of the gamer's
            /// stacks. Each requirement is checked against the full total, so two entries for one
            /// ItemID are not added together.
            /// </summary>
            public static List<Item> GetMissItemList(this GamerItemData itemData, List<Item> requireItemList)
            {
                var list = new List<Item>();
                foreach (var requireItem in requireItemList)
                {
                    //Validate Gamer stuff
                    var gamerTotalNumber = itemData.ItemList.GetAll(i => i.ItemID == requireItem.ItemID).Sum(i => i.Number);
                    if (gamerTotalNumber < requireItem.Number)
                    {
                        list.Add(new Item(requireItem.ItemID, requireItem.Number - gamerTotalNumber));
                    }
                }
                return list;
            }

            public static List<Item> ToItemList(this List<ItemReward> itemRewardList)
            {
                var list = new List<Item>();
                
                foreach (var itemReward in itemRewardList)
                {
                    var itemSource = SourceCache<ItemSource>.GetSource(itemReward.ItemID);
                    var item = new Item(itemSource, itemReward.Number);

                    // The tradable flag is only ever cleared here. Otherwise the Item
                    // constructor's value stands.
                    if (!itemReward.IsTradable) item.IsTradable = false;

                    list.Add(item);
                }

                return list;
            }
 
            public static void CleanUp(this List<Item> itemList)
            {
                // Drops entries whose ItemID is 0. Null slot placeholders are kept.
                itemList.RemoveAll(i => i != null && i.ItemID == 0);
            }

        #endregion
    }
}
