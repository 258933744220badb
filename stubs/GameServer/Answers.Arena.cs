// Stand-in for the game's server: the arena answers and the ladders. The arena is the gamers the stand-in keeps,
// ranked (a gamer joins at the bottom), with a few rivals the stand-in holds above them, so that a lone gamer has
// someone to fight. A run of the arena (StartArena, within the day's free and bought starts) draws rivals ranked
// near the gamer; each challenge (Challenge) hands out the BattleInfo of the gamer's formation against the rival's
// defence formation (group -1, set by SetSNatureFormation), which the game fights in its ARENA scene; InformResult
// takes its result: a win over a better-ranked rival swaps the two ranks, a loss holds the next challenge back for a
// while (CleanCooldown ends the wait), and both get a record (a rival gamer online is told at once). The run ends at
// GlobalVar.MaxArenaWinTimes wins or MaxArenaLoseTimes losses and pays its reward (GetArenaReward). QueryArenaRank and
// QueryLadder rank the gamers the stand-in keeps.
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
        /// The battle row of the arena's fight (its map).
        /// </summary>
        const int ARENA_BATTLE_ID = 31;

        /// <summary>
        /// The group of the rival's heroes in an arena BattleInfo: an even group is the defending side.
        /// </summary>
        const int DEFENDER_GROUP = 2;

        /// <summary>
        /// The gems a rivals' refresh and a cooldown's clean cost (HeroArenaPanel.doRefresh and doCleanCD check 50).
        /// </summary>
        const int ARENA_REFRESH_COST = 50;
        const int ARENA_CLEAN_COOLDOWN_COST = 50;

        /// <summary>
        /// From this VIP level a cooldown is cleaned for free (HeroArenaPanel shows its clean button free then).
        /// </summary>
        const int ARENA_FREE_CLEAN_VIP_LEVEL = 3;

        /// <summary>
        /// The PvP tokens a challenge pays, won or lost (InPVPState's private WIN_PVPTOKEN and LOSE_PVPTOKEN, which its
        /// result dialogs show).
        /// </summary>
        const int ARENA_WIN_PVPTOKEN = 10;
        const int ARENA_LOSE_PVPTOKEN = 5;

        /// <summary>
        /// A refresh draws the rivals from this many places above the gamer (a run starts with the nearest).
        /// </summary>
        const int ARENA_RIVAL_REACH = 10;

        /// <summary>
        /// The entries QueryArenaRank lists from the top.
        /// </summary>
        const int ARENA_RANK_LIST_NUMBER = 50;

        /// <summary>
        /// The rivals the stand-in holds: not gamers, made from the tables' heroes (id, name, level, heroes; the first
        /// leads). Their ids are plain numbers, so a rival card's tap can be typed. They rank above the gamers until
        /// beaten.
        /// </summary>
        static readonly object[][] STAND_IN_RIVALS =
        {
            new object[] { "00000000-0000-0000-0000-000000000001", "守擂·关羽", 12, new[] { 101, 102 } },
            new object[] { "00000000-0000-0000-0000-000000000002", "守擂·张辽", 8, new[] { 102, 101 } },
            new object[] { "00000000-0000-0000-0000-000000000003", "守擂·新兵", 3, new[] { 102 } },
        };

        /// <summary>
        /// The arena, ranked: the first is rank 1.
        /// </summary>
        static List<ArenaGamerData> arena;

        static bool AnswerArena(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.QueryArena:
                    {
                        // A gamer below GlobalVar.MinArenaLevel holds no rank: the arena is refused.
                        ArenaGamerData own = JoinArena(gamer);
                        replies.Add(own != null ? ArenaQuery(gamer, own, ticket) : Fail(GameExceptionType.GamerLevelNotEnough, ticket));
                    }
                    return true;
                case MessageCode.StartArena:
                    StartArena(gamer, Convert.ToBoolean(request.VarTable.Get(1)), ticket, replies);
                    return true;
                case MessageCode.RefreshList:
                    RefreshList(gamer, ticket, replies);
                    return true;
                case MessageCode.Challenge:
                    Challenge(gamer, Convert.ToInt32(request.VarTable.Get(1)), Convert.ToInt32(request.VarTable.Get(2)), ticket, replies);
                    return true;
                case MessageCode.InformResult:
                    if (gamer.CurrentBattleInfo == null || gamer.CurrentBattleInfo.Type != BattleType.Arena)
                    {
                        return false;
                    }
                    FinishChallenge(gamer, request.ObjectTable.Get(1).Deserialize<BattleResult>(), ticket, replies);
                    return true;
                case MessageCode.CleanCooldown:
                    CleanCooldown(gamer, ticket, replies);
                    return true;
                case MessageCode.GetArenaReward:
                    GetArenaReward(gamer, ticket, replies);
                    return true;
                case MessageCode.QueryArenaRank:
                    {
                        ArenaGamerData own = JoinArena(gamer);
                        Message msg = new Message(GameLogType.ArenaQueryRank, ticket);
                        msg.AddObj(arena.Take(ARENA_RANK_LIST_NUMBER).Select(a => a.ToDisplay()).ToList());
                        // Obj[1] the gamer's own row, none for a gamer out of the arena (QueryArenaRank reads it so).
                        msg.AddObj(own != null ? own.ToDisplay() : null);
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.QueryLadder:
                    replies.Add(Ladder((LadderType)Convert.ToInt32(request.VarTable.Get(1)), ticket));
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The arena as it stands now: the stand-in's rivals first, then every gamer of the arena's level
        /// (GlobalVar.MinArenaLevel) in the order they were made (a new one at the bottom); the gamers' formations as
        /// they are now. Returns the gamer's entry.
        /// </summary>
        static ArenaGamerData JoinArena(Gamer gamer)
        {
            if (arena == null)
            {
                arena = STAND_IN_RIVALS.Select(r => new ArenaGamerData { BattleGamer = StandInRival(Guid.Parse((string)r[0]), (string)r[1], (int)r[2], (int[])r[3]) }).ToList();
                arena.ForEach(a => a.GamerID = a.BattleGamer.GamerID);
            }
            foreach (Gamer other in World.Gamers().Where(g => g.Level >= GlobalVar.MinArenaLevel).OrderBy(g => g.CoreData.CreatedTime))
            {
                if (!arena.Has(a => a.GamerID == other.GamerID))
                {
                    arena.Add(new ArenaGamerData { GamerID = other.GamerID });
                }
            }
            for (int i = 0; i < arena.Count; i++)
            {
                arena[i].Rank = i + 1;
                Gamer other = World.FindGamer(arena[i].GamerID);
                if (other != null)
                {
                    arena[i].BattleGamer = ArenaBattleGamer(other);
                }
            }
            return arena.Find(a => a.GamerID == gamer.GamerID);
        }

        /// <summary>
        /// A rival of the stand-in: the heroes at the level, in the slots of the first formation.
        /// </summary>
        static BattleGamer StandInRival(Guid id, string name, int level, int[] heroIDs)
        {
            FormationSource formation = SourceCache<FormationSource>.GetSourceList().OrderBy(f => f.FormationID).First();
            BattleGamer rival = new BattleGamer { GamerID = id, Name = name, Level = level, FormationID = formation.FormationID };
            for (int i = 0; i < heroIDs.Length && i < formation.SlotList.Count; i++)
            {
                HeroSource hero = SourceCache<HeroSource>.GetSource(heroIDs[i]);
                FormationHero slot = new FormationHero(formation.SlotList[i]);
                MobSource mob = SourceCache<MobSource>.GetSource(hero.MobID);
                rival.HeroInfoList.Add(new BattleHeroInfo
                {
                    LineIndex = slot.LineIndex,
                    Column = slot.Column,
                    MobID = hero.MobID,
                    Level = level,
                    Rank = 1,
                    SkillList = mob != null ? mob.SkillList.Select(s => s.DeepClone()).ToList() : new List<MobSkill>(),
                    IsLeader = i == 0,
                    HP = -1,
                });
            }
            rival.Avatar = SourceCache<HeroSource>.GetSource(heroIDs[0]).Icon;
            return rival;
        }

        /// <summary>
        /// A gamer as the arena shows and fights it: the heroes of its defence group.
        /// </summary>
        static BattleGamer ArenaBattleGamer(Gamer gamer)
        {
            FormationGroup formation = gamer.PvEData.FormationGroupList.Find(f => f.Group == World.DEFENSE_GROUP) ?? new FormationGroup { Group = World.DEFENSE_GROUP };
            return new BattleGamer
            {
                GamerID = gamer.GamerID,
                Name = gamer.Name,
                Level = gamer.Level,
                Avatar = gamer.GetAvatar(),
                Fighting = gamer.GetFighting(formation),
                FormationID = formation.FormationID,
                HeroInfoList = HeroGroup(gamer, formation, DEFENDER_GROUP).HeroInfoList,
            };
        }

        /// <summary>
        /// ArenaQuery as ArenaDispatcher.QueryArena reads it: Int[0..4] rank, wins, losses, the day's starts and buys,
        /// Dat[0] the next challenge's time, Obj[0] the rivals, Obj[1] the records.
        /// </summary>
        static Message ArenaQuery(Gamer gamer, ArenaGamerData own, int ticket)
        {
            GamerArenaData data = gamer.ArenaData;
            Message msg = new Message(GameLogType.ArenaQuery, ticket);
            msg.AddInt(own.Rank);
            msg.AddInt(data.Win);
            msg.AddInt(data.Lose);
            msg.AddInt(data.DailyChallengeTimes);
            msg.AddInt(data.DailyBuyTimes);
            msg.AddDateTime(data.NextChallengeTime);
            msg.AddObj(Rivals(gamer));
            msg.AddObj(own.HistoryList);
            return msg;
        }

        static List<ArenaGamerDisplay> Rivals(Gamer gamer)
        {
            return gamer.ArenaData.OpponentList
                .Select(o => arena.Find(a => a.GamerID == o.TargetID))
                .Where(a => a != null)
                .Select(a => a.ToDisplay())
                .ToList();
        }

        /// <summary>
        /// GlobalVar.MaxArenaOpponentNumber rivals drawn from the reach places just above the gamer (those just below
        /// when too few are above), best first.
        /// </summary>
        static void DrawRivals(Gamer gamer, ArenaGamerData own, int reach)
        {
            int index = arena.IndexOf(own);
            List<ArenaGamerData> above = arena.Take(index).Reverse().Take(reach).OrderBy(a => random.Next()).ToList();
            List<ArenaGamerData> rivals = above.Concat(arena.Skip(index + 1)).Take(GlobalVar.MaxArenaOpponentNumber).OrderBy(a => a.Rank).ToList();
            gamer.ArenaData.OpponentList = rivals.Select((a, i) => new ArenaOpponent { Index = i, TargetID = a.GamerID }).ToList();
        }

        /// <summary>
        /// StartArena(useRMB): a run starts when none is going and none waits for its reward, with one of the day's
        /// free starts (Calculation.GetArenaFreeChallengeTimes) or a bought one (GetArenaDailyBuyTimes a day, at
        /// GetArenaBuyCost gems). Replies DepositPay for a bought one, ArenaNew, then ArenaQuery with the run's rivals.
        /// </summary>
        static void StartArena(Gamer gamer, bool useRMB, int ticket, List<Message> replies)
        {
            ArenaGamerData own = JoinArena(gamer);
            GamerArenaData data = gamer.ArenaData;
            int cost = Calculation.Instance().GetArenaBuyCost(data.DailyBuyTimes);
            GameExceptionType refusal = data.HasFinished ? GameExceptionType.ArenaNotRewarded
                : data.OpponentList.Count > 0 ? GameExceptionType.ArenaNotFinished
                : !useRMB && data.DailyChallengeTimes >= Calculation.Instance().GetArenaFreeChallengeTimes(gamer.VIPData.Level) ? GameExceptionType.ArenaChallengeTimeIsMax
                : useRMB && data.DailyBuyTimes >= Calculation.Instance().GetArenaDailyBuyTimes(gamer.VIPData.Level) ? GameExceptionType.ArenaDailyBuyTimeIsMax
                : useRMB && gamer.ValueList.Get(GameValueType.RMB) < cost ? GameExceptionType.GamerRMBNotEnough
                : GameExceptionType.NONE;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }
            if (useRMB)
            {
                replies.Add(PayRMB(gamer, cost, ticket));
                data.DailyBuyTimes++;
            }
            else
            {
                data.DailyChallengeTimes++;
            }
            data.Win = 0;
            data.Lose = 0;
            DrawRivals(gamer, own, GlobalVar.MaxArenaOpponentNumber);
            replies.Add(new Message(GameLogType.ArenaNew, ticket));
            replies.Add(ArenaQuery(gamer, own, ticket));
        }

        /// <summary>
        /// RefreshList: other rivals for the run going, for ARENA_REFRESH_COST gems. Replies DepositPay, then
        /// ArenaRefreshOpponent (Obj[0] the rivals).
        /// </summary>
        static void RefreshList(Gamer gamer, int ticket, List<Message> replies)
        {
            ArenaGamerData own = JoinArena(gamer);
            if (gamer.ArenaData.OpponentList.Count == 0 || gamer.ArenaData.HasFinished)
            {
                replies.Add(Fail(GameExceptionType.ArenaNotExist, ticket));
                return;
            }
            if (gamer.ValueList.Get(GameValueType.RMB) < ARENA_REFRESH_COST)
            {
                replies.Add(Fail(GameExceptionType.GamerRMBNotEnough, ticket));
                return;
            }
            replies.Add(PayRMB(gamer, ARENA_REFRESH_COST, ticket));
            DrawRivals(gamer, own, ARENA_RIVAL_REACH);
            Message msg = new Message(GameLogType.ArenaRefreshOpponent, ticket);
            msg.AddObj(Rivals(gamer));
            replies.Add(msg);
        }

        /// <summary>
        /// Challenge(formationGroup, opponentIndex): a rival of the run going, out of the cooldown, with heroes in the
        /// group. The BattleInfo (the group's heroes against the rival's) is kept until the result comes. Replies
        /// ArenaChallenge (Obj[0] the BattleInfo).
        /// </summary>
        static void Challenge(Gamer gamer, int group, int opponentIndex, int ticket, List<Message> replies)
        {
            JoinArena(gamer);
            GamerArenaData data = gamer.ArenaData;
            FormationGroup formation = gamer.PvEData.FormationGroupList.Find(f => f.Group == group);
            ArenaOpponent opponent = data.OpponentList.Find(o => o.Index == opponentIndex);
            ArenaGamerData rival = opponent != null ? arena.Find(a => a.GamerID == opponent.TargetID) : null;
            GameExceptionType refusal = data.OpponentList.Count == 0 ? GameExceptionType.ArenaNotExist
                : data.HasFinished ? GameExceptionType.ArenaNotRewarded
                : data.NextChallengeTime > DateTime.Now ? GameExceptionType.ArenaNotFinished
                : rival == null ? GameExceptionType.ArenaOpponentNotExist
                : formation == null || formation.HeroList.Count == 0 ? GameExceptionType.CampaignRuleInvalid
                : GameExceptionType.NONE;
            if (refusal != GameExceptionType.NONE)
            {
                replies.Add(Fail(refusal, ticket));
                return;
            }

            BattleInfo info = new BattleInfo { UniqueID = Guid.NewGuid(), BattleID = ARENA_BATTLE_ID, Type = BattleType.Arena };
            info.Var.TargetID = rival.GamerID;
            info.GroupList.Add(HeroGroup(gamer, formation, ATTACKER_GROUP));
            info.GroupList.Add(new BattleGroupInfo
            {
                Group = DEFENDER_GROUP,
                GamerName = rival.BattleGamer.Name,
                UsingFormationID = rival.BattleGamer.FormationID,
                HeroInfoList = rival.BattleGamer.HeroInfoList.Select(h => h.DeepClone()).ToList(),
            });
            gamer.CurrentBattleInfo = info;

            Message msg = new Message(GameLogType.ArenaChallenge, ticket);
            msg.AddObj(info);
            replies.Add(msg);
        }

        /// <summary>
        /// InformResult(BattleResult) of an arena challenge. A win over a better-ranked rival swaps the two ranks; a
        /// loss holds the next challenge back GlobalVar.ArenaLoseWaitTime minutes. Both sides get a record. Replies
        /// DepositGain (the PvP tokens), then ArenaFinishChallenge (Int[0] the rank, Dat[0] the next challenge's time,
        /// Obj[0] the record, Obj[1] the new rivals when the rank changed, else none).
        /// </summary>
        static void FinishChallenge(Gamer gamer, BattleResult result, int ticket, List<Message> replies)
        {
            BattleInfo info = TakeBattle(gamer, result, ticket, replies);
            if (info == null)
            {
                return;
            }
            ArenaGamerData own = JoinArena(gamer);
            ArenaGamerData rival = arena.Find(a => a.GamerID == info.Var.TargetID);
            GamerArenaData data = gamer.ArenaData;
            bool win = result.HasWin;

            own.PreviousRank = own.Rank;
            rival.PreviousRank = rival.Rank;
            if (win && rival.Rank < own.Rank)
            {
                arena[rival.Rank - 1] = own;
                arena[own.PreviousRank - 1] = rival;
                own.Rank = rival.PreviousRank;
                rival.Rank = own.PreviousRank;
            }
            if (win)
            {
                data.Win++;
                own.WinStreak++;
                own.TotalWin++;
            }
            else
            {
                data.Lose++;
                own.WinStreak = 0;
                data.NextChallengeTime = DateTime.Now.AddMinutes(GlobalVar.ArenaLoseWaitTime);
            }

            ArenaChallengeHistory record = new ArenaChallengeHistory
            {
                TargetID = rival.GamerID, Name = rival.BattleGamer.Name, Avatar = rival.BattleGamer.Avatar,
                IsChallenge = true, Rank = own.Rank, HasWin = win, Date = DateTime.Now
            };
            own.HistoryList.Record(record, GlobalVar.MaxArenaHistoryRecordNumber);
            ArenaChallengeHistory rivalRecord = new ArenaChallengeHistory
            {
                TargetID = own.GamerID, Name = own.BattleGamer.Name, Avatar = own.BattleGamer.Avatar,
                IsChallenge = false, Rank = rival.Rank, HasWin = !win, Date = record.Date
            };
            rival.HistoryList.Record(rivalRecord, GlobalVar.MaxArenaHistoryRecordNumber);
            Gamer rivalGamer = World.FindGamer(rival.GamerID);
            if (rivalGamer != null)
            {
                // ArenaBeChallenged as ArenaDispatcher.BeChallenged reads it: Int[0] the new rank, Obj[0] the record.
                Message challenged = new Message(GameLogType.ArenaBeChallenged, 0);
                challenged.AddInt(rival.Rank);
                challenged.AddObj(rivalRecord);
                World.Push(rivalGamer, challenged);
            }

            int tokens = win ? ARENA_WIN_PVPTOKEN : ARENA_LOSE_PVPTOKEN;
            gamer.ValueList.Change(GameValueType.PvPToken, tokens);
            Message gain = Deposit(GameLogType.DepositGain, 0, 0, new List<Item>(), ticket);
            gain.Int[2] = (int)GameValueType.PvPToken;
            gain.Int[3] = tokens;
            replies.Add(gain);
            Progress(gamer, ObjectiveTriggerType.FinishArenaBattle, 0, ticket, replies);

            bool rankChanged = own.Rank != own.PreviousRank;
            if (rankChanged)
            {
                DrawRivals(gamer, own, GlobalVar.MaxArenaOpponentNumber);
            }
            Message msg = new Message(GameLogType.ArenaFinishChallenge, ticket);
            msg.AddInt(own.Rank);
            msg.AddDateTime(data.NextChallengeTime);
            msg.AddObj(record);
            msg.AddObj(rankChanged ? Rivals(gamer) : new List<ArenaGamerDisplay>());
            replies.Add(msg);
        }

        /// <summary>
        /// CleanCooldown: the wait after a loss ends, for ARENA_CLEAN_COOLDOWN_COST gems below VIP level
        /// ARENA_FREE_CLEAN_VIP_LEVEL. Replies DepositPay when paid, then ArenaCleanCooldown.
        /// </summary>
        static void CleanCooldown(Gamer gamer, int ticket, List<Message> replies)
        {
            GamerArenaData data = gamer.ArenaData;
            bool paid = gamer.VIPData.Level < ARENA_FREE_CLEAN_VIP_LEVEL;
            if (data.NextChallengeTime <= DateTime.Now)
            {
                replies.Add(Fail(GameExceptionType.ArenaCooldownNoNeedClean, ticket));
                return;
            }
            if (paid && gamer.ValueList.Get(GameValueType.RMB) < ARENA_CLEAN_COOLDOWN_COST)
            {
                replies.Add(Fail(GameExceptionType.GamerRMBNotEnough, ticket));
                return;
            }
            if (paid)
            {
                replies.Add(PayRMB(gamer, ARENA_CLEAN_COOLDOWN_COST, ticket));
            }
            data.NextChallengeTime = DateTime.MinValue;
            replies.Add(new Message(GameLogType.ArenaCleanCooldown, ticket));
        }

        /// <summary>
        /// GetArenaReward: a finished run pays the reward of its wins (RewardType.Arena, CompareValue the wins, at most
        /// MaxArenaWinTimes) and the next run may start. Replies DepositGain, then ArenaFinish.
        /// </summary>
        static void GetArenaReward(Gamer gamer, int ticket, List<Message> replies)
        {
            GamerArenaData data = gamer.ArenaData;
            RewardSource source = SourceCache<RewardSource>.GetSourceList()
                .FirstOrDefault(r => r.Type == RewardType.Arena && r.CompareValue == Math.Min(GlobalVar.MaxArenaWinTimes, data.Win));
            if (!data.HasFinished)
            {
                replies.Add(Fail(GameExceptionType.ArenaNotFinished, ticket));
                return;
            }
            if (source == null)
            {
                replies.Add(Fail(GameExceptionType.ArenaRewardNotExist, ticket));
                return;
            }
            int rmb = 0, money = 0;
            GameValue other = new GameValue { Type = GameValueType.None };
            foreach (GameValue value in source.RewardValueList)
            {
                gamer.ValueList.Change(value.Type, value.Value);
                if (value.Type == GameValueType.RMB) rmb += value.Value;
                else if (value.Type == GameValueType.Money) money += value.Value;
                else other = value;
            }
            List<Item> trackList = new List<Item>();
            foreach (ItemReward item in source.RewardItemRewardList)
            {
                gamer.ItemData.ItemList.AddItem(new Item { ItemID = item.ItemID, Number = item.Number }, trackList);
            }
            // DepositGain carries one value besides gems and money (Int[2] its type, Int[3] the amount).
            Message gain = Deposit(GameLogType.DepositGain, rmb, money, trackList.Distinct().ToList(), ticket);
            gain.Int[2] = (int)other.Type;
            gain.Int[3] = other.Value;
            replies.Add(gain);

            data.Win = 0;
            data.Lose = 0;
            data.OpponentList.Clear();
            replies.Add(new Message(GameLogType.ArenaFinish, ticket));
        }

        /// <summary>
        /// The ladder of the gamers the stand-in keeps, as LadderDispatcher reads it (Obj[0] the list): level, strength
        /// (the fighting of formation group 1), gems charged or gems used, best first.
        /// </summary>
        static Message Ladder(LadderType type, int ticket)
        {
            List<Gamer> gamers = World.Gamers();
            Message msg;
            switch (type)
            {
                case LadderType.Strength:
                    msg = new Message(GameLogType.LadderQuery_Strength, ticket);
                    msg.AddObj(gamers.OrderByDescending(g => g.GetFighting()).Select((g, i) => new StrengthLadder
                    {
                        Key = g.GamerID, Rank = i + 1, PreviousRank = i + 1, CompareValue = g.GetFighting(), Display = LadderDisplay(g), Level = g.Level
                    }).ToList());
                    return msg;
                case LadderType.ChargeRMB:
                    msg = new Message(GameLogType.LadderQuery_ChargeRMB, ticket);
                    msg.AddObj(LevelLadders(gamers, g => g.VIPData.ChargedRMB));
                    return msg;
                case LadderType.ConsumeRMB:
                    msg = new Message(GameLogType.LadderQuery_ConsumeRMB, ticket);
                    msg.AddObj(LevelLadders(gamers, g => g.VIPData.UsedRMB));
                    return msg;
                default:
                    msg = new Message(GameLogType.LadderQuery_Level, ticket);
                    msg.AddObj(LevelLadders(gamers, g => g.Level));
                    return msg;
            }
        }

        static List<LevelLadder> LevelLadders(List<Gamer> gamers, Func<Gamer, long> value)
        {
            return gamers.OrderByDescending(value).Select((g, i) => new LevelLadder
            {
                Key = g.GamerID, Rank = i + 1, PreviousRank = i + 1, CompareValue = value(g), Display = LadderDisplay(g), Fighting = g.GetFighting()
            }).ToList();
        }

        static GamerLadderDisplay LadderDisplay(Gamer gamer)
        {
            GamerLadderDisplay display = new GamerLadderDisplay { GamerName = gamer.Name, VIPLevel = gamer.VIPData.DisplayVIPLevel, Level = gamer.Level };
            FormationGroup formation = gamer.PvEData.FormationGroupList.Find(f => f.Group == 1);
            if (formation != null)
            {
                foreach (FormationHero fhero in formation.HeroList)
                {
                    Hero hero = gamer.PvEData.HeroList.Find(h => h.UniqueID == fhero.HeroUniqueID);
                    if (hero != null)
                    {
                        display.HeroList.Add(new HeroDisplaySimple { HeroID = hero.HeroID, Level = hero.Level, Rank = hero.Rank });
                    }
                }
            }
            return display;
        }
    }
}
