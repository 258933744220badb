// Stand-in for the game's server: the tower answers. Choosing a difficulty (EnterTower) draws a tower with floors of
// that difficulty and a rival a floor; a floor's battle (EnterTowerBattle) hands out the BattleInfo of the gamer's
// formation, with the HP the tower's earlier floors left, against the floor's rival, which the game fights in its
// ARENA scene; InformResult takes its result: a win climbs a floor, and the heroes' HP and the fury carry on to the
// next. A floor won opens its chest (OpenTowerChest: the floor's money, tower tokens and a drop), and ResetTower starts
// the tower again within the day's resets.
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
        /// The group of a floor's rival in a tower BattleInfo: an even group is the defending side.
        /// </summary>
        const int TOWER_RIVAL_GROUP = 2;

        /// <summary>
        /// A tower hero with this HP is at full HP (HeroContainer.getCurrentHp); 0 is dead.
        /// </summary>
        const int TOWER_FULL_HP = -1;

        static bool AnswerTower(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.EnterTower:
                    EnterTower(gamer, (TowerDifficulty)Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.EnterTowerBattle:
                    EnterTowerBattle(gamer, Convert.ToInt32(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.InformResult:
                    if (gamer.CurrentBattleInfo == null || gamer.CurrentBattleInfo.Type != BattleType.Tower)
                    {
                        return false;
                    }
                    FinishTowerBattle(gamer, request.ObjectTable.Get(1).Deserialize<BattleResult>(), ticket, replies);
                    return true;
                case MessageCode.OpenTowerChest:
                    OpenTowerChest(gamer, ticket, replies);
                    return true;
                case MessageCode.ResetTower:
                    ResetTower(gamer, ticket, replies);
                    return true;
            }
            return false;
        }

        /// <summary>
        /// EnterTower(difficulty): a difficulty the gamer's level reaches (Calculation.GetRequireLevel), in a tower not
        /// yet chosen. One of the towers with floors of that difficulty is drawn; each of its floors gets a rival, and
        /// the gamer's heroes start at full HP. Replies TowerEnter (Obj[0] the GamerTowerData).
        /// </summary>
        static void EnterTower(Gamer gamer, TowerDifficulty difficulty, int ticket, List<Message> replies)
        {
            GamerTowerData tower = gamer.TowerData;
            if (tower.HasInit || !Enum.IsDefined(typeof(TowerDifficulty), difficulty) || difficulty == TowerDifficulty.Unknown
                || gamer.Level < Calculation.Instance().GetRequireLevel(difficulty))
            {
                replies.Add(Fail(GameExceptionType.TowerEnterInvalid, ticket));
                return;
            }
            List<TowerSource> sources = SourceCache<TowerSource>.GetSourceList().Where(t => TowerFloor(t, difficulty) != null).ToList();
            if (sources.Count == 0)
            {
                replies.Add(Fail(GameExceptionType.TowerSourceInvalid, ticket));
                return;
            }
            TowerSource source = sources[random.Next(sources.Count)];

            tower.TowerID = source.TowerID;
            tower.Difficulty = difficulty;
            tower.CurrentFloor = 0;
            tower.CurrentRewardFloor = 0;
            tower.Energy = 0;
            tower.BattleGamerList = Enumerable.Range(0, TowerFloor(source, difficulty).MoneyList.Count)
                .Select(floor => TowerRival(source, difficulty, floor)).ToList();
            tower.BattleHeroList = gamer.PvEData.HeroList.Select(h => new TowerHero { HeroID = h.UniqueID, HP = TOWER_FULL_HP }).ToList();

            Message msg = new Message(GameLogType.TowerEnter, ticket);
            msg.AddObj(tower);
            replies.Add(msg);
        }

        /// <summary>
        /// The floors' data of a difficulty in a tower, or null.
        /// </summary>
        static TowerFloorData TowerFloor(TowerSource source, TowerDifficulty difficulty)
        {
            return source.TowerDataList.Find(d => d.Difficulty == difficulty);
        }

        /// <summary>
        /// A floor's entry of a list of the floors' data: the last entry for the floors past it, 0 for none.
        /// </summary>
        static int TowerFloorValue(List<int> list, int floor)
        {
            return list.Count == 0 ? 0 : list[Math.Min(floor, list.Count - 1)];
        }

        /// <summary>
        /// A floor's rival, held by the stand-in as it holds no other gamers for the tower: the tables' heroes in the
        /// first formation's slots (the first leads), a level higher a floor and ten a difficulty, at full HP.
        /// </summary>
        static BattleGamer TowerRival(TowerSource source, TowerDifficulty difficulty, int floor)
        {
            int level = (int)difficulty * 10 + floor;
            FormationSource formation = SourceCache<FormationSource>.GetSourceList().OrderBy(f => f.FormationID).First();
            List<HeroSource> heroes = SourceCache<HeroSource>.GetSourceList().Where(h => h.Type == HeroType.Hero && !h.IsHidden)
                .Take(formation.SlotList.Count).ToList();
            BattleGamer rival = new BattleGamer
            {
                GamerID = Guid.NewGuid(),
                Name = source.Name + (floor + 1),
                Level = level,
                FormationID = formation.FormationID,
            };
            for (int i = 0; i < heroes.Count; i++)
            {
                FormationHero slot = new FormationHero(formation.SlotList[i]);
                MobSource mob = SourceCache<MobSource>.GetSource(heroes[i].MobID);
                rival.HeroInfoList.Add(new BattleHeroInfo
                {
                    LineIndex = slot.LineIndex,
                    Column = slot.Column,
                    MobID = heroes[i].MobID,
                    Level = level,
                    Rank = 1,
                    SkillList = mob != null ? mob.SkillList.Select(s => s.DeepClone()).ToList() : new List<MobSkill>(),
                    IsLeader = i == 0,
                    HP = TOWER_FULL_HP,
                });
            }
            return rival;
        }

        /// <summary>
        /// EnterTowerBattle(formationGroup): the current floor of a chosen tower, once every floor won has had its chest
        /// opened (UITowerLevelManager lets no other floor be tapped), with a formation of heroes alive that meets the
        /// tower's rules. The BattleInfo (the group's heroes with their tower HP, against the floor's rival) is kept
        /// until the result comes. Replies TowerBattleEnter (Obj[0] the BattleInfo).
        /// </summary>
        static void EnterTowerBattle(Gamer gamer, int group, int ticket, List<Message> replies)
        {
            GamerTowerData tower = gamer.TowerData;
            FormationGroup formation = gamer.PvEData.FormationGroupList.Find(f => f.Group == group);
            if (!tower.HasInit || tower.Data == null || tower.CurrentFloor >= tower.BattleGamerList.Count || tower.CurrentRewardFloor < tower.CurrentFloor)
            {
                replies.Add(Fail(GameExceptionType.TowerEnterInvalid, ticket));
                return;
            }
            List<Hero> heroes = formation == null ? new List<Hero>()
                : formation.HeroList.Select(f => gamer.PvEData.HeroList.Find(h => h.UniqueID == f.HeroUniqueID)).Where(h => h != null).ToList();
            List<CampaignRule> triggered;
            tower.Data.RuleList.Filter(heroes, out triggered);
            if (heroes.Count == 0 || triggered.Count != tower.Data.RuleList.Count
                || heroes.Any(h => tower.BattleHeroList.Has(t => t.HeroID == h.UniqueID && t.HP == 0)))
            {
                replies.Add(Fail(GameExceptionType.TowerFormationHeroInvalid, ticket));
                return;
            }
            foreach (Hero hero in heroes.Where(h => !tower.BattleHeroList.Has(t => t.HeroID == h.UniqueID)))
            {
                tower.BattleHeroList.Add(new TowerHero { HeroID = hero.UniqueID, HP = TOWER_FULL_HP });
            }

            BattleGamer rival = tower.BattleGamerList[tower.CurrentFloor];
            BattleInfo info = new BattleInfo { UniqueID = Guid.NewGuid(), BattleID = tower.Data.BattleID, Type = BattleType.Tower };
            info.GroupList.Add(HeroGroup(gamer, formation, ATTACKER_GROUP));
            info.GroupList.Add(new BattleGroupInfo { Group = TOWER_RIVAL_GROUP, GamerName = rival.Name, UsingFormationID = rival.FormationID, HeroInfoList = rival.HeroInfoList });
            info.Var.TargetID = rival.GamerID;
            info.Var.TowerHeroList = tower.BattleHeroList.Where(t => heroes.Has(h => h.UniqueID == t.HeroID)).ToList();
            info.Var.Energy = tower.Energy;
            gamer.CurrentBattleInfo = info;

            Message msg = new Message(GameLogType.TowerBattleEnter, ticket);
            msg.AddObj(info);
            replies.Add(msg);
        }

        /// <summary>
        /// InformResult(BattleResult) of a floor's battle. The heroes keep the HP the battle left them (TowerState: the
        /// survivors' HP on a win, 0 on a loss); a win climbs a floor with the fury left, a loss leaves the rival the HP
        /// the battle left it. Replies TowerFinish (Bool[0] the win, Obj[0] the GamerTowerData).
        /// </summary>
        static void FinishTowerBattle(Gamer gamer, BattleResult result, int ticket, List<Message> replies)
        {
            BattleInfo info = TakeBattle(gamer, result, ticket, replies);
            if (info == null)
            {
                return;
            }
            GamerTowerData tower = gamer.TowerData;
            foreach (TowerHero hero in result.TowerHeroList)
            {
                TowerHero kept = tower.BattleHeroList.Find(t => t.HeroID == hero.HeroID);
                if (kept != null)
                {
                    kept.HP = hero.HP;
                }
            }
            if (result.HasWin)
            {
                tower.CurrentFloor++;
                tower.Energy = result.Energy;
            }
            else if (result.HeroInfoList.Count > 0)
            {
                tower.BattleGamerList[tower.CurrentFloor].HeroInfoList = result.HeroInfoList;
            }

            Message msg = new Message(GameLogType.TowerFinish, ticket);
            msg.AddBool(result.HasWin);
            msg.AddObj(tower);
            replies.Add(msg);
        }

        /// <summary>
        /// OpenTowerChest: the chest of the first floor won whose chest is shut; none is refused. It pays the floor's
        /// money and tower tokens and a drop of the floor's drop group. Replies DepositGain (the money and tower
        /// tokens, and the item slots as they now stand), then TowerChestOpen (Int[0] the next chest's floor, Obj[0]
        /// the items, Obj[1] the values).
        /// </summary>
        static void OpenTowerChest(Gamer gamer, int ticket, List<Message> replies)
        {
            GamerTowerData tower = gamer.TowerData;
            TowerFloorData floorData = tower.HasInit && tower.Data != null ? TowerFloor(tower.Data, tower.Difficulty) : null;
            if (floorData == null || tower.CurrentRewardFloor >= tower.CurrentFloor)
            {
                replies.Add(Fail(GameExceptionType.TowerOpenChest, ticket));
                return;
            }
            int floor = tower.CurrentRewardFloor;
            List<GameValue> valueList = new List<GameValue>
            {
                new GameValue { Type = GameValueType.Money, Value = TowerFloorValue(floorData.MoneyList, floor) },
                new GameValue { Type = GameValueType.TowerToken, Value = TowerFloorValue(floorData.TokenList, floor) },
            };
            List<Item> itemList = new List<Item>();
            Item drop = GachaRoll(SourceCache<ItemDropGroupSource>.GetSource(TowerFloorValue(floorData.ItemDropGroupList, floor)));
            if (drop != null)
            {
                itemList.Add(drop);
            }

            List<Item> trackList = new List<Item>();
            foreach (GameValue value in valueList)
            {
                gamer.ValueList.Change(value.Type, value.Value);
            }
            foreach (Item item in itemList)
            {
                gamer.ItemData.ItemList.AddItem(new Item { ItemID = item.ItemID, Number = item.Number }, trackList);
            }
            tower.CurrentRewardFloor++;

            replies.Add(Deposit(GameLogType.DepositGain, 0, valueList[0].Value, GameValueType.TowerToken, valueList[1].Value, trackList.Distinct().ToList(), ticket));

            Message msg = new Message(GameLogType.TowerChestOpen, ticket);
            msg.AddInt(tower.CurrentRewardFloor);
            msg.AddObj(itemList);
            msg.AddObj(valueList);
            replies.Add(msg);
        }

        /// <summary>
        /// ResetTower: the tower starts again (a difficulty is chosen anew), within the VIP level's resets a day
        /// (Calculation.GetMaxTowerResetTimes). Replies TowerReset (Obj[0] the GamerTowerData).
        /// </summary>
        static void ResetTower(Gamer gamer, int ticket, List<Message> replies)
        {
            int resetTimes = gamer.TowerData.DailyResetTimes;
            if (resetTimes >= Calculation.Instance().GetMaxTowerResetTimes(gamer.VIPData.Level))
            {
                replies.Add(Fail(GameExceptionType.TowerOutOfResetTimes, ticket));
                return;
            }
            gamer.TowerData = new GamerTowerData { DailyResetTimes = resetTimes + 1 };

            Message msg = new Message(GameLogType.TowerReset, ticket);
            msg.AddObj(gamer.TowerData);
            replies.Add(msg);
        }
    }
}
