// Stand-in for the asset bundles' build: the rows of the item tables (ItemSource, ItemDropGroupSource, ShopSource,
// GachaSource).
//
// Ids: items 1001 sword and 1002 armour (equipment), 2001 iron ore (material), 4001 chest (drop group 2), 4002 bag
// of money (token), 5101/5102/5201 hero cards of heroes 101/102/201, 6101/6102 hero fragments, 551 the sweep coupon
// (ItemHelper.getRushCoupon; chapter 1's star reward gives three), 562 the capacity coupon, 563 the recruit coupon;
// the chests and coupons are reagents, the bag's consumables, which the reward box lists (ItemHelper.getItemRewards);
// drop groups 1 recruit, 2 chest, 3 first clear, 4 legend, 5 tower, 6 first recruit; shops 1 grocery, 2 mystery,
// 3 black market, 4 arena tokens, 5 tower tokens.
// Gachas: 1 money once, 4 money ten, 2 diamonds once (free every 2 days, or one recruit coupon 563, the item
// ItemHelper.getGachaCoupon looks for), 3 diamonds ten (or ten coupons), 5 the VIP card, 8 the chest of 100 gacha
// points; 9 and 10 the limited gacha's once (free every day) and ten (UIActivityGachaManager), whose points go to
// special activity 21 (GamerHelper.getSPLimitGachaID).
using System.Collections.Generic;
using CYMEZO.Game;
using static DataMaker.Program;

