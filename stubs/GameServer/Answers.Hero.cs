// Stand-in for the game's server: the heroes' answers. The formation (SetFormation), selling, feeding, evolving,
// fusing, breaking through, ranking up and skilling up heroes, buying hero slots and forging a hero from its
// fragments: each checks what the game's rules check and answers with the replies HeroDispatcher,
// FormationDispatcher, ItemDispatcher and GamerDispatcher.DepositChange read, or Fail with the GameExceptionType
// CoreDispatcher.Error reads. Costs, exp and levels come from Calculation, ExpHelper and the hero tables.
using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;
using static CYMEZO.Game.HeroHelper;

namespace GameServer
{
    public static partial class Answers
    {
        /// <summary>
        /// Slots one BuyHeroSlot adds, for the gems FarmUIManager.onBuyHeroRoomClick shows and checks.
        /// </summary>
        public const int HERO_SLOT_STEP = 5;
        public const int HERO_SLOT_COST = 50;

        static bool AnswerHero(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.SetFormation:
                case MessageCode.SetSNatureFormation:
                    SetFormation(gamer, request.Type == MessageCode.SetSNatureFormation, request.ObjectTable.Get(1).Deserialize<FormationGroup>(), ticket, replies);
                    return true;
                case MessageCode.SellHero:
                    SellHero(gamer, HeroIDs(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.FeedHero:
                    FeedHero(gamer, request.VarTable.GetGuid(1), HeroIDs(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.EvoHero:
                    EvolveHero(gamer, request.VarTable.GetGuid(1), Convert.ToBoolean(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.FusionHero:
                    FuseHeroes(gamer, HeroIDs(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)),
                        Convert.ToBoolean(request.VarTable.Get(3)), ticket, replies);
                    return true;
                case MessageCode.BrkHero:
                    BreakThrough(gamer, request.VarTable.GetGuid(1), HeroIDs(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.RankHero:
                    RankUp(gamer, request.VarTable.GetGuid(1), ticket, replies);
                    return true;
                case MessageCode.UpgradeSkill:
                    UpgradeSkill(gamer, request.VarTable.GetGuid(1), Convert.ToInt32(request.VarTable.Get(2)),
                        HeroIDs(request.VarTable.Get(3)), ticket, replies);
                    return true;
                case MessageCode.BuyHeroSlot:
                    BuyHeroSlot(gamer, ticket, replies);
                    return true;
                case MessageCode.ForgeItem:
                    {
                        // Only a hero card is forged here, from its fragments (HeroInfoPanel.onMergeClick); other items are
                        // not this area's.
                        ItemSource card = SourceCache<ItemSource>.GetSource(Convert.ToInt32(request.VarTable.Get(1)));
                        if (card == null || card.Type != ItemType.Hero)
                        {
                            return false;
                        }
                        ForgeFragments(gamer, card, ticket, replies);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// SetFormation(FormationGroup): the group's heroes stand in the formation's open slots, one leader at most;
        /// the group replaces the gamer's group of that number. SetSNatureFormation sets the defence group
        /// (World.DEFENSE_GROUP) by the same rules. FormationRenew answers.
        /// </summary>
        static void SetFormation(Gamer gamer, bool defense, FormationGroup group, int ticket, List<Message> replies)
        {
            FormationSource formation = SourceCache<FormationSource>.GetSource(group.FormationID);
            GameExceptionType refusal = GameExceptionType.NONE;
            if (formation == null || formation.RequireLevel > gamer.CoreData.Level)
                refusal = GameExceptionType.FormationNotFound;
            else if (defense ? group.Group != World.DEFENSE_GROUP
                : group.Group < 1 || group.Group > Calculation.Instance().GetFormationGroupMaxNumber(gamer.CoreData.Level, gamer.VIPData.Level))
                refusal = GameExceptionType.FormationGroupNumberInvalid;
            else if (group.HeroList.Count == 0)
                refusal = GameExceptionType.FormationRequireHero;
            else if (group.HeroList.Count > Calculation.Instance().GetFormationHeroMaxNumber(gamer.CoreData.Level))
                refusal = GameExceptionType.FormationTooManyHeroes;
            else if (group.HeroList.Any(f => gamer.GetHero(f.HeroUniqueID) == null)
                || group.HeroList.Select(f => f.HeroUniqueID).Distinct().Count() < group.HeroList.Count)
                refusal = GameExceptionType.FormationHeroNotFound;
            else if (group.HeroList.Any(f => !formation.SlotList.Contains(GetFormationSlot(f.LineIndex, f.Column)))
                || group.HeroList.Select(f => GetFormationSlot(f.LineIndex, f.Column)).Distinct().Count() < group.HeroList.Count)
                refusal = GameExceptionType.FormationInvalidSlot;
            else if (group.HeroList.Count(f => f.IsLeader) > 1)
                refusal = GameExceptionType.FormationLeaderInvalidNumber;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            gamer.PvEData.FormationGroupList.RemoveAll(g => g.Group == group.Group);
            gamer.PvEData.FormationGroupList.Add(group);
            if (!defense)
            {
                gamer.PvEData.GroupID = group.Group;
            }
            replies.Add(new Message(GameLogType.FormationRenew, ticket));
        }

        /// <summary>
        /// SellHero("id;id…"): the heroes go for their price (HeroHelper.GetSellPrice); none in a formation.
        /// </summary>
        static void SellHero(Gamer gamer, List<Guid> heroIDs, int ticket, List<Message> replies)
        {
            GameExceptionType refusal = CheckMaterials(gamer, Guid.Empty, heroIDs, GameExceptionType.HeroSellCannotBeFormationHero);
            if (heroIDs.Count == 0)
                refusal = GameExceptionType.HeroSellNothing;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            int price = gamer.GetHeroList(heroIDs).Sum(h => global::HeroHelper.GetSellPrice(h));
            RemoveHeroes(gamer, heroIDs);
            gamer.ValueList.Change(GameValueType.Money, price);

            Message sell = new Message(GameLogType.HeroSell, ticket);
            sell.AddObj(heroIDs);
            replies.Add(sell);
            replies.Add(Deposit(GameLogType.DepositGain, 0, price, new List<Item>(), ticket));
        }

        /// <summary>
        /// FeedHero(hero, "id;id…"): the eaten heroes go, the hero gains their exp (Calculation.GetHeroMergeExp) and
        /// money is paid (GetHeroMergeCost).
        /// </summary>
        static void FeedHero(Gamer gamer, Guid heroID, List<Guid> materialIDs, int ticket, List<Message> replies)
        {
            Hero hero = gamer.GetHero(heroID);
            GameExceptionType refusal = CheckMaterials(gamer, heroID, materialIDs, GameExceptionType.HeroMergeCannotUseFormationHero);
            if (hero == null)
                refusal = GameExceptionType.HeroNotFound;
            else if (materialIDs.Count == 0)
                refusal = GameExceptionType.HeroMergeMaterialNumberInvalid;
            else if (hero.Level >= hero.MaxLevel)
                refusal = GameExceptionType.HeroLevelIsMax;
            int cost = 0, exp = 0;
            if (refusal == GameExceptionType.NONE)
            {
                List<Hero> materials = gamer.GetHeroList(materialIDs);
                cost = Calculation.Instance().GetHeroMergeCost(hero, materials);
                exp = Calculation.Instance().GetHeroMergeExp(materials);
                if (gamer.ValueList.Get(GameValueType.Money) < cost)
                    refusal = GameExceptionType.GamerMoneyNotEnough;
            }
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            RemoveHeroes(gamer, materialIDs);
            gamer.ValueList.Change(GameValueType.Money, -cost);
            hero.GainExp(exp, ExpType.Curve, hero.Data.ExpCurve);

            replies.Add(Deposit(GameLogType.DepositPay, 0, cost, new List<Item>(), ticket));
            Message merge = new Message(GameLogType.HeroMerge, ticket);
            merge.AddInt(0);
            merge.AddObj(materialIDs);
            merge.AddObj(hero);
            merge.AddDouble((double)exp);
            replies.Add(merge);
        }

        /// <summary>
        /// EvoHero(hero, useRMB): a hero at its top level with the evolve materials of its row (heroes of those ids,
        /// none in a formation; gems for the missing ones, as far as the VIP level allows) becomes its EvolveID hero.
        /// </summary>
        static void EvolveHero(Gamer gamer, Guid heroID, bool useRMB, int ticket, List<Message> replies)
        {
            Hero hero = gamer.GetHero(heroID);
            List<Guid> materialIDs = new List<Guid>();
            GameExceptionType refusal = GameExceptionType.NONE;
            if (hero == null)
                refusal = GameExceptionType.HeroNotFound;
            else if (!hero.CanEvolve || SourceCache<HeroSource>.GetSource(hero.Data.EvolveID) == null)
                refusal = GameExceptionType.HeroEvolveInvalid;
            else if (hero.Level < hero.MaxLevel)
                refusal = GameExceptionType.HeroLevelNotEnough;
            List<HeroSource> materialSources = refusal == GameExceptionType.NONE
                ? hero.Data.EvolveMaterialList.Select(id => SourceCache<HeroSource>.GetSource(id)).ToList()
                : new List<HeroSource>();
            int money = 0, rmb = 0;
            if (refusal == GameExceptionType.NONE)
            {
                List<HeroSource> missing = new List<HeroSource>();
                foreach (int materialID in hero.Data.EvolveMaterialList)
                {
                    Hero material = gamer.PvEData.HeroList.FirstOrDefault(h => h.HeroID == materialID && h.UniqueID != heroID
                        && !materialIDs.Contains(h.UniqueID) && !IsInFormation(gamer, h.UniqueID));
                    if (material != null)
                        materialIDs.Add(material.UniqueID);
                    else if (useRMB)
                        missing.Add(SourceCache<HeroSource>.GetSource(materialID));
                    else
                    {
                        refusal = GameExceptionType.HeroEvolveMaterialNotEnough;
                        break;
                    }
                }
                // With gems, the materials the gamer has go as in the material evolve, and gems pay for the missing
                // ones only (HeroEvoMenuManager.onShortClick's cost).
                if (useRMB)
                {
                    if (hero.Data.StarLevel > Calculation.Instance().GetMaxEvolveRMBHeroStarLevel(gamer.VIPData.Level))
                        refusal = GameExceptionType.HeroCannotEvolveUsingRMB;
                    rmb = Calculation.Instance().GetHeroEvolveRMBCost(hero, missing);
                }
                money = Calculation.Instance().GetHeroEvolveCost(hero, materialSources);
            }
            if (refusal == GameExceptionType.NONE && gamer.ValueList.Get(GameValueType.Money) < money)
                refusal = GameExceptionType.GamerMoneyNotEnough;
            if (refusal == GameExceptionType.NONE && gamer.ValueList.Get(GameValueType.RMB) < rmb)
                refusal = GameExceptionType.GamerRMBNotEnough;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            RemoveHeroes(gamer, materialIDs);
            gamer.ValueList.Change(GameValueType.Money, -money);
            // The evolved hero keeps its place: the same unique id, its rank and equipment, from level 1.
            Hero evolved = NewHero(hero.Data.EvolveID, heroID);
            evolved.Rank = hero.Rank;
            evolved.EquipList = hero.EquipList;
            gamer.PvEData.HeroList[gamer.PvEData.HeroList.IndexOf(hero)] = evolved;
            gamer.PvEData.WikiList.RenewWiki(evolved.HeroID, WikiStatus.Normal);

            replies.Add(Deposit(GameLogType.DepositPay, 0, money, new List<Item>(), ticket));
            if (rmb > 0)
            {
                replies.Add(PayRMB(gamer, rmb, ticket));
            }
            Message evolve = new Message(GameLogType.HeroEvolve, ticket);
            evolve.AddString(heroID.ToString());
            evolve.AddObj(materialIDs);
            evolve.AddObj(evolved);
            replies.Add(evolve);
        }

        /// <summary>
        /// FusionHero("id;id…", starLevel, isAdvance): 3 heroes (5 for the advanced fusion) of that star level, none
        /// in a formation, make a hero of their HeroForgeGroupSource's drops, for its cost.
        /// </summary>
        static void FuseHeroes(Gamer gamer, List<Guid> materialIDs, int starLevel, bool isAdvance, int ticket, List<Message> replies)
        {
            HeroForgeGroupSource group = SourceCache<HeroForgeGroupSource>.GetSourceList()
                .FirstOrDefault(g => g.StarLevel == starLevel && g.IsAdvance == isAdvance);
            GameExceptionType refusal = CheckMaterials(gamer, Guid.Empty, materialIDs, GameExceptionType.HeroForgeCannotUseFormationHero);
            if (refusal == GameExceptionType.NONE)
            {
                if (group == null)
                    refusal = GameExceptionType.HeroForgeMaxStarLevel;
                else if (materialIDs.Count != (isAdvance ? 5 : 3))
                    refusal = GameExceptionType.HeroForgeMaterialInvalidCount;
                else if (gamer.GetHeroList(materialIDs).Any(h => h.Data.StarLevel != starLevel))
                    refusal = GameExceptionType.HeroForgeRequireSameStarLevel;
                else if (gamer.ValueList.Get(GameValueType.Money) < group.Cost)
                    refusal = GameExceptionType.GamerMoneyNotEnough;
            }
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            ItemSource drop = SourceCache<ItemSource>.GetSource(Pick(group.DropList).ItemID);
            RemoveHeroes(gamer, materialIDs);
            gamer.ValueList.Change(GameValueType.Money, -group.Cost);
            Message added = AddHero(gamer, NewHero(drop.HeroID, Guid.NewGuid()), ticket);

            replies.Add(Deposit(GameLogType.DepositPay, 0, group.Cost, new List<Item>(), ticket));
            // HeroDispatcher.Forge passes Bool[0], Int[0] and Int[1] on; HeroFusionMenuManager.fusionResult reads the
            // flag as the high fusion and the second int as the item made (the hero's card).
            Message forge = new Message(GameLogType.HeroForge, ticket);
            forge.AddBool(isAdvance);
            forge.AddInt(drop.HeroID);
            forge.AddInt(drop.ItemID);
            forge.AddObj(materialIDs);
            replies.Add(forge);
            replies.Add(added);
        }

        /// <summary>
        /// BrkHero(hero, "id;id…"): a 4 or 5 star hero at its top level eats the PowerUpMaterial heroes of that level
        /// and can go PowerLevel + 1 (ten levels more), for Calculation.GetHeroPowerUpCost.
        /// </summary>
        static void BreakThrough(Gamer gamer, Guid heroID, List<Guid> materialIDs, int ticket, List<Message> replies)
        {
            Hero hero = gamer.GetHero(heroID);
            GameExceptionType refusal = CheckMaterials(gamer, heroID, materialIDs, GameExceptionType.HeroCannotUseFormationHero);
            int cost = 0;
            if (refusal == GameExceptionType.NONE)
            {
                PowerUpMaterial material = hero == null ? null
                    : hero.Data.PowerUpMaterialList.FirstOrDefault(m => m.RequireLevel == hero.MaxLevel);
                if (hero == null)
                    refusal = GameExceptionType.HeroNotFound;
                else if (hero.Data.StarLevel < 4)
                    refusal = GameExceptionType.HeroPowerUpStarLevelInvalid;
                else if (hero.PowerLevel >= Calculation.Instance().GetHeroMaxPowerLevel(hero) || material == null)
                    refusal = GameExceptionType.HeroPowerUpLevelMax;
                else if (hero.Level < hero.MaxLevel)
                    refusal = GameExceptionType.HeroLevelNotEnough;
                else if (materialIDs.Count != material.Number || gamer.GetHeroList(materialIDs).Any(h => h.HeroID != material.HeroID))
                    refusal = GameExceptionType.HeroPowerUpMaterialNumberInvalid;
                else if (gamer.ValueList.Get(GameValueType.Money) < (cost = Calculation.Instance().GetHeroPowerUpCost(hero)))
                    refusal = GameExceptionType.GamerMoneyNotEnough;
            }
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            RemoveHeroes(gamer, materialIDs);
            gamer.ValueList.Change(GameValueType.Money, -cost);
            hero.PowerLevel++;

            replies.Add(Deposit(GameLogType.DepositPay, 0, cost, new List<Item>(), ticket));
            Message powerUp = new Message(GameLogType.HeroPowerUp, ticket);
            powerUp.AddInt(cost);
            powerUp.AddObj(materialIDs);
            powerUp.AddObj(hero);
            replies.Add(powerUp);
        }

        /// <summary>
        /// RankHero(hero): a hero wearing every rank equipment of its rank goes rank + 1, up to
        /// Calculation.GetHeroMaxRank; the equipment is used up.
        /// </summary>
        static void RankUp(Gamer gamer, Guid heroID, int ticket, List<Message> replies)
        {
            Hero hero = gamer.GetHero(heroID);
            GameExceptionType refusal = GameExceptionType.NONE;
            if (hero == null)
                refusal = GameExceptionType.HeroNotFound;
            else if (hero.Rank >= Calculation.Instance().GetHeroMaxRank(hero.Data.StarLevel, gamer.CoreData.Level))
                refusal = GameExceptionType.HeroRankIsMax;
            else if (hero.Data.RankEquipList.Where(r => r.Rank == hero.Rank).Any(r => !hero.EquipList.Any(e => e.ItemID == r.ItemID)))
                refusal = GameExceptionType.HeroEquipRankNotComplete;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            hero.EquipList = new List<Item>();
            hero.Rank++;
            Message rank = new Message(GameLogType.HeroUpgradeRank, ticket);
            rank.AddString(heroID.ToString());
            replies.Add(rank);
        }

        /// <summary>
        /// UpgradeSkill(hero, skillID, "id;id…"): the eaten heroes give the skill exp (GetHeroUpgradeSkillExp) for
        /// GetHeroUpgradeSkillCost.
        /// </summary>
        static void UpgradeSkill(Gamer gamer, Guid heroID, int skillID, List<Guid> materialIDs, int ticket, List<Message> replies)
        {
            Hero hero = gamer.GetHero(heroID);
            MobSkill skill = hero != null ? hero.SkillList.Find(s => s.SkillID == skillID) : null;
            GameExceptionType refusal = CheckMaterials(gamer, heroID, materialIDs, GameExceptionType.HeroCannotUseFormationHero);
            int cost = 0, exp = 0;
            if (refusal == GameExceptionType.NONE)
            {
                if (hero == null)
                    refusal = GameExceptionType.HeroNotFound;
                else if (skill == null)
                    refusal = GameExceptionType.HeroHasNoSuchSkill;
                else if (materialIDs.Count == 0)
                    refusal = GameExceptionType.HeroMergeMaterialNumberInvalid;
                else if (skill.Level >= skill.MaxLevel)
                    refusal = GameExceptionType.HeroSkillIsMaxLevel;
                else if (gamer.ValueList.Get(GameValueType.Money) < (cost = Calculation.Instance().GetHeroUpgradeSkillCost(skill, materialIDs.Count)))
                    refusal = GameExceptionType.GamerMoneyNotEnough;
            }
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            exp = Calculation.Instance().GetHeroUpgradeSkillExp(gamer.GetHeroList(materialIDs), skillID);
            RemoveHeroes(gamer, materialIDs);
            gamer.ValueList.Change(GameValueType.Money, -cost);
            skill.GainExp(exp, ExpType.Skill, skill.Data.ExpCurve);

            replies.Add(Deposit(GameLogType.DepositPay, 0, cost, new List<Item>(), ticket));
            Message upgrade = new Message(GameLogType.HeroUpgradeSkill, ticket);
            upgrade.AddString(heroID.ToString());
            upgrade.AddInt(skillID);
            upgrade.AddInt(exp);
            upgrade.AddInt(cost);
            upgrade.AddObj(materialIDs);
            replies.Add(upgrade);
        }

        /// <summary>
        /// BuyHeroSlot: five more hero slots for fifty gems, up to Calculation.GetMaxHeroSlotNumber of the VIP level.
        /// </summary>
        static void BuyHeroSlot(Gamer gamer, int ticket, List<Message> replies)
        {
            GameExceptionType refusal = GameExceptionType.NONE;
            if (gamer.PvEData.MaxHeroSlotNumber + HERO_SLOT_STEP > Calculation.Instance().GetMaxHeroSlotNumber(gamer.VIPData.Level))
                refusal = GameExceptionType.HeroIsFull;
            else if (gamer.ValueList.Get(GameValueType.RMB) < HERO_SLOT_COST)
                refusal = GameExceptionType.GamerRMBNotEnough;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            replies.Add(PayRMB(gamer, HERO_SLOT_COST, ticket));
            gamer.PvEData.MaxHeroSlotNumber += HERO_SLOT_STEP;
            Message slot = new Message(GameLogType.HeroBuyCapacity, ticket);
            slot.AddInt(0);
            slot.AddInt(gamer.PvEData.MaxHeroSlotNumber);
            replies.Add(slot);
        }

        /// <summary>
        /// ForgeItem(hero card): the fragments the card asks for (its ForgeReagentList) and its ForgeCost make the
        /// hero, if the hero room has a slot.
        /// </summary>
        static void ForgeFragments(Gamer gamer, ItemSource fragment, int ticket, List<Message> replies)
        {
            List<Item> reagents = CYMEZO.Game.ItemHelper.GetItemList(fragment.ForgeReagentList);
            GameExceptionType refusal = GameExceptionType.NONE;
            if (reagents.Count == 0 || SourceCache<HeroSource>.GetSource(fragment.HeroID) == null)
                refusal = GameExceptionType.ItemCannotUse;
            else if (gamer.ItemData.GetMissItemList(reagents).Count > 0)
                refusal = GameExceptionType.ItemIsNotEnough;
            else if (gamer.PvEData.HeroList.Count >= gamer.PvEData.MaxHeroSlotNumber)
                refusal = GameExceptionType.HeroIsFull;
            else if (gamer.ValueList.Get(GameValueType.Money) < fragment.ForgeCost)
                refusal = GameExceptionType.GamerMoneyNotEnough;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            List<Item> used = new List<Item>();
            foreach (Item reagent in reagents)
            {
                gamer.ItemData.ItemList.RemoveItem(reagent.ItemID, reagent.Number, ref used);
            }
            gamer.ValueList.Change(GameValueType.Money, -fragment.ForgeCost);
            Message added = AddHero(gamer, NewHero(fragment.HeroID, Guid.NewGuid()), ticket);

            Message pay = Deposit(GameLogType.DepositPay, 0, fragment.ForgeCost, used, ticket);
            replies.Add(pay);
            Message forge = new Message(GameLogType.ItemForge, ticket);
            forge.AddInt(fragment.ItemID);
            replies.Add(forge);
            replies.Add(added);
        }

        /// <summary>
        /// The material heroes: each the gamer's, none twice, none the target hero and none in a formation.
        /// </summary>
        static GameExceptionType CheckMaterials(Gamer gamer, Guid heroID, List<Guid> materialIDs, GameExceptionType inFormation)
        {
            if (materialIDs.Distinct().Count() < materialIDs.Count || materialIDs.Any(id => gamer.GetHero(id) == null))
                return GameExceptionType.HeroNotFound;
            if (materialIDs.Contains(heroID))
                return GameExceptionType.HeroMergeCannotUseMaterial;
            if (materialIDs.Any(id => IsInFormation(gamer, id)))
                return inFormation;
            return GameExceptionType.NONE;
        }

        static bool IsInFormation(Gamer gamer, Guid heroID)
        {
            return gamer.PvEData.FormationGroupList.Any(g => g.HeroList.Any(f => f.HeroUniqueID == heroID));
        }

        /// <summary>
        /// "id;id…" as the hero screens join the heroes' unique ids; empty gives none.
        /// </summary>
        static List<Guid> HeroIDs(string joined)
        {
            return (joined ?? string.Empty).Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(Guid.Parse).ToList();
        }

        static void RemoveHeroes(Gamer gamer, List<Guid> heroIDs)
        {
            gamer.PvEData.HeroList.RemoveAll(h => heroIDs.Contains(h.UniqueID));
        }

        /// <summary>
        /// A hero of that id at level 1 and rank 1, with its mob's skills: every new hero of the gamer's is made here.
        /// </summary>
        public static Hero NewHero(int heroID, Guid uniqueID)
        {
            Hero hero = new Hero { UniqueID = uniqueID, HeroID = heroID, Level = 1, Rank = 1 };
            MobSource mob = SourceCache<MobSource>.GetSource(hero.Data.MobID);
            if (mob != null)
            {
                hero.SkillList = mob.SkillList.Select(s => s.DeepClone()).ToList();
            }
            return hero;
        }

        /// <summary>
        /// The hero joins the gamer's heroes and its wiki: HeroAdd, as HeroDispatcher.AddHero reads it (Obj[0] the hero).
        /// </summary>
        public static Message AddHero(Gamer gamer, Hero hero, int ticket)
        {
            gamer.PvEData.HeroList.Add(hero);
            gamer.PvEData.WikiList.RenewWiki(hero.HeroID, WikiStatus.Normal);
            Message msg = new Message(GameLogType.HeroAdd, ticket);
            msg.AddObj(hero);
            return msg;
        }
    }
}
