// Stand-in for the game's server: what it keeps in memory. One Gamer for each user id that signed in (made on
// its first login from the tables), the server's own ServerData (the special activities of the table) and the
// system mails.
using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static class World
    {
        public const int START_LEVEL = 1;
        public const int START_MONEY = 10000;
        public const int START_HERO_NUMBER = 2;

        /// <summary>
        /// The group of the defence formation, the one the arena fights a challenged gamer with (LocalGamer.DefenseGroup).
        /// </summary>
        public const int DEFENSE_GROUP = -1;

        public static ServerData Server = new ServerData();
        public static List<SystemMail> MailList = new List<SystemMail>();
        static Dictionary<string, Gamer> gamerTable = new Dictionary<string, Gamer>();

        /// <summary>
        /// Every special activity of the table runs from today and never ends (DateTime.MaxValue, as
        /// GamerHelper.getEndTime reads it).
        /// </summary>
        public static void Initialize()
        {
            foreach (SpecialActivitySource source in SourceCache<SpecialActivitySource>.GetSourceList())
            {
                Server.SpecialActivityList.Add(new SpecialActivity
                {
                    UniqueID = Guid.NewGuid(),
                    SpecialActivityID = source.SpecialActivityID,
                    Status = ActivityStatus.Ongoing,
                    StartTime = DateTime.Today,
                    EndTime = DateTime.MaxValue,
                    NextRenewTime = DateTime.MaxValue,
                    RemoveTime = DateTime.MaxValue,
                    EnableGetReward = true
                });
            }
            // A limited gacha's activity shows a featured hero, VarTable[0] (UIActivityGachaManager.initMenu): the hero
            // of the first drop of its gacha.
            foreach (GachaSource source in SourceCache<GachaSource>.GetSourceList())
            {
                SpecialActivity activity = Server.SpecialActivityList.Find(a => a.SpecialActivityID == source.RelatedSpecialActivityID);
                ItemDropGroupSource group = SourceCache<ItemDropGroupSource>.GetSource(source.ItemDropGroupID);
                ItemSource first = group != null && group.DropList.Count > 0 ? SourceCache<ItemSource>.GetSource(group.DropList[0].ItemID) : null;
                if (activity != null && activity.VarTable.Count == 0 && first != null && first.IsHero)
                {
                    activity.VarTable.Add(first.HeroID.ToString());
                }
            }
        }

        public static Gamer FindGamer(string username)
        {
            return gamerTable.Get(username);
        }

        public static Gamer FindGamer(Guid gamerID)
        {
            return gamerTable.Values.FirstOrDefault(g => g.GamerID == gamerID);
        }

        public static Gamer FindGamerByName(string name)
        {
            return gamerTable.Values.FirstOrDefault(g => g.Name == name);
        }

        public static List<Gamer> Gamers()
        {
            return gamerTable.Values.ToList();
        }

        public static Gamer FindGamerBySocket(Guid tokenID)
        {
            return gamerTable.Values.FirstOrDefault(g => g.SocketToken != null && g.SocketToken.UniqueID == tokenID);
        }

        /// <summary>
        /// Sends messages on a connection outside the answer to its request (the Server sets it as it starts).
        /// </summary>
        public static Action<SocketToken, List<Message>> Send;

        public static bool IsOnline(Gamer gamer)
        {
            return !gamer.IsDisconnect && gamer.SocketToken != null;
        }

        public static List<Gamer> OnlineGamers()
        {
            return gamerTable.Values.Where(IsOnline).ToList();
        }

        /// <summary>
        /// Messages to a gamer that is online, without a ticket (0, which the game never sends, so GameClient
        /// handles them as they come).
        /// </summary>
        public static void Push(Gamer gamer, params Message[] messages)
        {
            if (IsOnline(gamer) && Send != null)
            {
                Send(gamer.SocketToken, messages.ToList());
            }
        }

        /// <summary>
        /// The gamer is online on this connection from now; a session still open is closed first.
        /// </summary>
        public static void SetOnline(Gamer gamer, SocketToken token)
        {
            SetOffline(gamer);
            gamer.SocketToken = token;
            gamer.CoreData.LastLoginTime = DateTime.Now;
            gamer.IsDisconnect = false;
        }

        /// <summary>
        /// The session's online time goes into the stored totals (GamerHelper adds the open session to them
        /// only while the gamer is online).
        /// </summary>
        public static void SetOffline(Gamer gamer)
        {
            if (gamer.IsDisconnect)
            {
                return;
            }
            gamer.CoreData.TodayOnlineTime = gamer.GetTodayOnlineTime();
            gamer.CoreData.TotalOnlineTime = gamer.GetTotalOnlineTime();
            gamer.CoreData.LastLogoutTime = DateTime.Now;
            gamer.IsDisconnect = true;
            gamer.DisconnectTime = DateTime.Now;
        }

        /// <summary>
        /// A new gamer: the start level with full energy (its restore clock a duration on) and some money, the first
        /// heroes of the table (lowest star level first) in group 1 of the first formation open at that level and in the
        /// defence group, and one gacha for each row of the gacha table (with the progress of the special activity it is
        /// related to).
        /// </summary>
        public static Gamer CreateGamer(string username, string name)
        {
            Gamer gamer = new Gamer { GamerID = Guid.NewGuid(), Name = name, Username = username };
            gamer.CoreData.Level = START_LEVEL;
            gamer.CoreData.CreatedTime = DateTime.Now;
            gamer.PvEData.Energy = Calculation.Instance().GetMaxEnergy(START_LEVEL);
            gamer.PvEData.NextEnergyRestoreTime = DateTime.Now.AddSeconds(GlobalVar.EnergyRestoreDuration);
            gamer.ValueList.Change(GameValueType.Money, START_MONEY);

            List<HeroSource> heroSources = SourceCache<HeroSource>.GetSourceList()
                .Where(h => !h.IsHidden)
                .OrderBy(h => h.StarLevel)
                .ThenBy(h => h.HeroID)
                .Take(START_HERO_NUMBER)
                .ToList();
            foreach (HeroSource source in heroSources)
            {
                // Its HeroAdd goes unsent: the profile of the login carries the heroes.
                Answers.AddHero(gamer, Answers.NewHero(source.HeroID, Guid.NewGuid()), 0);
            }

            FormationSource formation = SourceCache<FormationSource>.GetSourceList()
                .Where(f => f.RequireLevel <= START_LEVEL)
                .OrderBy(f => f.FormationID)
                .FirstOrDefault();
            if (formation != null)
            {
                FormationGroup group = new FormationGroup { Group = 1, FormationID = formation.FormationID };
                for (int i = 0; i < gamer.PvEData.HeroList.Count && i < formation.SlotList.Count; i++)
                {
                    group.HeroList.Add(new FormationHero(formation.SlotList[i])
                    {
                        HeroUniqueID = gamer.PvEData.HeroList[i].UniqueID,
                        IsLeader = i == 0
                    });
                }
                gamer.PvEData.FormationGroupList.Add(group);
                gamer.PvEData.GroupID = group.Group;
                // The defence formation starts as group 1: the gamer's heroes, until the arena's formation button sets it.
                FormationGroup defense = group.DeepClone();
                defense.Group = DEFENSE_GROUP;
                gamer.PvEData.FormationGroupList.Add(defense);
            }

            foreach (GachaSource source in SourceCache<GachaSource>.GetSourceList())
            {
                SpecialActivity activity = Server.SpecialActivityList.Find(a => a.SpecialActivityID == source.RelatedSpecialActivityID);
                gamer.ExtraData.GachaList.Add(new Gacha
                {
                    GachaID = source.GachaID,
                    // A gacha with a free interval has its first free draw ready (GachaHelper.GetCost).
                    NextFreeTime = source.FreeGachaInterval > 0 ? DateTime.Now : DateTime.MaxValue,
                    RelatedSpecialActivityUniqueID = activity != null ? activity.UniqueID : Guid.Empty,
                    Vars = source.Vars
                });
                // The related activity's progress, one a group of its objectives, from 0 (the game renews it by
                // ObjectiveRenew and reads the limited gacha's points from it).
                if (activity != null && !gamer.SpecialActivityData.ProgressList.Has(p => p.SourceID == activity.SpecialActivityID))
                {
                    foreach (Objective objective in activity.Data.ObjectiveList)
                    {
                        SpecialActivityProgress progress = new SpecialActivityProgress { SourceID = activity.SpecialActivityID, UniqueID = activity.UniqueID, Group = objective.Group };
                        progress.ObjectiveList.Add(new ProgressObjective { Code = objective.Code, MaxStatus = objective.MaxStatus });
                        gamer.SpecialActivityData.ProgressList.Add(progress);
                    }
                }
            }

            gamerTable.Add(username, gamer);
            return gamer;
        }
    }
}
