// Stand-in for the game's server: the answers. A request (RequestData: its MessageCode, its values and, once
// signed in, the gamer id first and the Passport as the first object) gets the messages its dispatcher in the
// game reads, each carrying the request's ticket, then the Success ack of that ticket (GameClient holds the
// messages of a ticket until its ack comes). A request without an answer here is logged and gets nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace GameServer
{
    public static partial class Answers
    {
        /// <summary>
        /// GamerInfoQuery's Str[3], the server's version.
        /// </summary>
        public const string VERSION = "1";

        static Dictionary<int, string> codeNames = typeof(MessageCode)
            .GetFields(BindingFlags.Public | BindingFlags.Static)
            .ToDictionary(f => (int)f.GetValue(null), f => f.Name);

        public static List<Message> Answer(RequestData request)
        {
            List<Message> replies = new List<Message>();
            switch (request.Type)
            {
                case MessageCode.Login:
                case MessageCode.Login_Chameleon:
                case MessageCode.Login_Baidu:
                case MessageCode.Login_Haima:
                case MessageCode.Login_I4:
                case MessageCode.Login_IOS:
                case MessageCode.Login_ITools:
                case MessageCode.Login_KuaiYong:
                case MessageCode.Login_PP:
                case MessageCode.Login_TongBu:
                case MessageCode.Login_XY:
                    Login(request, replies);
                    break;
                case MessageCode.Create:
                    Create(request, replies);
                    break;
                case MessageCode.Login_Fast_New:
                    Register(request, replies);
                    break;
                case MessageCode.WriteLog:
                    // Sent before any login, without the gamer id and the passport.
                    NotAnswered(request);
                    return replies;
                default:
                    // Signed-in requests: the gamer id and the passport its login gave.
                    Gamer gamer = World.FindGamer(request.VarTable.GetGuid(0));
                    byte[] passportData = request.ObjectTable.Get(0);
                    Passport passport = passportData != null ? passportData.Deserialize<Passport>() : null;
                    if (gamer == null || passport == null || gamer.Passport == null || !gamer.Passport.IsEqual(passport))
                    {
                        replies.Add(new Message(GameLogType.InvalidAuthority, request.Ticket));
                    }
                    else if (!AnswerGamer(gamer, request, replies))
                    {
                        NotAnswered(request);
                        return replies;
                    }
                    break;
            }
            replies.Add(new Message(GameLogType.Success, request.Ticket));
            return replies;
        }

        static void NotAnswered(RequestData request)
        {
            Console.WriteLine("GameServer: not answered yet: " + codeNames.Get(request.Type, request.Type.ToString()));
        }

        /// <summary>
        /// Login_*(username, password): the user id's gamer signs in; a user id with no gamer yet is asked to
        /// make one (Create, which the game sends back).
        /// </summary>
        static void Login(RequestData request, List<Message> replies)
        {
            string username = request.VarTable.Get(0);
            string password = request.VarTable.Get(1);

            if (request.Type == MessageCode.Login_Chameleon)
            {
                // Chameleon's login answer (ChameleonSDK.onLoginRsp): the user id the server took.
                Message info = new Message(GameLogType.PassportInfo, request.Ticket);
                info.AddString(username);
                replies.Add(info);
            }

            Gamer gamer = World.FindGamer(username);
            if (gamer == null)
            {
                // CoreDispatcher.Create raises GamerCreate, and LoginMenuBehavior.CreateGamer sends these
                // three back as DataSender.Create(username, password, gamerName).
                Message create = new Message(GameLogType.Create, request.Ticket);
                create.AddString(username);
                create.AddString(password);
                create.AddString(CYMEZO.Game.GamerHelper.RandomName());
                replies.Add(create);
                return;
            }
            SignIn(gamer, request, password, replies);
        }

        /// <summary>
        /// Create(username, password, gamerName): the gamer is made and signs in.
        /// </summary>
        static void Create(RequestData request, List<Message> replies)
        {
            string username = request.VarTable.Get(0);
            string password = request.VarTable.Get(1);
            string name = request.VarTable.Get(2);

            Gamer gamer = World.FindGamer(username) ?? World.CreateGamer(username, name);
            SignIn(gamer, request, password, replies);
            SendWelcomeMails(gamer, request.Ticket, replies);
        }

        /// <summary>
        /// A new passport for the session, the connection info and the whole profile.
        /// </summary>
        static void SignIn(Gamer gamer, RequestData request, string password, List<Message> replies)
        {
            World.SetOnline(gamer, request.SocketToken);
            RenewActivityProgress(gamer, true, request.Ticket, replies);
            gamer.Passport = new Passport { Username = gamer.Username, Token = password, RandomID = Guid.NewGuid().ToString() };
            RenewRewards(gamer);
            RenewQuests(gamer);
            replies.Add(ConnectionInfo(gamer, request.Ticket));
            replies.Add(GamerInfo(gamer, request.Ticket));
            replies.Add(CampaignEntryList(request.Ticket));
            replies.Add(AnnouncementList(request.Ticket));
        }

        static bool AnswerGamer(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.Reconnect:
                    World.SetOnline(gamer, request.SocketToken);
                    replies.Add(ConnectionInfo(gamer, ticket));
                    return true;
                case MessageCode.Logout:
                    World.SetOffline(gamer);
                    replies.Add(new Message(GameLogType.Logout, ticket));
                    return true;
                case MessageCode.LoginSuccessInfo:
                    RenewRewards(gamer);
                    replies.Add(GamerInfo(gamer, ticket));
                    return true;
                case MessageCode.Tick:
                    gamer.LastTickTime = DateTime.Now;
                    RestoreEnergy(gamer, ticket, replies);
                    return true;
                case MessageCode.QueryGachaList:
                    {
                        Message msg = new Message(GameLogType.GachaQuery, ticket);
                        msg.AddObj(gamer.ExtraData.GachaList);
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.QuerySpecialActivitiyList:
                    {
                        RenewActivityProgress(gamer, false, ticket, replies);
                        Message msg = new Message(GameLogType.SpecialActivityListQuery, ticket);
                        msg.AddObj(World.Server.SpecialActivityList);
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.QuerySpecialActivities:
                    {
                        // (specialActivityID); an id the server does not run gets the ack alone.
                        int specialActivityID = Convert.ToInt32(request.VarTable.Get(1));
                        SpecialActivity activity = World.Server.SpecialActivityList.Find(a => a.SpecialActivityID == specialActivityID);
                        if (activity != null)
                        {
                            Message msg = new Message(GameLogType.SpecialActivityQuery, ticket);
                            msg.AddObj(activity);
                            replies.Add(msg);
                        }
                    }
                    return true;
                case MessageCode.QueryHeroWikiList:
                    {
                        Message msg = new Message(GameLogType.HeroWikiQuery, ticket);
                        msg.AddObj(gamer.PvEData.WikiList);
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.QueryGachaStatus:
                    {
                        // (specialActivityID): the gamer's daily gacha draws of that activity.
                        int specialActivityID = Convert.ToInt32(request.VarTable.Get(1));
                        Message msg = new Message(GameLogType.SpecialActivityQueryDailyGacha, ticket);
                        msg.AddObj(World.Server.DailyGachaList.FindAll(d => d.GamerID == gamer.GamerID && d.SpecialActivityID == specialActivityID));
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.QueryBlackList:
                    {
                        Message msg = new Message(GameLogType.SocialBlackListQuery, ticket);
                        msg.AddObj(gamer.SocialData.BlackList.Select(id =>
                        {
                            Gamer target = World.FindGamer(id);
                            return new SocialGamer { GamerID = id, GamerName = target != null ? target.Name : string.Empty };
                        }).ToList());
                        replies.Add(msg);
                    }
                    return true;
            }
            if (AnswerAccount(gamer, request, replies)) return true;
            if (AnswerMail(gamer, request, replies)) return true;
            if (AnswerChat(gamer, request, replies)) return true;
            // Before the campaign's answers: an arena, tower or legend battle's InformResult is theirs.
            if (AnswerArena(gamer, request, replies)) return true;
            if (AnswerTower(gamer, request, replies)) return true;
            if (AnswerLegend(gamer, request, replies)) return true;
            if (AnswerActiveDungeon(gamer, request, replies)) return true;
            if (AnswerCampaign(gamer, request, replies)) return true;
            if (AnswerShop(gamer, request, replies)) return true;
            if (AnswerGacha(gamer, request, replies)) return true;
            if (AnswerReward(gamer, request, replies)) return true;
            if (AnswerActivity(gamer, request, replies)) return true;
            if (AnswerItem(gamer, request, replies)) return true;
            if (AnswerTutorial(gamer, request, replies)) return true;
            if (AnswerHero(gamer, request, replies)) return true;
            if (AnswerQuest(gamer, request, replies)) return true;
            return false;
        }

        /// <summary>
        /// SetConnectionInfo, as CoreDispatcher.SetReconnectKey reads it: Str[0] the passport's RandomID,
        /// Int[0] today's online seconds, Dat[0] the server's time.
        /// </summary>
        static Message ConnectionInfo(Gamer gamer, int ticket)
        {
            Message msg = new Message(GameLogType.SetConnectionInfo, ticket);
            msg.AddString(gamer.Passport.RandomID);
            msg.AddInt(gamer.GetTodayOnlineTime());
            msg.AddDateTime(DateTime.Now);
            return msg;
        }

        /// <summary>
        /// GamerInfoQuery, the whole profile, laid out as GamerDispatcher.QueryGamerInfo reads it.
        /// </summary>
        static Message GamerInfo(Gamer gamer, int ticket)
        {
            Message msg = new Message(GameLogType.GamerInfoQuery, ticket);
            msg.AddString(gamer.GamerID.ToString());
            msg.AddString(gamer.Name);
            // Code, the id the player info shows: the user id.
            msg.AddString(gamer.Username);
            msg.AddString(VERSION);

            msg.AddInt(gamer.CoreData.Gender);
            msg.AddInt(gamer.CoreData.Level);
            msg.AddInt(gamer.CoreData.Exp);
            msg.AddInt(gamer.PvEData.Energy);
            msg.AddInt(gamer.PvEData.MaxHeroSlotNumber);
            msg.AddInt(gamer.PvEData.DailyBuyEnergyTimes);
            // DailyAutoCampaignTimes: Gamer keeps no such count; the campaign answers keep it.
            msg.AddInt(dailyAutoCampaignTimes.Get(gamer.GamerID, 0));
            msg.AddInt(gamer.ExtraData.ContinueSignDay);
            msg.AddInt(gamer.ExtraData.LastSignDay);
            msg.AddInt(gamer.ExtraData.DailyBuyMoneyTimes);
            msg.AddInt(gamer.ExtraData.LastGuideStep);
            msg.AddInt(gamer.GetTodayOnlineTime());
            msg.AddInt(gamer.ActivityData.DailyOnlineRewardTimes);
            msg.AddInt(gamer.ActivityData.NextOnlineRewardTime);
            msg.AddInt(gamer.ExtraData.ModifyNameTimes);
            msg.AddInt(gamer.GetTotalOnlineTime());
            msg.AddInt(gamer.ExtraData.DailySignRewardTimes);
            msg.AddInt(gamer.CoreData.ContinuousLoginDay);
            msg.AddInt(gamer.ExtraData.DailyChatTimes);
            msg.AddInt(gamer.PvEData.GroupID);

            msg.AddDateTime(gamer.PvEData.NextEnergyRestoreTime);
            msg.AddDateTime(DateTime.Now);

            msg.AddObj(gamer.ValueList);
            msg.AddObj(gamer.QuestData.ProgressList);
            msg.AddObj(gamer.QuestData.QuestHistory);
            msg.AddObj(gamer.ItemData.ItemList);
            msg.AddObj(gamer.PvEData.HeroList);
            msg.AddObj(gamer.PvEData.FormationGroupList);
            msg.AddObj(gamer.PvEData.CampaignHistoryList);
            msg.AddObj(gamer.ExtraData.MailList);
            msg.AddObj(gamer.VIPData);
            msg.AddObj(gamer.Passport);
            msg.AddObj(gamer.ActivityData.RewardList);
            msg.AddObj(gamer.ActivityData.RewardHistoryList);
            msg.AddObj(gamer.PvEData.LegendHistoryList);
            msg.AddObj(gamer.SpecialActivityData);
            msg.AddObj(gamer.TowerData);
            return msg;
        }
    }
}
