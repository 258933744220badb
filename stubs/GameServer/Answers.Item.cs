// Stand-in for the game's server: the items' answers. Equipping a hero (EquipItem), selling (SellItem), forging
// equipment (ForgeItem of an item that is not a hero card) and using an item (UseItem): each checks what the game's
// rules check and answers with the replies ItemDispatcher, GamerDispatcher.DepositChange and HeroDispatcher read, or
// Fail with the GameExceptionType CoreDispatcher.Error reads. Prices come from Calculation, the bag's rules from
// CYMEZO.Game.ItemHelper, the rest from the item's row.
using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        /// <summary>
        /// The capacity coupon (ItemHelper.getCapacityCoupon) and the hero slots one coupon adds, as
        /// EquipItemListManager.onUseItemConfirm checks them (n coupons, n * 5 slots).
        /// </summary>
        public const int CAPACITY_COUPON_ID = 562;
        public const int CAPACITY_COUPON_SLOTS = 5;

        /// <summary>
        /// ItemDrop.Chance is out of this.
        /// </summary>
        const int DROP_CHANCE_TOTAL = 10000;

        static bool AnswerItem(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.EquipItem:
                    EquipItem(gamer, request.VarTable.GetGuid(1), Convert.ToInt32(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.SellItem:
                    SellItem(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.ForgeItem:
                    {
                        // A hero card is forged from its fragments by the heroes' answer; here everything else.
                        ItemSource source = SourceCache<ItemSource>.GetSource(Convert.ToInt32(request.VarTable.Get(1)));
                        if (source != null && source.Type == ItemType.Hero)
                        {
                            return false;
                        }
                        ForgeEquipment(gamer, source, ticket, replies);
                    }
                    return true;
                case MessageCode.UseItem:
                    UseItem(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// EquipItem(hero, itemID): one of the bag's items of that id goes on the hero, if the hero's rank asks for it
        /// (HeroSource.RankEquipList, as ItemHelper.GetEquipList lists it), the hero wears nothing in its slot and the
        /// gamer's level reaches the item's. ItemEquip (Str[0] the hero, Obj[0] the item), then DepositPay of the item.
        /// </summary>
        static void EquipItem(Gamer gamer, Guid heroID, int itemID, int ticket, List<Message> replies)
        {
            Hero hero = gamer.GetHero(heroID);
            Item item = gamer.ItemData.ItemList.GetItem(itemID);
            GameExceptionType refusal = GameExceptionType.NONE;
            if (hero == null)
                refusal = GameExceptionType.HeroNotFound;
            else if (item == null)
                refusal = GameExceptionType.ItemNotExist;
            else if (!hero.Data.RankEquipList.Any(r => r.Rank == hero.Rank && r.ItemID == itemID))
                refusal = GameExceptionType.HeroEquipRankInvalid;
            else if (hero.EquipList.Any(e => e.ItemID == itemID || e.Data.SlotType == item.Data.SlotType))
                refusal = GameExceptionType.HeroEquipAlreadyHasThis;
            else if (gamer.CoreData.Level < item.Data.RequireLevel)
                refusal = GameExceptionType.GamerLevelNotEnough;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            Item worn = item.Clone(1, false, item.SlotKey);
            List<Item> taken = new List<Item>();
            gamer.ItemData.ItemList.RemoveItem(itemID, 1, ref taken);
            hero.EquipList.Add(worn);

            Message equip = new Message(GameLogType.ItemEquip, ticket);
            equip.AddString(heroID.ToString());
            equip.AddObj(worn);
            replies.Add(equip);
            replies.Add(Deposit(GameLogType.DepositPay, 0, 0, taken, ticket));
        }

        /// <summary>
        /// SellItem(slotKey, number): that many of the slot's item go for Calculation.GetItemSellPrice. ItemSell
        /// (Int[0] the slot, Int[1] the item), then DepositGain of the money and the slot's number left.
        /// </summary>
        static void SellItem(Gamer gamer, int slotKey, int number, int ticket, List<Message> replies)
        {
            Item item = gamer.ItemData.ItemList.GetItemBySlotKey(slotKey);
            GameExceptionType refusal = GameExceptionType.NONE;
            if (item == null)
                refusal = GameExceptionType.ItemNotExist;
            else if (!item.Data.IsSellable)
                refusal = GameExceptionType.ItemCannotSell;
            else if (number <= 0)
                refusal = GameExceptionType.ItemNumberInvalid;
            else if (number > item.Number)
                refusal = GameExceptionType.ItemIsNotEnough;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            int price = Calculation.Instance().GetItemSellPrice(item.Data, number);
            gamer.ItemData.ItemList.RemoveItem(item, number);
            gamer.ValueList.Change(GameValueType.Money, price);

            Message sell = new Message(GameLogType.ItemSell, ticket);
            sell.AddInt(slotKey);
            sell.AddInt(item.ItemID);
            replies.Add(sell);
            replies.Add(Deposit(GameLogType.DepositGain, 0, price, new List<Item> { item }, ticket));
        }

        /// <summary>
        /// ForgeItem(itemID): the item's ForgeReagentList and ForgeCost make one of it. DepositPay (the money and the
        /// reagents taken), DepositGain (the slots the item went to), then ItemForge (Int[0] the item).
        /// </summary>
        static void ForgeEquipment(Gamer gamer, ItemSource source, int ticket, List<Message> replies)
        {
            List<Item> reagents = source != null ? CYMEZO.Game.ItemHelper.GetItemList(source.ForgeReagentList) : new List<Item>();
            GameExceptionType refusal = GameExceptionType.NONE;
            if (reagents.Count == 0)
                refusal = GameExceptionType.ItemNotExist;
            else if (gamer.ItemData.GetMissItemList(reagents).Count > 0)
                refusal = GameExceptionType.ItemIsNotEnough;
            else if (gamer.ValueList.Get(GameValueType.Money) < source.ForgeCost)
                refusal = GameExceptionType.GamerMoneyNotEnough;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            List<Item> taken = new List<Item>();
            foreach (Item reagent in reagents)
            {
                gamer.ItemData.ItemList.RemoveItem(reagent.ItemID, reagent.Number, ref taken);
            }
            gamer.ValueList.Change(GameValueType.Money, -source.ForgeCost);
            List<Item> made = new List<Item>();
            gamer.ItemData.ItemList.AddItem(new Item(source.ItemID, 1), made);

            replies.Add(Deposit(GameLogType.DepositPay, 0, source.ForgeCost, taken, ticket));
            replies.Add(Deposit(GameLogType.DepositGain, 0, 0, made, ticket));
            Message forge = new Message(GameLogType.ItemForge, ticket);
            forge.AddInt(source.ItemID);
            replies.Add(forge);
        }

        /// <summary>
        /// UseItem(slotKey, number, target): a consumable item is used up that many times and gives what its row
        /// says: the capacity coupon hero slots (HeroBuyCapacity: Int[0] the coupon, Int[1] the slots), a token its
        /// TokenValue (energy, money or another game value), a chest the drops of its ItemDropGroupID (hero cards as
        /// heroes, HeroAdd). ItemUse is not routed in the game, so the effects come as DepositPay, DepositGain,
        /// GamerChangeEnergy, HeroBuyCapacity and HeroAdd.
        /// </summary>
        static void UseItem(Gamer gamer, int slotKey, int number, int ticket, List<Message> replies)
        {
            Item item = gamer.ItemData.ItemList.GetItemBySlotKey(slotKey);
            GameExceptionType refusal = GameExceptionType.NONE;
            if (item == null)
                refusal = GameExceptionType.ItemNotExist;
            else if (number <= 0)
                refusal = GameExceptionType.ItemNumberInvalid;
            else if (number > item.Number)
                refusal = GameExceptionType.ItemIsNotEnough;
            else if (!item.Data.IsConsumable || (item.ItemID != CAPACITY_COUPON_ID && !item.Data.IsToken && !item.Data.IsChest))
                refusal = GameExceptionType.ItemCannotUse;
            else if (item.ItemID == CAPACITY_COUPON_ID && gamer.PvEData.MaxHeroSlotNumber + number * CAPACITY_COUPON_SLOTS
                > Calculation.Instance().GetMaxHeroSlotNumber(gamer.VIPData.Level))
                refusal = GameExceptionType.HeroIsFull;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            ItemSource source = item.Data;
            List<Item> taken = new List<Item> { item.Clone(number, false, slotKey) };
            gamer.ItemData.ItemList.RemoveItem(item, number);
            replies.Add(Deposit(GameLogType.DepositPay, 0, 0, taken, ticket));
            Progress(gamer, ObjectiveTriggerType.UseItem, source.ItemID, ticket, replies);

            if (source.ItemID == CAPACITY_COUPON_ID)
            {
                gamer.PvEData.MaxHeroSlotNumber += number * CAPACITY_COUPON_SLOTS;
                Message slot = new Message(GameLogType.HeroBuyCapacity, ticket);
                slot.AddInt(source.ItemID);
                slot.AddInt(gamer.PvEData.MaxHeroSlotNumber);
                replies.Add(slot);
            }

            int money = 0, value = 0;
            GameValueType valueType = GameValueType.None;
            if (source.IsToken && source.TokenValue.Type == GameValueType.Energy)
            {
                // Energy is the gamer's own count: GamerChangeEnergy (Int[0] the energy, Int[1] the gain).
                gamer.PvEData.Energy += source.TokenValue.Value * number;
                Message energy = new Message(GameLogType.GamerChangeEnergy, ticket);
                energy.AddInt(gamer.PvEData.Energy);
                energy.AddInt(source.TokenValue.Value * number);
                replies.Add(energy);
            }
            else if (source.IsToken)
            {
                gamer.ValueList.Change(source.TokenValue.Type, source.TokenValue.Value * number);
                if (source.TokenValue.Type == GameValueType.Money)
                {
                    money = source.TokenValue.Value * number;
                }
                else
                {
                    valueType = source.TokenValue.Type;
                    value = source.TokenValue.Value * number;
                }
            }

            List<Item> gained = new List<Item>();
            if (source.IsChest)
            {
                ItemDropGroupSource group = SourceCache<ItemDropGroupSource>.GetSource(source.ItemDropGroupID);
                for (int i = 0; group != null && i < number; i++)
                {
                    foreach (Item drop in RollDrops(group.DropList))
                    {
                        GiveItem(gamer, drop, ticket, replies, gained);
                    }
                }
            }
            if (money != 0 || valueType != GameValueType.None || gained.Count > 0)
            {
                replies.Add(Deposit(GameLogType.DepositGain, 0, money, valueType, value, gained.Distinct().ToList(), ticket));
            }
        }

        /// <summary>
        /// The drops of a drop list (a chest's, a stage's): each one with its Chance out of DROP_CHANCE_TOTAL
        /// (ItemDrop.RequireValidateChance), in a number from MinNumber to MaxNumber.
        /// </summary>
        static List<Item> RollDrops(List<ItemDrop> dropList)
        {
            List<Item> drops = new List<Item>();
            foreach (ItemDrop drop in dropList)
            {
                if (drop.RequireValidateChance && random.Next(DROP_CHANCE_TOTAL) >= drop.Chance)
                {
                    continue;
                }
                drops.Add(new Item(drop.ItemID, random.Next(drop.MinNumber, drop.MaxNumber + 1)));
            }
            return drops;
        }
    }
}
