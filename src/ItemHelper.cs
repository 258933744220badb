/*
 * Static helpers that answer inventory, reward and crafting questions about heroes, the local
 * player and reward lists, most of them as extension methods. Item definitions come from
 * SourceCache<ItemSource> by ID, and the player's holdings come from LocalGamer.ItemList, often
 * through LocalCache.Gamer. The merge helpers collapse lists into one Item per ID with summed
 * counts. The forge and merge checks compare the quantities in a recipe's ForgeReagentList with
 * what the player holds. The reward helpers split ItemReward lists into hero and non-hero groups,
 * and lookups that match nothing return null, 0 or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CYMEZO.Game;


public static class ItemHelper
{
    /// <summary>
    /// hero.GetEquipList
    /// </summary>
    /// <param name="hero"></param>
    /// <param name="rank"></param>
    /// <returns>装等对应的装备列表</returns>
    public static List<ItemSource> GetEquipList(this Hero hero, int rank)
    {
        // Keeps every RankEquip entry whose Rank equals the requested rank, in list order, and
        // returns its ItemSource; a rank with no entries gives an empty list rather than null.
        return hero.Data.RankEquipList.Where(re =>
        {
            return re.Rank == rank;
        }).Select(re => re.Data).ToList();
    }


    /// <summary>
    /// hero.GetEquip
    /// </summary>
    /// <param name="hero"></param>
    /// <param name="rank"></param>
    /// <param name="slotType"></param>
    /// <returns>装等对应的对应部位的装备</returns>
    public static ItemSource GetEquip(this Hero hero, int rank, ItemEquipSlotType slotType)
    {
        // List.Find returns null when nothing matches, so a rank and slot pair with no entry gives
        // null.
        RankEquip result = hero.Data.RankEquipList.Find(re =>
        {
            return re.Rank == rank && re.Data.SlotType == slotType;
        });
        return result == null ? null : result.Data;
    }
    #region 计算相关

    /// <summary>
    /// Returns true only for the five attribute types in the case labels below; every other
    /// attribute type, including any added to the enum later, falls through to false.
    /// </summary>
    public static bool isEquipPropPecentValue(AttributeType attrType)
    {
        switch (attrType)
        {
            case AttributeType.HitChance:
            case AttributeType.DodgeChance:
            case AttributeType.CriticalChance:
            case AttributeType.CriticalDamage:
            case AttributeType.ResillienceChance:
                {
                    return true;
                }
            default:
                {
                    return false;
                }
        }
    }
    /// <summary>
    /// 获取item在hero上装等 如果不装备该装备返回0
    /// </summary>
    /// <param name="hero"></param>
    /// <param name="item"></param>
    /// <returns></returns>
    public static int GetRankByHero(Hero hero, Item item)
    {
        // Only the first RankEquip whose ItemID matches is used, so if the hero lists the same
        // item at several ranks, the earliest rank in list order wins.
        RankEquip result = hero.Data.RankEquipList.Find(re =>
        {
            return re.ItemID == item.ItemID;
        });
        return result == null ? 0 : result.Rank;
    }


    #endregion



    #region ★★★常用 道具我都不懂类型是内什么原因


    /// <summary>
    /// 通过ID创建道具
    /// </summary>
    /// <param name="itemID"></param>
    /// <param name="num"></param>
    /// <returns></returns>
    public static Item createItem(int itemID, int num = 1)
    {
        // Only ItemID and Number are set, so any other state the Item carries keeps its default.
        var result = new Item()
        {
            ItemID = itemID,
            Number = num
        };

        return result;
    }

    /// <summary>
    /// 转换列表中ID出现的次数来统计道具数量
    /// </summary>
    /// <param name="itemIDs"></param>
    /// <returns></returns>
    public static List<Item> analyseItems(List<int> itemIDs)
    {
        // Merges repeated IDs into one Item per ID in order of first appearance, counting each
        // occurrence as one; for example [5, 3, 5] gives item 5 with Number 2, then item 3 with
        // Number 1, and an empty input gives an empty list.
        List<Item> items = new List<Item>();
        foreach (int itemID in itemIDs)
        {
            Item result = items.Find(i =>
            {
                return i.ItemID == itemID;
            });
            if (result != null)
            {
                // The entry found belongs to the new result list, so adding to it never touches
                // the input.
                result.Number += 1;
            }
            else
            {
                Item item = new Item();
                item.ItemID = itemID;
                item.Number = 1;
                items.Add(item);
            }
        }
        return items;
    }

    public static List<Item> analyseRewardItems(List<ItemReward> itemIDs)
    {
        // Same merge as the ID version, but adds each reward's Number rather than 1; for example
        // rewards (7×2), (7×3) become one item 7 with Number 5.
        List<Item> items = new List<Item>();
        foreach (ItemReward itemID in itemIDs)
        {
            Item result = items.Find(i =>
            {
                return i.ItemID == itemID.ItemID;
            });
            if (result != null)
            {
                result.Number += itemID.Number;
            }
            else
            {
                Item item = new Item();
                item.ItemID = itemID.ItemID;
                item.Number = itemID.Number;
                items.Add(item);
            }
        }
        return items;
    }

    /// <summary>
    /// 克隆道具
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static Item Clone(this Item item)
    {
        // The copy is a new object with only ItemID and Number, so changing its Number leaves the
        // source item unchanged.
        return new Item()
        {
            ItemID = item.ItemID,
            Number = item.Number
        };
    }

    public static List<Item> analyseItems(List<Item> oldItems)
    {
        // Builds new Item objects rather than reusing the input ones, so summing counts for
        // duplicate IDs never changes the caller's items; for example 4×1 and 4×6 become 4×7.
        List<Item> items = new List<Item>();
        foreach (Item mitem in oldItems)
        {
            Item result = items.Find(i =>
            {
                return i.ItemID == mitem.ItemID;
            });
            if (result != null)
            {
                result.Number += mitem.Number;
            }
            else
            {
                Item item = new Item();
                item.ItemID = mitem.ItemID;
                item.Number = mitem.Number;
                items.Add(item);
            }
        }
        return items;
    }

    /// <summary>
    /// 获取 "材料" 道具的 持有数  Item
    /// </summary>
    /// <param name="gamer"></param>
    /// <param name="source"></param>
    /// <returns></returns>
    public static int getReagentItemsNum(this LocalGamer gamer, ItemSource source, int reagentID)
    {
        // Sums the recipe quantities for reagentID across every matching entry in the source's
        // ForgeReagentList; it reads only the recipe and never the gamer's inventory, and it
        // returns 0 when the recipe does not use the reagent.
        List<Reagent> reagents = source.ForgeReagentList.FindAll(s =>
            {
                return s.ItemID == reagentID;
            });
        int count = 0;
        foreach (Reagent reagent in reagents)
        {
            count += reagent.Number;
        }
        return count;
    }


    /// <summary>
    /// 获取 玩家 目标 itemID 的 持有数
    /// </summary>
    /// <param name="gamer"></param>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static int getItemsNum(this LocalGamer gamer, int itemID)
    {
        // The inventory may hold several stacks of one ID, so every stack's Number is added; for
        // example stacks of 20 and 5 give 25, and an ID the player lacks gives 0.
        List<Item> items = gamer.ItemList.FindAll(it =>
        {
            return it.ItemID == itemID;
        });
        int count = 0;
        foreach (Item item in items)
        {
            count += item.Number;
        }
        return count;
    }

    /// <summary>
    /// 获取 玩家 目标 itemID 的 Item
    /// </summary>
    /// <param name="gamer"></param>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static Item getItem(this LocalGamer gamer, int itemID)
    {
        // Returns only the first matching stack, or null when the player has none, so its Number
        // can be lower than the total from getItemsNum.
        Item item = gamer.ItemList.Find(it =>
        {
            return it.ItemID == itemID;
        });
        return item;
    }
    #endregion

    /// <summary>
    /// 筛选道具和装备 用以进行数据统计
    /// </summary>
    /// <param name="itemRewards"></param>
    /// <returns></returns>
    public static List<ItemReward> getItemRewards(this List<ItemReward> itemRewards)
    {
        // The first pass keeps rewards that are equipment (checked only for positive IDs) or of
        // one of the five listed material, scroll and token types.
        List<ItemReward> result = itemRewards.FindAll(it =>
             {
                 return (it.ItemID >0 && DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).IsEquip)
                         || (DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).Type == ItemType.EquipFragment
                         || DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).Type == ItemType.ScrollFragment
                          || DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).Type == ItemType.Scroll
                                || DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).Type == ItemType.Reagent
                         || DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).Type == ItemType.Token);
             }).ToList();
        // The second pass drops non-positive IDs and anything whose definition is a hero, so hero
        // rewards never appear here.
        result = result.FindAll(it =>
        {
            return it.ItemID > 0 && !DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).IsHero;
        }).ToList();

        return result;
    }

    public static List<ItemReward> getHeroRewards(this List<ItemReward> itemRewards)
    {
        // Keeps whole heroes with a positive ID, plus hero fragments whose definition names a hero
        // through a positive HeroID.
        List<ItemReward> result = itemRewards.FindAll(it =>
        {
            return (it.ItemID >0 && DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).IsHero) ||
                    (DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).HeroID  >0 && 
                    DrasaNia.Framework.SourceCache<ItemSource>.GetSource(it.ItemID).Type == ItemType.HeroFragment);
        }).ToList();

        return result;
    }

    /// <summary>
    /// 奖励数据中的真实ItemID
    /// If 是英雄魂晶 则返回该碎片对应的英雄的ItemID
    /// If 不是英雄魂晶 则返回该道具本身的ItemID
    /// </summary>
    /// <param name="itemReward"></param>
    /// <returns></returns>
    public static int getItemRewardRealID(this ItemReward itemReward)
    {
        ItemSource it = DrasaNia.Framework.SourceCache<ItemSource>.GetSource(itemReward.ItemID);

        // Uses the same hero test as getHeroRewards; for a hero or a hero fragment this returns
        // the definition's HeroID rather than the reward's item ID.
        if (it.IsHero || (it.HeroID >0 && it.Type == ItemType.HeroFragment))
        {
            return it.HeroID;
        }
        else
        {
            return it.ItemID;
        }
    }

    /// <summary>
    /// 获取道具对应的配置表 ItemSource
    /// </summary>
    /// <param name="itemID"></param>
    /// <returns></returns>
    public static ItemSource getItemSource(int itemID)
    {
        ItemSource it = DrasaNia.Framework.SourceCache<ItemSource>.GetSource(itemID);
        return it;
    }

    /// <summary>
    /// 返回 Item类型是否为 Hero
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static bool IsHeroType(this Item item)
    {
        // The ID check comes before reading Data, so items with an ID of 0 or less count as not
        // hero without their definition being read.
        if (item.ItemID > 0)
        {
            if (item.Data.IsHero || item.Data.Type == ItemType.HeroFragment)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 返回 Item类型是否为 道具
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static bool IsItemType(this Item item)
    {
        if (item.ItemID > 0)
        {
            // Covers the same equipment, fragment, scroll, reagent and token set as the first
            // filter in getItemRewards.
            if (item.Data.IsEquip || (item.Data.Type == ItemType.EquipFragment || item.Data.Type == ItemType.Scroll
                        || item.Data.Type == ItemType.ScrollFragment || item.Data.Type == ItemType.Reagent
                        || item.Data.Type == ItemType.Token))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 得到奖励来源  目前支持 试炼  剧情关卡  普通关卡
    /// </summary>
    /// <param name="type"></param>
    /// <param name="compareValue"></param>
    /// <returns></returns>
    public static RewardSource getRewardSource(RewardType type, int compareValue)
    {
        // Casts the cached list to List<RewardSource>, so the cache must hand back that concrete
        // type; the first entry matching both the type and the compare value wins, and null means
        // none matched.
        List<RewardSource> scs = (List<RewardSource>)DrasaNia.Framework.SourceCache<RewardSource>.GetSourceList();
        RewardSource targetSource = scs.Find(r =>
        {
            return r.CompareValue == compareValue && r.Type == type;
        });
        return targetSource;
    }

    /// <summary>
    /// 判断 是否可以铸造
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static bool CheckForgeEquipment(Item item)
    {
        // Walks the recipe tree breadth first: each target's reagents are checked against the
        // player's stock, and any reagent that falls short is queued to be forged in turn.
        bool result = false;

        Queue<Item> queue_forge = new Queue<Item>();
        // Maps each reagent ID to the amount already set aside by earlier recipes in the walk, so
        // a material shared by several branches is not counted twice.
        Dictionary<int, int> dic_reagent = new Dictionary<int, int>();

        if (item == null)
        {
            return result;
        }

        queue_forge.Enqueue(item);
        while (queue_forge.Count != 0)
        {
            var target = queue_forge.Dequeue();
            List<Reagent> reagents = target.Data.ForgeReagentList;

            // 当没有材料可供合成时，说明此物品 合不了
            if (reagents.Count == 0)
            {
                // A target that falls short and has no recipe cannot be made, so the whole check
                // fails right away.
                return false;
            }

            foreach (var reagent in reagents)
            {
                var id = reagent.ItemID;
                int getGamerConsumeNumber = getItemsNum(LocalCache.Gamer, id);
                int needReagentNumber = 0;
                if (dic_reagent.ContainsKey(id))
                {
                    needReagentNumber = dic_reagent[id];
                }
                // needReagentTotal + reagent.Number  表示需要材料总数
                // getGamerConsumeNumber               表示 target 材料持有总数
                if (getGamerConsumeNumber < (needReagentNumber + reagent.Number))
                {
                    // The queued item is created with the default count of 1, so the next round
                    // checks the recipe for a single unit of that reagent.
                    queue_forge.Enqueue(ItemHelper.createItem(id));
                }
                else
                {
                    if (!dic_reagent.ContainsKey(id))
                    {
                        dic_reagent.Add(id, 0);
                    }
                    // Adds this recipe's need to the amount set aside, so later recipes in the
                    // walk see less free stock.
                    dic_reagent[id] = needReagentNumber + reagent.Number;
                }
            }
        }
        // Reached only after every queued target has a recipe whose reagents are either held or
        // were queued and checked in turn.
        return true;
    }

    /// <summary>
    /// 根据类型 判断为 装备碎片 或 宝典碎片
    /// </summary>
    /// <param name="item"></param>
    /// <returns></returns>
    public static bool IsEquipFragment(this ItemSource item)
    {
        // Equipment and scroll fragments count here; hero fragments do not.
        if (item.Type == ItemType.EquipFragment || item.Type == ItemType.ScrollFragment)
        {
            return true;
        }
        else
        {
            return false;
        }
    }


    /// <summary>
    /// 抽卡券
    /// </summary>
    public static Item getGachaCoupon(this LocalGamer gamer)
    {
        // Returns the player's first stack with this fixed item ID, or null when the player holds
        // none.
        Item item = gamer.ItemList.Find(it =>
        {
            return it.ItemID == 563;
        });
        return item;
    }


    /// <summary>
    /// 踩点券
    /// </summary>
    public static Item getRushCoupon(this LocalGamer gamer)
    {
        // Returns the player's first stack with this fixed item ID, or null when the player holds
        // none.
        Item item = gamer.ItemList.Find(it =>
        {
            return it.ItemID == 551;
        });
        return item;
    }

    /// <summary>
    /// 扩充券
    /// </summary>
    public static Item getCapacityCoupon(this LocalGamer gamer)
    {
        // Returns the player's first stack with this fixed item ID, or null when the player holds
        // none.
        Item item = gamer.ItemList.Find(it =>
        {
            return it.ItemID == 562;
        });
        return item;
    }

    /// <summary>
    /// 复活券
    /// </summary>
    public static Item getRevivalCoupon(this LocalGamer gamer)
    {
        // Returns the player's first stack with this fixed item ID, or null when the player holds
        // none.
        Item item = gamer.ItemList.Find(it =>
        {
            return it.ItemID == 561;
        });
        return item;
    }


    /// <summary>
    /// 计算装备碎片是否可以合成
    /// </summary>
    /// <returns>The can merge chips.</returns>
    public static int getCanMergeChips(this Item item)
    {
        // Returns 1 or 0 rather than a bool; only equipment and scroll fragments are checked, and
        // anything else gives 0.
        if (ItemHelper.IsEquipFragment(item.Data))
        {
            // Scans every item definition for the first recipe that uses this fragment, so if
            // several recipes use it, only the earliest one in cache order decides.
            ItemSource source = DrasaNia.Framework.SourceCache<ItemSource>.GetSourceList().ToList().
                 Find(it =>
                     {
                         return it.ForgeReagentList.Find(re => { return re.ItemID == item.ItemID; }) != null;
                     });

            int NeedNumber = 0;
            if (source != null)
            {
                Reagent reagent = source.ForgeReagentList.Find(r =>
                {
                    return r.ItemID == item.ItemID;
                });
                if (reagent != null)
                {
                    NeedNumber = reagent.Number;
                }
            }


            // Example: that recipe needs 10 of the fragment and the stack holds 12, so this
            // returns 1; a stack of 9, or no recipe found (need stays 0), returns 0.
            if (NeedNumber > 0 && item.Number >= NeedNumber)
            {
                return 1;
            }
        }



        return 0;


    }


    /// <summary>
    /// 计算英雄是否可以合成  _(:3」∠)_
    /// </summary>
    /// <returns>The can merge chips.</returns>
    public static int getCanMergeHeroChips(this model.hero.HeroContainer hero)
    {
        // Returns 1 only for hero-fragment containers that hold at least FragmentTotal pieces;
        // other container types always give 0.
        if (hero.type == ContainerType.HERO_FRAGMENT)
        {
            int NeedNumber = hero.FragmentTotal;
            int getNumber = hero.FragmentCount;

            if (getNumber >= NeedNumber)
            {
                return 1;
            }
        }

        return 0;
    }



    /// <summary>
    /// 获取玩家所有碎片能合成的英雄个数
    /// </summary>
    /// <returns>The can merge chips.</returns>
    public static int getCanMergeHeroChipsTotal()
    {
        int total = 0;

        List<Item> heros = new List<Item>();
        // A missing gamer or inventory leaves the list empty, so the total is 0.
        if (LocalCache.Gamer != null && LocalCache.Gamer.ItemList != null)
        {
            heros = LocalCache.Gamer.ItemList.
                FindAll(h =>
                {
                    return h.Data != null && h.Data.Type == ItemType.HeroFragment;
                });
        }


        if (heros.Count > 0)
        {
            foreach (Item src in heros)
            {
                if (src.Data.HeroID > 0)
                {
                    // 该英雄碎片数量
                    int NeedNumber = src.Number;
                    int getNumber = 0;
                    // 当前碎片可合成的英雄
                    List<ItemSource> sources = DrasaNia.Framework.SourceCache<ItemSource>.GetSourceList().ToList();
                    // The hero's definition is the first entry with the same HeroID that is not
                    // itself a fragment; its recipe decides how many fragments are needed.
                    ItemSource source = sources.Find(it =>
                    {
                        return it.HeroID == src.Data.HeroID && it.Type != ItemType.HeroFragment;
                    });
                    if (source != null && source.ForgeReagentList != null)
                    {
                        Reagent reagen = source.ForgeReagentList.Find(it =>
                                          {
                                              return it.ItemID == src.Data.ItemID;
                                          });
                        if (reagen != null)
                        {
                            getNumber = reagen.Number;
                            // Example: the player holds 30 fragments and the recipe asks for 30,
                            // so this counts one mergeable hero; 29 would not count.
                            if (NeedNumber >= getNumber)
                            {
                                total++;
                            }
                        }
                    }
                }
            }
        }

        return total;
    }

    public static int getItemIDByHeroID(int heroID)
    {
        // Returns 0 when no definition with Type None carries this HeroID.
        int itemId = 0;
        // 当前碎片可合成的英雄
        List<ItemSource> sources = DrasaNia.Framework.SourceCache<ItemSource>.GetSourceList().ToList();
        ItemSource source = sources.Find(it =>
        {
            return it.HeroID == heroID && it.Type == ItemType.None;
        });
        if (source != null)
        {
            return source.ItemID;
        }



        return itemId;
    }


    public static bool checkHeroChipsCanMergeByHero(int heroID)
    {
        // 当前碎片可合成的英雄
        List<ItemSource> sources = DrasaNia.Framework.SourceCache<ItemSource>.GetSourceList().ToList();
        // The hero itself is taken as the definition with this HeroID and Type None; the
        // definition with Type HeroFragment and the same HeroID is the fragment.
        ItemSource source = sources.Find(it =>
        {
            return it.HeroID == heroID && it.Type == ItemType.None;
        });

        bool flag = false;
        if (source != null && source.ForgeReagentList.Count > 0)
        {
            // 角色的碎片              
            Item itemFragment = LocalCache.Gamer.ItemList.
                                Find(h =>
                                {
                                    // Only the player's first fragment stack for this hero is
                                    // compared against the recipe.
                                    return h.Data.Type == ItemType.HeroFragment && h.Data.HeroID == heroID;
                                });

            ItemSource heroChips = sources.
                                    Find(it =>
                                    {
                                        return it.HeroID == heroID && it.Type == ItemType.HeroFragment;
                                    });
            if (itemFragment != null && heroChips != null)
            {
                Reagent reagen = source.ForgeReagentList.
                                 Find(it =>
                                 {
                                     return it.ItemID == heroChips.ItemID;
                                 });
                // The check needs the hero's recipe to list the fragment and the stack to hold at
                // least the listed amount; any missing piece leaves the result false.
                if (reagen != null && itemFragment.Number >= reagen.Number)
                {
                    flag = true;
                }
            }

        }
        return flag;
    }
}
