/*
 * Static handlers apply server messages about heroes to the cached local gamer. Each one reads its
 * arguments by index from the message's typed lists (Obj entries are deserialized; Int, Dbl, Str
 * and Bool entries are read directly) and changes LocalCache.Gamer's hero list, wiki list or slot
 * limit. It then broadcasts a NotifyType through ClientNotifier. Every handler finishes its cache
 * changes before calling NotifyAll, and a handler that returns early sends nothing. Heroes used up
 * as materials are removed by matching their UniqueID against a Guid list carried in the message.
 */
using System.Collections.Generic;
using model;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK
{
    /// <summary>
    /// 英雄相关数据更新
    /// </summary>
    public static class HeroDispatcher
    {
        /// <summary>
        /// Replaces the whole wiki list with the server's copy instead of merging into it, and
        /// notifies with no event arguments.
        /// </summary>
        public static void QueryHeroWikiList(Message msg)
        {
            var list = msg.Obj.Get(0).Deserialize<List<HeroWiki>>();
            var myGamer = LocalCache.Gamer;
            myGamer.HeroWikiList = list;
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroWikiQuery, null);
        }

        public static void AddHero(Message msg)
        {
            var hero = msg.Obj.Get(0).Deserialize<Hero>();
            var myGamer = LocalCache.Gamer;
            myGamer.AddHero(hero);
            // After the hero is added, its wiki entry for HeroID is set to WikiStatus.Normal.
            myGamer.HeroWikiList.RenewWiki(hero.HeroID, WikiStatus.Normal);

            var evt = new GameEvent();
            evt.addArgs(hero);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroAdd, evt);
        }

        /// <summary>
        /// Applies a merge result: the hero from the message replaces the Hero of the cached
        /// container with the same UniqueID, and every container whose hero UniqueID is in the
        /// merge list is removed.
        /// </summary>
        public static void Merge(Message msg)
        {
            int slotKey = msg.Int.Get(0);
            var mergeList = msg.Obj.Get(0).Deserialize<List<System.Guid>>();
            Hero hero = msg.Obj.Get(1).Deserialize<Hero>();
            double exp = msg.Dbl.Get(0);

            var myGamer = LocalCache.Gamer;
            //overwrite hero
            var target = myGamer.HeroList.Find(h => h.Hero.UniqueID == hero.UniqueID);

            // Runs after the target lookup, so the target reference is already held. With an empty
            // merge list nothing is removed.
            myGamer.HeroList.RemoveAll(h => mergeList.Has(sid => sid == h.Hero.UniqueID));

            // If no cached hero has the incoming UniqueID, nothing is overwritten, but the
            // notification is still sent.
            if (target != null)
            {
                target.Hero = hero;
            }

            // Listeners receive the new hero, the slot key and the exp value, in that order.
            var evt = new GameEvent();
            evt.addArgs(hero);
            evt.addArgs(slotKey);
            evt.addArgs(exp);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroMerge, evt);
        }

        /// <summary>
        /// Drops every sold hero from the cache and forwards the same Guid list to listeners. Guids
        /// that match no cached hero remove nothing.
        /// </summary>
        public static void Sell(Message msg)
        {
            var sellList = msg.Obj.Get(0).Deserialize<List<System.Guid>>();

            var myGamer = LocalCache.Gamer;
            myGamer.HeroList.RemoveAll(h => sellList.Has(sid => sid == h.Hero.UniqueID));

            var evt = new GameEvent();
            evt.addArgs(sellList);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroSell, evt);
        }

        /// <summary>
        /// Evolution swaps rather than mutates: the old hero and all material heroes are removed,
        /// the server's new hero object is added, and its wiki entry is set to Normal.
        /// </summary>
        public static void Evolve(Message msg)
        {
            // The old hero's id arrives in the string list and is read as a Guid.
            var oldHeroID = msg.Str.GetGuid(0);
            var materialList = msg.Obj.Get(0).Deserialize<List<System.Guid>>();
            var newhero = msg.Obj.Get(1).Deserialize<Hero>();

            var myGamer = LocalCache.Gamer;
            myGamer.HeroList.RemoveAll(h => h.Hero.UniqueID == oldHeroID);
            myGamer.HeroList.RemoveAll(h => materialList.Has(mid => mid == h.Hero.UniqueID));
            myGamer.AddHero(newhero);
            myGamer.HeroWikiList.RenewWiki(newhero.HeroID, WikiStatus.Normal);

            var evt = new GameEvent();
            evt.addArgs(newhero);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroEvolve, evt);
        }

        /// <summary>
        /// Applies a rank-up locally without a new hero object from the server. The equip list is
        /// replaced with an empty list and Rank goes up by one, so rank 3 becomes 4.
        /// </summary>
        public static void UpgradeRank(Message msg)
        {
            var heroID = msg.Str.GetGuid(0);

            var myGamer = LocalCache.Gamer;
            var hero = myGamer.GetHero(heroID);
            // An unknown hero id ends the handler with no change and no notification.
            if (hero == null)
            {
                return;
            }

            hero.Hero.EquipList = new System.Collections.Generic.List<Item>();
            hero.Hero.Rank++;

            var evt = new GameEvent();
            evt.addArgs(hero);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroUpgradeRank, evt);
        }

        /// <summary>
        /// Only the consumed material heroes are removed from the cache. The success flag, unit id
        /// and gold figure are passed to HeroFusion listeners as received.
        /// </summary>
        public static void Forge(Message msg)
        { 
            var updateSuccessed = msg.Bool.Get(0);
            int unitID = msg.Int.Get(0);
            int requireGold = msg.Int.Get(1);
            var materialList = msg.Obj.Get(0).Deserialize<List<System.Guid>>();

            var myGamer = LocalCache.Gamer;
            myGamer.HeroList.RemoveAll(h => materialList.Has(mid => mid == h.Hero.UniqueID));

            var evt = new GameEvent();
            evt.addArgs(updateSuccessed);
            evt.addArgs(unitID);
            evt.addArgs(requireGold);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroFusion, evt);
        }

        public static void PowerUp(Message msg)
        {
            int goldCost = msg.Int.Get(0);
            var materialList = msg.Obj.Get(0).Deserialize<List<System.Guid>>();
            var hero = msg.Obj.Get(1).Deserialize<Hero>();

            var myGamer = LocalCache.Gamer;
            var heroContainer = myGamer.GetHero(hero.UniqueID);
            if (heroContainer == null)
            {
                return;
            }
            // The old level is read before the container's Hero is replaced below. For example, a
            // cached level of 10 and an incoming level of 13 sends 3 as the second event argument.
            var oldLev = heroContainer.Hero.Level;
            myGamer.HeroList.RemoveAll(h => materialList.Has(mid => mid == h.Hero.UniqueID));
            heroContainer.Hero = hero;

            var evt = new GameEvent();
            evt.addArgs(hero);
            evt.addArgs(hero.Level - oldLev);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroBrk, evt);
        }

        /// <summary>
        /// The cached skill is changed in place: it gains the message's exp through GainExp with
        /// its own data's ExpCurve, and the material heroes are then removed.
        /// </summary>
        public static void UpgradeSkill(Message msg)
        {
            var heroID = msg.Str.GetGuid(0);
            var skillID = msg.Int.Get(0);
            var exp = msg.Int.Get(1);
            var goldRequire = msg.Int.Get(2);
            var materialList = msg.Obj.Get(0).Deserialize<List<System.Guid>>();

            var myGamer = LocalCache.Gamer;
            var heroContainer = myGamer.GetHero(heroID);
            if (heroContainer == null)
            {
                return;
            }
            var skill = heroContainer.Hero.SkillList.Find(s => s.SkillID == skillID);
            skill.GainExp(exp, ExpType.Skill, skill.Data.ExpCurve);
            myGamer.HeroList.RemoveAll(h => materialList.Has(mid => mid == h.Hero.UniqueID));

            // The event carries the hero container, not the bare hero, followed by skill id, exp
            // and gold amount.
            var evt = new GameEvent();
            evt.addArgs(heroContainer);
            evt.addArgs(skillID);
            evt.addArgs(exp);
            evt.addArgs(goldRequire);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroUpgradeSkill, evt);
        }

        /// <summary>
        /// The server sends the new absolute slot cap, which overwrites MaxHeroSlotNumber instead
        /// of being added to it. Only the item id is forwarded to listeners.
        /// </summary>
        public static void BuyHeroSlot(Message msg)
        {
            int itemID = msg.Int.Get(0);
            int maxSlotNumber = msg.Int.Get(1);

            var myGamer = LocalCache.Gamer;
            myGamer.MaxHeroSlotNumber = maxSlotNumber;

            var evt = new GameEvent();
            evt.addArgs(itemID);
            ClientNotifier.Instance().NotifyAll(NotifyType.HeroBuyCapacity, evt);
        }
    }
}