namespace DataMaker
{
    public static class ItemRows
    {
        public static List<ItemSource> Items()
        {
            return new List<ItemSource>
            {
                new ItemSource
                {
                    ItemID = 1001, Name = "青铜剑", Icon = "501", Rarity = Rarity.Common, SlotType = ItemEquipSlotType.Weapon, Type = ItemType.Equip,
                    TextList = Texts("D", "普通的青铜长剑。"), MaxStackNumber = 1, Price = 50, RequireLevel = 1,
                    AttributeTable = new List<AttributeValue> { new AttributeValue(AttributeType.PhysicalAttack, 20) },
                    ForgeReagentList = new List<Reagent> { new Reagent { ItemID = 2001, Number = 2 } }, ForgeCost = 100,
                    FromList = new List<Redirection> { new Redirection { Type = RedirectionType.Hint, ID = "1|chapter-1-1" } },
                },
                new ItemSource
                {
                    ItemID = 1002, Name = "皮甲", Icon = "502", Rarity = Rarity.Common, SlotType = ItemEquipSlotType.Chest, Type = ItemType.Equip,
                    TextList = Texts("D", "轻便的皮制护甲。"), MaxStackNumber = 1, Price = 50, RequireLevel = 1,
                    AttributeTable = new List<AttributeValue> { new AttributeValue(AttributeType.PhysicalDefense, 15) },
                    ForgeReagentList = new List<Reagent> { new Reagent { ItemID = 2001, Number = 3 } }, ForgeCost = 120,
                    FromList = new List<Redirection> { new Redirection { Type = RedirectionType.Hint, ID = "1|chapter-1-2" } },
                },
                new ItemSource
                {
                    ItemID = 2001, Name = "铁矿", Icon = "601", Rarity = Rarity.Common, Type = ItemType.Reagent,
                    TextList = Texts("D", "打造装备的材料。"), MaxStackNumber = 99, Price = 10,
                    FromList = new List<Redirection> { new Redirection { Type = RedirectionType.Hint, ID = "1|chapter-1-1" } },
                },
                new ItemSource
                {
                    ItemID = 563, Name = "招募券", Icon = "563", Rarity = Rarity.Uncommon, Type = ItemType.Reagent,
                    TextList = Texts("D", "可在酒馆代替钻石招募一次。"), MaxStackNumber = 99, Price = 0,
                },
                new ItemSource
                {
                    ItemID = 4001, Name = "小宝箱", Icon = "701", Rarity = Rarity.Uncommon, Type = ItemType.Reagent,
                    TextList = Texts("D", "打开可获得材料或装备。"), MaxStackNumber = 99, Price = 0, ItemDropGroupID = 2, IsConsumable = true,
                },
                new ItemSource
                {
                    ItemID = 4002, Name = "钱袋", Icon = "702", Rarity = Rarity.Common, Type = ItemType.Token,
                    TextList = Texts("D", "使用后获得1000金币。"), MaxStackNumber = 99, Price = 0, IsConsumable = true,
                    TokenValue = new GameValue { Type = GameValueType.Money, Value = 1000 },
                },
                new ItemSource
                {
                    ItemID = 5101, Name = "关羽", Icon = "101", Rarity = Rarity.Epic, Type = ItemType.Hero, HeroID = 101,
                    TextList = Texts("D", "武将关羽。"), MaxStackNumber = 1,
                    ForgeReagentList = new List<Reagent> { new Reagent { ItemID = 6101, Number = 30 } }, ForgeCost = 1000,
                },
                new ItemSource
                {
                    ItemID = 5102, Name = "张辽", Icon = "102", Rarity = Rarity.Rare, Type = ItemType.Hero, HeroID = 102,
                    TextList = Texts("D", "武将张辽。"), MaxStackNumber = 1,
                    ForgeReagentList = new List<Reagent> { new Reagent { ItemID = 6102, Number = 20 } }, ForgeCost = 800,
                },
                new ItemSource
                {
                    ItemID = 5201, Name = "经验宝宝", Icon = "201", Rarity = Rarity.Common, Type = ItemType.Hero, HeroID = 201,
                    TextList = Texts("D", "用于武将升级。"), MaxStackNumber = 1,
                },
                new ItemSource
                {
                    ItemID = 6101, Name = "关羽碎片", Icon = "101", Rarity = Rarity.Epic, Type = ItemType.HeroFragment, HeroID = 101,
                    TextList = Texts("D", "集齐30个可合成关羽。"), MaxStackNumber = 999,
                    FromList = new List<Redirection> { new Redirection { Type = RedirectionType.Hint, ID = "1|chapter-1-1" } },
                },
                new ItemSource
                {
                    ItemID = 6102, Name = "张辽碎片", Icon = "102", Rarity = Rarity.Rare, Type = ItemType.HeroFragment, HeroID = 102,
                    TextList = Texts("D", "集齐20个可合成张辽。"), MaxStackNumber = 999,
                    FromList = new List<Redirection> { new Redirection { Type = RedirectionType.Hint, ID = "1|chapter-1-2" } },
                },
                new ItemSource
                {
                    ItemID = 1003, Name = "铁盔", Icon = "503", Rarity = Rarity.Uncommon, SlotType = ItemEquipSlotType.Head, Type = ItemType.Equip,
                    TextList = Texts("D", "结实的铁头盔。"), MaxStackNumber = 1, Price = 80, RequireLevel = 10,
                    AttributeTable = new List<AttributeValue> { new AttributeValue(AttributeType.MaxHitPoint, 50) },
                    ForgeReagentList = new List<Reagent> { new Reagent { ItemID = 2001, Number = 4 } }, ForgeCost = 200,
                    FromList = new List<Redirection> { new Redirection { Type = RedirectionType.Hint, ID = "1|chapter-1-2" } },
                },
                new ItemSource
                {
                    ItemID = 551, Name = "扫荡券", Icon = "551", Rarity = Rarity.Uncommon, Type = ItemType.Reagent,
                    TextList = Texts("D", "可代替钻石扫荡一次。"), MaxStackNumber = 99, Price = 0,
                },
                new ItemSource
                {
                    ItemID = 562, Name = "扩充券", Icon = "562", Rarity = Rarity.Uncommon, Type = ItemType.Reagent,
                    TextList = Texts("D", "使用后武将栏位增加5个。"), MaxStackNumber = 99, Price = 0, IsConsumable = true,
                },
                new ItemSource
                {
                    ItemID = 4003, Name = "礼包", Icon = "703", Rarity = Rarity.Uncommon, Type = ItemType.Reagent,
                    TextList = Texts("D", "打开可获得500金币、铁矿和皮甲。"), MaxStackNumber = 99, Price = 0, ItemDropGroupID = 7, IsConsumable = true,
                    TokenValue = new GameValue { Type = GameValueType.Money, Value = 500 },
                },
            };
        }

        // Chance is out of 10000 (10000 or more always drops).
        public static List<ItemDropGroupSource> ItemDropGroups()
        {
            return new List<ItemDropGroupSource>
            {
                new ItemDropGroupSource
                {
                    ItemDropGroupID = 1, Name = "招募", DropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 5101, MinNumber = 1, MaxNumber = 1, Chance = 3000 },
                        new ItemDrop { ItemID = 5102, MinNumber = 1, MaxNumber = 1, Chance = 5000 },
                        new ItemDrop { ItemID = 5201, MinNumber = 1, MaxNumber = 1, Chance = 2000 },
                    },
                },
                new ItemDropGroupSource
                {
                    ItemDropGroupID = 2, Name = "小宝箱", DropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 2001, MinNumber = 2, MaxNumber = 5, Chance = 10000 },
                        new ItemDrop { ItemID = 1001, MinNumber = 1, MaxNumber = 1, Chance = 2000 },
                    },
                },
                new ItemDropGroupSource
                {
                    ItemDropGroupID = 3, Name = "首次通关", DropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 1001, MinNumber = 1, MaxNumber = 1, Chance = 10000 },
                    },
                },
                new ItemDropGroupSource
                {
                    ItemDropGroupID = 4, Name = "列传", DropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 6101, MinNumber = 1, MaxNumber = 2, Chance = 10000 },
                    },
                },
                new ItemDropGroupSource
                {
                    ItemDropGroupID = 5, Name = "试炼之塔", DropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 2001, MinNumber = 1, MaxNumber = 3, Chance = 10000 },
                        new ItemDrop { ItemID = 1002, MinNumber = 1, MaxNumber = 1, Chance = 3000 },
                    },
                },
                new ItemDropGroupSource
                {
                    ItemDropGroupID = 6, Name = "首次招募", DropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 5101, MinNumber = 1, MaxNumber = 1, Chance = 10000 },
                    },
                },
                new ItemDropGroupSource
                {
                    ItemDropGroupID = 7, Name = "礼包", DropList = new List<ItemDrop>
                    {
                        new ItemDrop { ItemID = 2001, MinNumber = 3, MaxNumber = 3, Chance = 10000 },
                        new ItemDrop { ItemID = 1002, MinNumber = 1, MaxNumber = 1, Chance = 10000 },
                    },
                },
            };
        }

        // Shop ids are the shop screen's tab index + 1; StartTime and EndTime are minutes past midnight. A shop sells one
        // good for each RefreshIndex of its SaleList, drawn by Chance; RefreshRMB is the price of each refresh of the day
        // in RefreshCostType (GlobalVar.MaxShopDailyRefreshTimes of them), and a shop with no RefreshInterval does not
        // refresh. No shop sells a chest: the chest's opening (PopShopRewardManager) plays the effects its view's prefab
        // names (PopArenaRewardMenu.EfxStep).
        public static List<ShopSource> Shops()
        {
            return new List<ShopSource>
            {
                new ShopSource
                {
                    ShopID = 1, Name = "杂货铺", DisplayType = ShopDisplayType.Always, StartTime = 0, EndTime = 1440,
                    RefreshInterval = 180, RefreshRMB = "500,500,1000,1000,2000,2000,5000,5000,10000,10000", RefreshCostType = GameValueType.Money, RefreshFactor = 1,
                    SaleList = new List<ShopItem>
                    {
                        new ShopItem { ItemID = 1001, CostType = GameValueType.Money, CostValue = 1000, Number = 1, Chance = 10000, RefreshIndex = 0 },
                        new ShopItem { ItemID = 1002, CostType = GameValueType.Money, CostValue = 1000, Number = 1, Chance = 10000, RefreshIndex = 1 },
                        new ShopItem { ItemID = 2001, CostType = GameValueType.Money, CostValue = 200, Number = 5, Chance = 6000, RefreshIndex = 2 },
                        new ShopItem { ItemID = 2001, CostType = GameValueType.Money, CostValue = 380, Number = 10, Chance = 4000, RefreshIndex = 2 },
                        new ShopItem { ItemID = 563, CostType = GameValueType.RMB, CostValue = 50, Number = 1, Chance = 10000, RefreshIndex = 3 },
                    },
                },
                new ShopSource
                {
                    ShopID = 2, Name = "神秘商店", DisplayType = ShopDisplayType.GamerRandom, StartTime = 0, EndTime = 1440, VIPLevel = 0,
                    RefreshInterval = 120, RefreshRMB = "10,20,20,50,50,100,100,200,200,500", RefreshCostType = GameValueType.RMB, RefreshFactor = 1,
                    SaleList = new List<ShopItem>
                    {
                        new ShopItem { ItemID = 6101, CostType = GameValueType.RMB, CostValue = 20, Number = 1, Chance = 5000, RefreshIndex = 0 },
                        new ShopItem { ItemID = 6102, CostType = GameValueType.RMB, CostValue = 15, Number = 1, Chance = 5000, RefreshIndex = 0 },
                        new ShopItem { ItemID = 563, CostType = GameValueType.Money, CostValue = 5000, Number = 1, Chance = 10000, RefreshIndex = 1 },
                    },
                },
                new ShopSource
                {
                    ShopID = 3, Name = "黑市", DisplayType = ShopDisplayType.Server, StartTime = 0, EndTime = 1440, VIPLevel = 0,
                    RefreshInterval = 0, RefreshRMB = "0", RefreshCostType = GameValueType.RMB, RefreshFactor = 1,
                    SaleList = new List<ShopItem>
                    {
                        new ShopItem { ItemID = 2001, CostType = GameValueType.Money, CostValue = 300, Number = 10, Chance = 10000, RefreshIndex = 0 },
                        new ShopItem { ItemID = 6102, CostType = GameValueType.RMB, CostValue = 30, Number = 2, Chance = 10000, RefreshIndex = 1 },
                    },
                },
                new ShopSource
                {
                    ShopID = 4, Name = "军功商店", DisplayType = ShopDisplayType.Always, StartTime = 0, EndTime = 1440,
                    RefreshInterval = 1440, RefreshRMB = "20,20,50,50,100,100,200,200,500,500", RefreshCostType = GameValueType.RMB, RefreshFactor = 1,
                    SaleList = new List<ShopItem>
                    {
                        new ShopItem { ItemID = 6101, CostType = GameValueType.PvPToken, CostValue = 100, Number = 1, Chance = 10000, RefreshIndex = 0 },
                        new ShopItem { ItemID = 4002, CostType = GameValueType.PvPToken, CostValue = 50, Number = 1, Chance = 10000, RefreshIndex = 1 },
                    },
                },
                new ShopSource
                {
                    ShopID = 5, Name = "塔币商店", DisplayType = ShopDisplayType.Always, StartTime = 0, EndTime = 1440,
                    RefreshInterval = 1440, RefreshRMB = "20,20,50,50,100,100,200,200,500,500", RefreshCostType = GameValueType.RMB, RefreshFactor = 1,
                    SaleList = new List<ShopItem>
                    {
                        new ShopItem { ItemID = 1002, CostType = GameValueType.TowerToken, CostValue = 80, Number = 1, Chance = 10000, RefreshIndex = 0 },
                        new ShopItem { ItemID = 2001, CostType = GameValueType.TowerToken, CostValue = 30, Number = 5, Chance = 10000, RefreshIndex = 1 },
                    },
                },
            };
        }

        public static List<GachaSource> Gachas()
        {
            return new List<GachaSource>
            {
                new GachaSource
                {
                    GachaID = 1, Name = "良将招募", CostType = GameValueType.Money, CostValue = 1000, MaxDailyNumber = 5,
                    ItemDropGroupID = 1, DropLoopNumber = 1, MinGachaNumber = 1, MaxGachaNumber = 1, FreeGachaInterval = 0,
                    FirstGachaItemDropGroupID = 6, TicketItemID = 0, RewardValue = 0, RewardValueType = GameValueType.Unknown, Vars = "",
                },
                new GachaSource
                {
                    GachaID = 2, Name = "名将招募", CostType = GameValueType.RMB, CostValue = 280, MaxDailyNumber = 0,
                    ItemDropGroupID = 1, DropLoopNumber = 1, MinGachaNumber = 1, MaxGachaNumber = 10, FreeGachaInterval = 2880,
                    FirstGachaItemDropGroupID = 6, TicketItemID = 563, RewardValue = 10, RewardValueType = GameValueType.GachaPoint, Vars = "",
                },
                new GachaSource
                {
                    GachaID = 3, Name = "名将十连", CostType = GameValueType.RMB, CostValue = 2520, MaxDailyNumber = 0,
                    ItemDropGroupID = 1, DropLoopNumber = 10, MinGachaNumber = 1, MaxGachaNumber = 1, FreeGachaInterval = 0,
                    FirstGachaItemDropGroupID = 6, TicketItemID = 563, RewardValue = 100, RewardValueType = GameValueType.GachaPoint, Vars = "",
                },
                new GachaSource
                {
                    GachaID = 4, Name = "良将十连", CostType = GameValueType.Money, CostValue = 9000, MaxDailyNumber = 0,
                    ItemDropGroupID = 1, DropLoopNumber = 10, MinGachaNumber = 1, MaxGachaNumber = 1, FreeGachaInterval = 0,
                    FirstGachaItemDropGroupID = 0, TicketItemID = 0, RewardValue = 0, RewardValueType = GameValueType.Unknown, Vars = "",
                },
                new GachaSource
                {
                    GachaID = 5, Name = "至尊招募", CostType = GameValueType.RMB, CostValue = 3000, MaxDailyNumber = 0, RequireVIPLevel = 1,
                    ItemDropGroupID = 6, DropLoopNumber = 1, MinGachaNumber = 1, MaxGachaNumber = 1, FreeGachaInterval = 0,
                    FirstGachaItemDropGroupID = 0, TicketItemID = 0, RewardValue = 0, RewardValueType = GameValueType.Unknown, Vars = "",
                },
                new GachaSource
                {
                    GachaID = 8, Name = "招募宝箱", CostType = GameValueType.GachaPoint, CostValue = 100, MaxDailyNumber = 0,
                    ItemDropGroupID = 6, DropLoopNumber = 1, MinGachaNumber = 1, MaxGachaNumber = 1, FreeGachaInterval = 0,
                    FirstGachaItemDropGroupID = 0, TicketItemID = 0, RewardValue = 0, RewardValueType = GameValueType.Unknown, Vars = "",
                },
                new GachaSource
                {
                    GachaID = 9, Name = "限时招募", CostType = GameValueType.RMB, CostValue = 280, MaxDailyNumber = 0,
                    ItemDropGroupID = 1, DropLoopNumber = 1, MinGachaNumber = 1, MaxGachaNumber = 1, FreeGachaInterval = 1440,
                    FirstGachaItemDropGroupID = 0, TicketItemID = 0, RewardValue = 10, RewardValueType = GameValueType.GachaPoint_SA,
                    RelatedSpecialActivityID = 21, Vars = "",
                },
                new GachaSource
                {
                    GachaID = 10, Name = "限时十连", CostType = GameValueType.RMB, CostValue = 2520, MaxDailyNumber = 0,
                    ItemDropGroupID = 1, DropLoopNumber = 10, MinGachaNumber = 1, MaxGachaNumber = 1, FreeGachaInterval = 0,
                    FirstGachaItemDropGroupID = 0, TicketItemID = 0, RewardValue = 100, RewardValueType = GameValueType.GachaPoint_SA,
                    RelatedSpecialActivityID = 21, Vars = "",
                },
            };
        }
    }
}
