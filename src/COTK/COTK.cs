/*
 * Turns server messages into client-side state and UI notifications, using static handler classes
 * grouped by feature. Each handler reads positional values from the message's Int, Str, Dat and
 * Obj collections, where Obj entries are byte arrays decoded with SerializationHelper. It writes
 * the results into LocalCache or its Gamer, then broadcasts a NotifyType through ClientNotifier so
 * listeners can refresh. In most handlers the cache is written before the notification fires, so
 * listeners read the new values. Some handlers pass data in GameEvent arguments, in a fixed order
 * that listeners must follow. CoreDispatcher also handles session lifecycle, payment completion,
 * and turning server error codes into message boxes or recovery steps.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;
using CYMEZO.Client;
using CYMEZO.Game;
using CYMEZO.Utils;
using DrasaNia.Framework;
using COTK.Helpers;
using model;

#endregion

namespace COTK
{
    /// <summary>
    /// Handlers for arena messages; they keep the arena fields on LocalCache.Gamer in step with the
    /// server.
    /// </summary>
    public static class ArenaDispatcher
    {
        /// <summary>
        /// Full arena snapshot: Int 0..4 hold rank, wins, losses, daily challenge count and daily
        /// buy count; Dat 0 holds the next challenge time; Obj 0 holds opponents and Obj 1 holds
        /// history.
        /// </summary>
        public static void QueryArena(Message msg)
        {
            int rank = CollectionHelper.Get<int>(msg.Int, 0);
            int win = CollectionHelper.Get<int>(msg.Int, 1);
            int lose = CollectionHelper.Get<int>(msg.Int, 2);
            int dailyChallengeTime = CollectionHelper.Get<int>(msg.Int, 3);
            int dailyBuyTime = CollectionHelper.Get<int>(msg.Int, 4);
            DateTime nextArenaChallengeTime = CollectionHelper.Get<DateTime>(msg.Dat, 0);

            // Both lists replace the cached ones outright rather than being merged into them.
            List<ArenaGamerDisplay> opponentList = SerializationHelper.Deserialize<List<ArenaGamerDisplay>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            List<ArenaChallengeHistory> history = SerializationHelper.Deserialize<List<ArenaChallengeHistory>>(CollectionHelper.Get<byte[]>(msg.Obj, 1));

            LocalGamer gamer = LocalCache.Gamer;
            gamer.ArenaRank = rank;
            gamer.ArenaWin = win;
            gamer.ArenaLose = lose;
            gamer.ArenaDailyChallengeTime = dailyChallengeTime;
            gamer.ArenaDailyBuyTime = dailyBuyTime;
            gamer.ArenaNextChallengeTime = nextArenaChallengeTime;
            gamer.ArenaOpponentList = opponentList;
            gamer.ArenaChallengeHistoryList = history;

            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaRefresh, null);
        }

        /// <summary>
        /// Obj 0 is the rank list and Obj 1 is the local gamer's own entry, which may be absent.
        /// The own entry is appended only when no entry with the same GamerID is already in the
        /// list. For example, a 50-entry list without the gamer becomes 51 entries, with the gamer
        /// last.
        /// </summary>
        public static void QueryArenaRank(Message msg)
        {
            List<ArenaGamerDisplay> rankList = SerializationHelper.Deserialize<List<ArenaGamerDisplay>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            // Checks the raw bytes for null first, so an absent entry gives null instead of being
            // deserialized.
            ArenaGamerDisplay gamerRank = CollectionHelper.Get<byte[]>(msg.Obj, 1) != null ? SerializationHelper.Deserialize<ArenaGamerDisplay>(CollectionHelper.Get<byte[]>(msg.Obj, 1)) : null;
            if (gamerRank != null && !CollectionHelper.Has<ArenaGamerDisplay>(rankList, r => r.GamerID == gamerRank.GamerID))
                rankList.Add(gamerRank);

            LocalCache.ArenaRankList = rankList;
            // Stamps the "arenaRank" refresh time so the moment this list was loaded is recorded.
            GameManager.getInstance().getConfig().refreshTimeConfig.MarkRefreshTime("arenaRank");

            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaRankUpdate, null);
        }

        /// <summary>
        /// Changes no state; it only signals that a new arena has started.
        /// </summary>
        public static void StartArena(Message msg)
        {
            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaNew, null);
        }

        /// <summary>
        /// Replaces only the opponent list; rank, counts and history are left as they are.
        /// </summary>
        public static void RefreshOpponentList(Message msg)
        {
            List<ArenaGamerDisplay> opponentList = SerializationHelper.Deserialize<List<ArenaGamerDisplay>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            gamer.ArenaOpponentList = opponentList;

            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaRefresh, null);
        }

        /// <summary>
        /// The server's BattleInfo is converted into LocalCache.battleData before any notification.
        /// BattleLoaded fires ahead of ArenaChallenge, so battle data is ready when the challenge
        /// listeners run.
        /// </summary>
        public static void Challenge(Message msg)
        {
            BattleInfo battleInfo = SerializationHelper.Deserialize<BattleInfo>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            LocalCache.battleData = BattleInfoHelper.TransformTo(battleInfo);

            ClientNotifier.Instance().NotifyAll(NotifyType.BattleLoaded, null);
            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaChallenge, null);
        }

        /// <summary>
        /// Win and loss totals are incremented locally from history.HasWin instead of being taken
        /// from the server. The new history entry goes through LinqHelper.Record with
        /// GlobalVar.MaxArenaHistoryRecordNumber as its limit.
        /// </summary>
        public static void FinishChallenge(Message msg)
        {
            int rank = CollectionHelper.Get<int>(msg.Int, 0);
            DateTime nextChallengeTime = CollectionHelper.Get<DateTime>(msg.Dat, 0);
            ArenaChallengeHistory history = SerializationHelper.Deserialize<ArenaChallengeHistory>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            List<ArenaGamerDisplay> opponentList = SerializationHelper.Deserialize<List<ArenaGamerDisplay>>(CollectionHelper.Get<byte[]>(msg.Obj, 1));
            LocalGamer gamer = LocalCache.Gamer;
            gamer.ArenaRank = rank;
            if (history.HasWin)
                gamer.ArenaWin++;
            else
                gamer.ArenaLose++;
            gamer.ArenaNextChallengeTime = nextChallengeTime;
            LinqHelper.Record(gamer.ArenaChallengeHistoryList, history, GlobalVar.MaxArenaHistoryRecordNumber);
            // An empty opponent list keeps the previous opponents rather than clearing them.
            if (opponentList.Count > 0)
                gamer.ArenaOpponentList = opponentList;

            // History is the only event argument. ArenaFinishChallenge fires before the general
            // ArenaRefresh.
            GameEvent evt = new GameEvent();
            evt.addArgs(history);

            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaFinishChallenge, evt);
            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaRefresh, null);
        }

        /// <summary>
        /// Unlike FinishChallenge, this updates only rank and history; win and loss counts and the
        /// cooldown stay unchanged.
        /// </summary>
        public static void BeChallenged(Message msg)
        {
            int newRank = CollectionHelper.Get<int>(msg.Int, 0);
            ArenaChallengeHistory history = SerializationHelper.Deserialize<ArenaChallengeHistory>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            gamer.ArenaRank = newRank;
            LinqHelper.Record(gamer.ArenaChallengeHistoryList, history, GlobalVar.MaxArenaHistoryRecordNumber);

            GameEvent evt = new GameEvent();
            evt.addArgs(history);

            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaBeChallenged, evt);
        }

        /// <summary>
        /// DateTime.MinValue is earlier than any real clock value, so the stored next challenge
        /// time is already in the past.
        /// </summary>
        public static void CleanCooldown(Message msg)
        {
            LocalGamer gamer = LocalCache.Gamer;
            gamer.ArenaNextChallengeTime = DateTime.MinValue;

            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaCleanCooldown, null);
        }

        public static void FinishArena(Message msg)
        {
            ClientNotifier.Instance().NotifyAll(NotifyType.ArenaFinish, null);
        }
    }

    public static class BattleDispatcher
    {
        /// <summary>
        /// Obj 0 holds wiki IDs, which are applied to the gamer's HeroWikiList with WikiStatus.Grey
        /// before BattleCommited is broadcast.
        /// </summary>
        public static void BattleResult(Message msg)
        {
            List<int> wikiList = SerializationHelper.Deserialize<List<int>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            CYMEZO.Game.HeroHelper.RenewWiki(gamer.HeroWikiList, wikiList, WikiStatus.Grey);
            ClientNotifier.Instance().NotifyAll(NotifyType.BattleCommited, null);
        }
    }

    /// <summary>
    /// Handlers for campaign entry, auto runs, history and the entry list.
    /// </summary>
    public static class CampaignDispatcher
    {
        /// <summary>
        /// Obj 0 holds the campaign history and Obj 1 the battle. The history is merged into the
        /// gamer's list using CampaignID as the match key. CampaignEnter carries the ID and fires
        /// before battleData is set; BattleLoaded fires only after the conversion.
        /// </summary>
        public static void EnterCampaign(Message msg)
        {
            CampaignHistory history = SerializationHelper.Deserialize<CampaignHistory>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            BattleInfo battleInfo = SerializationHelper.Deserialize<BattleInfo>(CollectionHelper.Get<byte[]>(msg.Obj, 1));
            LocalGamer gamer = LocalCache.Gamer;
            CollectionHelper.Merge(gamer.CampaignHistoryList, history,
                h => h.CampaignID == history.CampaignID);

            GameEvent evt = new GameEvent();
            evt.addArgs(history.CampaignID);
            ClientNotifier.Instance().NotifyAll(NotifyType.CampaignEnter, evt);
            Debug.LogError("Enter Battle");
            LocalCache.battleData = BattleInfoHelper.TransformTo(battleInfo);
            ClientNotifier.Instance().NotifyAll(NotifyType.BattleLoaded, null);
        }

        /// <summary>
        /// Int 0 is the campaign ID, Int 1 the number of auto runs, and Obj 0 the battle of each
        /// run.
        /// </summary>
        public static void AutoCampaign(Message msg)
        {
            int campaignID = CollectionHelper.Get<int>(msg.Int, 0);
            int autoTimes = CollectionHelper.Get<int>(msg.Int, 1);
            List<BattleInfo> battleInfoList = SerializationHelper.Deserialize<List<BattleInfo>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));

            LocalGamer gamer = LocalCache.Gamer;
            CampaignHistory history = gamer.CampaignHistoryList.Find(ch => ch.CampaignID == campaignID);
            // When the gamer has no history for this campaign, only the daily auto-run total
            // grows. Otherwise both counters grow by autoTimes; for example, DailyTimes 2 plus 3
            // runs gives 5.
            if (history != null)
            {
                history.DailyTimes += autoTimes;
                history.TotalTimes += autoTimes;
            }

            gamer.DailyAutoCampaignTimes += autoTimes;

            // Listeners read the arguments in this order: campaign ID, run count, battle list.
            GameEvent evt = new GameEvent();
            evt.addArgs(campaignID);
            evt.addArgs(autoTimes);
            evt.addArgs(battleInfoList);

            ClientNotifier.Instance().NotifyAll(NotifyType.CampaignAuto, evt);
        }

        /// <summary>
        /// RemoveAll followed by Add replaces every entry with the same CampaignID, duplicates
        /// included. The new entry ends up at the end of the list.
        /// </summary>
        public static void RenewCampaignHistory(Message msg)
        {
            CampaignHistory campaignHistory = SerializationHelper.Deserialize<CampaignHistory>(CollectionHelper.Get<byte[]>(msg.Obj, 0));

            LocalGamer gamer = LocalCache.Gamer;
            gamer.CampaignHistoryList.RemoveAll(c => c.CampaignID == campaignHistory.CampaignID);
            gamer.CampaignHistoryList.Add(campaignHistory);

            GameEvent evt = new GameEvent();
            evt.addArgs(campaignHistory);
            ClientNotifier.Instance().NotifyAll(NotifyType.CampaignRenewHistory, evt);
        }

        /// <summary>
        /// The entry list is stored on LocalCache itself, not on the gamer.
        /// </summary>
        public static void QueryCampaignEntryList(Message msg)
        {
            List<CampaignEntry> entryList = SerializationHelper.Deserialize<List<CampaignEntry>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            LocalCache.CampaignEntryList = entryList;

            ClientNotifier.Instance().NotifyAll(NotifyType.CampaignEntryListUpdate, null);
        }
    }

    /// <summary>
    /// Handlers for chat, announcements, channel and whisper message lists, and the daily chat
    /// count.
    /// </summary>
    public static class ChatDispatcher
    {
        /// <summary>
        /// Nothing is cached here. The event carries sender name, content, head and the Obj 0
        /// integer list, in that order.
        /// </summary>
        public static void Chat(Message msg)
        {
            string sourceName = CollectionHelper.Get<string>(msg.Str, 0);
            string content = CollectionHelper.Get<string>(msg.Str, 1);
            string head = CollectionHelper.Get<string>(msg.Str, 2);
            List<int> parameter = SerializationHelper.Deserialize<List<int>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));

            GameEvent evt = new GameEvent();
            evt.addArgs(sourceName);
            evt.addArgs(content);
            evt.addArgs(head);
            evt.addArgs(parameter);

            ClientNotifier.Instance().NotifyAll(NotifyType.ChatMessage, evt);
        }

        /// <summary>
        /// Replaces the cached announcement list as a whole.
        /// </summary>
        public static void QueryAnnouncementList(Message msg)
        {
            List<Announcement> announcementList = SerializationHelper.Deserialize<List<Announcement>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalCache.AnnouncementList = announcementList;

            ClientNotifier.Instance().NotifyAll(NotifyType.AnnouncementListUpdate, null);
        }

        /// <summary>
        /// Int 0 is cast to AnnouncementType and Str 0 is the text. The announcement is only
        /// broadcast and is not added to LocalCache.AnnouncementList.
        /// </summary>
        public static void Announcement(Message msg)
        {
            AnnouncementType type = (AnnouncementType)CollectionHelper.Get<int>(msg.Int, 0);
            string content = CollectionHelper.Get<string>(msg.Str, 0);
            Announcement announcement = new Announcement
            {
                Type = type,
                Content = content,
            };

            GameEvent evt = new GameEvent();
            evt.addArgs(announcement);
            ClientNotifier.Instance().NotifyAll(NotifyType.Announcement, evt);
        }

        /// <summary>
        /// Str 0 names the channel. Its list is inserted if the channel is new and overwritten if
        /// it is already known.
        /// </summary>
        public static void QueryMessageList(Message msg)
        {
            List<ChatMessage> messageList = SerializationHelper.Deserialize<List<ChatMessage>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            string channel = CollectionHelper.Get<string>(msg.Str, 0);

            if (LocalCache.ChannelMessageTable.ContainsKey(channel))
                LocalCache.ChannelMessageTable[channel] = messageList;
            else
                LocalCache.ChannelMessageTable.Add(channel, messageList);

            ClientNotifier.Instance().NotifyAll(NotifyType.MessageListUpdate, null);
        }

        /// <summary>
        /// Replaces the whole whisper list.
        /// </summary>
        public static void QueryWhisperList(Message msg)
        {
            List<ChatMessage> whisperMessage = SerializationHelper.Deserialize<List<ChatMessage>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalCache.WhisperMessageList = whisperMessage;

            ClientNotifier.Instance().NotifyAll(NotifyType.WhisperListUpdate, null);
        }

        /// <summary>
        /// Adds one message to the existing whisper list through ChatHelper, limited by
        /// GlobalVar.MaxChatWhisperQueueLength. It raises the same notification as a full reload.
        /// </summary>
        public static void ChatToFriend(Message msg)
        {
            ChatMessage message = SerializationHelper.Deserialize<ChatMessage>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            ChatHelper.AddMessage(LocalCache.WhisperMessageList, message, GlobalVar.MaxChatWhisperQueueLength);

            ClientNotifier.Instance().NotifyAll(NotifyType.WhisperListUpdate, null);
        }

        /// <summary>
        /// Adds one message to the list of channel Str 0, limited by
        /// GlobalVar.MaxChatMessageQueueLength.
        /// </summary>
        public static void ReceiveMessage(Message msg)
        {
            string channel = CollectionHelper.Get<string>(msg.Str, 0);
            ChatMessage chatMsg = SerializationHelper.Deserialize<ChatMessage>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            ChatHelper.AddMessage(LocalCache.ChannelMessageTable, channel, chatMsg, GlobalVar.MaxChatMessageQueueLength);

            ClientNotifier.Instance().NotifyAll(NotifyType.MessageListUpdate, null);
        }

        /// <summary>
        /// Overwrites the daily chat count with the server's value.
        /// </summary>
        public static void DailyChatTimesUpdate(Message msg)
        {
            int dailyChatTimes = CollectionHelper.Get<int>(msg.Int, 0);
            LocalCache.Gamer.DailyChatTimes = dailyChatTimes;
            ClientNotifier.Instance().NotifyAll(NotifyType.DailyChatTimesUpdate, null);
        }
    }

    /// <summary>
    /// Session lifecycle, payment completion and server error handling.
    /// </summary>
    public static class CoreDispatcher
    {
        private static msgBoxDelegate _reinit;
        private static msgBoxDelegate _mcancel;

        /// <summary>
        /// Forwards nickname, passport and assistant as event arguments, in that order, without
        /// touching the cache.
        /// </summary>
        public static void Create(Message msg)
        {
            string nickname = CollectionHelper.Get<string>(msg.Str, 0);
            string passport = CollectionHelper.Get<string>(msg.Str, 1);
            string assistant = CollectionHelper.Get<string>(msg.Str, 2);
            if (string.IsNullOrEmpty(assistant))
            {
            }

            GameEvent evt = new GameEvent();
            evt.addArgs(nickname);
            evt.addArgs(passport);
            evt.addArgs(assistant);
            ClientNotifier.Instance().NotifyAll(NotifyType.GamerCreate, evt);
        }

        /// <summary>
        /// The client is paused while the "prefabs/switcher" prefab is instantiated at (0, 900, 0),
        /// then resumed.
        /// </summary>
        public static void Login(Message msg)
        {
            Debug.Log("login suc");
            string passport = CollectionHelper.Get<string>(msg.Str, 0);

            GameClient.Instance().Pause();
            Transform obj = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("prefabs/switcher"),
                                                           new Vector3(0, 900, 0),
                                                           Quaternion.identity)).transform;
            if (passport != string.Empty)
            {
            }
            GameClient.Instance().Resume();
        }

        /// <summary>
        /// Only raises the Relogin notification.
        /// </summary>
        public static void Relogin(Message msg)
        {
            ClientNotifier.Instance().NotifyAll(NotifyType.Relogin, null);
        }

        /// <summary>
        /// Disconnects before notifying, so Logout listeners run with the connection already
        /// closed.
        /// </summary>
        public static void Logout(Message msg)
        {
            GameClient.Instance().Disconnect();

            Debug.Log("Logout");
            ClientNotifier.Instance().NotifyAll(NotifyType.Logout, null);
        }

        /// <summary>
        /// Str 0 is the reconnect key, Int 0 today's online time and Dat 0 the server time. The key
        /// and online time are stored only when a gamer is cached.
        /// </summary>
        public static void SetReconnectKey(Message msg)
        {
            string randomKey = CollectionHelper.Get<string>(msg.Str, 0);
            int todayOnlineTime = CollectionHelper.Get<int>(msg.Int, 0);
            DateTime serverTime = CollectionHelper.Get<DateTime>(msg.Dat, 0);

            if (LocalCache.Gamer != null)
            {
                LocalCache.Gamer.Passport.RandomID = randomKey;
                LocalCache.Gamer.TodayOnlineTime = todayOnlineTime;
            }

            // Offset is server time minus local time. A server clock of 12:00:10 against a local
            // 12:00:00 stores +10 seconds.
            LocalCache.Server.ServerTimeDiff = serverTime - DateTime.Now;

            // Reconnects before raising Reconneted.
            GameClient.Instance().Reconnect();

            ClientNotifier.Instance().NotifyAll(NotifyType.Reconneted, null);
        }

        /// <summary>
        /// Str 0 is the sequence number, Int 0 the order ID and Int 1 the product ID. The waiting
        /// indicator is stopped before PayHandler on the main camera is called. That call passes 1,
        /// the product, the sequence, the notify URL read and trimmed from the
        /// "config/paynotifyurl" text asset, and the order ID as a string.
        /// </summary>
        public static void PayComplete(Message msg)
        {
            string sequenceNumber = CollectionHelper.Get<string>(msg.Str, 0);
            int orderID = CollectionHelper.Get<int>(msg.Int, 0);
            int productID = CollectionHelper.Get<int>(msg.Int, 1);
            Debug.Log(sequenceNumber);

            WaitingManager.getInstance().StopConnecting();

            Camera.main.GetComponent<PayHandler>().callPay(1, productID, sequenceNumber, ((TextAsset)Resources.Load("config/paynotifyurl")).text.Trim(), "" + orderID);
        }

        /// <summary>
        /// Int 0 is the error code and Str 0 a code-specific value. The waiting indicator is
        /// stopped before the NONE check, so it is cleared even when there is no error.
        /// </summary>
        public static void Error(Message msg)
        {
            GameExceptionType exceptionType = (GameExceptionType)CollectionHelper.Get<int>(msg.Int, 0);
            string value = CollectionHelper.Get<string>(msg.Str, 0);
            WaitingManager.getInstance().StopConnecting();


            if (exceptionType == GameExceptionType.NONE)
                    return;

            // Cases that return skip the generic error box at the end; any code not listed here
            // falls through to it.
            switch (exceptionType)
            {
                case GameExceptionType.InvalidPassport:
                    // An invalid passport logs out of the SDK and restarts login instead of
                    // showing a message.
                    COTK.Plugin.SDK.Logout();
                    GameIniter.Login();
                    return;
                case GameExceptionType.ServerOffline:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_SERVERINVALID, TxtConstants.TXT_CONFIRM, string.Empty, arg => { Application.Quit(); });
                    break;
                case GameExceptionType.CreateGamerGamerNameExists:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_ERROR_NAMESAME"), TxtConstants.TXT_CONFIRM);
                    return;
                case GameExceptionType.CreateGamerInvalidGamerNameLength:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_ERROR_NAMELENGTH"), TxtConstants.TXT_CONFIRM);
                    return;
                case GameExceptionType.CreateGamerSensityName:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_ERROR_NAMESENSITIVEH"), TxtConstants.TXT_CONFIRM);
                    return;
                case GameExceptionType.ServerNotEnableRegister:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_CANNOTREGIST, TxtConstants.TXT_CONFIRM);
                    return;
                case GameExceptionType.QuestHasAlreadyCompleted:
                    // Here the value holds the quest ID; the quest is dropped from the local list
                    // with no message shown.
                    int questID = Convert.ToInt32(value);
                    LocalCache.Gamer.QuestList.RemoveAll(q => q.SourceID == questID);
                    return;
                case GameExceptionType.GamerCDKeyHasUsed:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_CDKEYUSED"), TxtConstants.TXT_CONFIRM);
                    return;
                case GameExceptionType.RewardTotalNumberMax:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_REWARDTOTALMAX"), TxtConstants.TXT_CONFIRM);
                    return;
                case GameExceptionType.GamerOnlineRewardIsNotReady:
                    // Here the value is the number of seconds remaining. The event argument is
                    // NextOnlineRewardTime minus those seconds.
                    int remainSecond = Convert.ToInt32(value);
                    GameEvent evt = new GameEvent();
                    evt.addArgs(LocalCache.Gamer.NextOnlineRewardTime - remainSecond);
                    ClientNotifier.Instance().NotifyAll(NotifyType.RefreshOnlineRewardTime, evt);
                    return;
                // These three codes share a data-out-of-sync box, and confirming it logs out of
                // the SDK.
                case GameExceptionType.Unknown:
                case GameExceptionType.HeroIsFull:
                case GameExceptionType.QuestIsNotFound:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ERROR, TxtConstants.TXT_DATAUNSYNC, TxtConstants.TXT_CONFIRM, string.Empty, arg => { COTK.Plugin.SDK.Logout(); });
                    return;
                case GameExceptionType.GamerSignAlready:
                    return;
                case GameExceptionType.PassportRegisterSuccess:
                    // A successful registration arrives as an error code and is passed on to
                    // GamerDispatcher.RegistSuccess with a null message.
                    GamerDispatcher.RegistSuccess(null);
                    return;
                case GameExceptionType.PassportRegisterError:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ERROR, TxtConstants.TXT_REG_DUPLICATEUSERNAME, TxtConstants.TXT_CONFIRM);
                    return;
                case GameExceptionType.ChatInvalidTarget:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, LanguageCache.Get("TXT_ERROR_INBLACKLIST"), TxtConstants.TXT_CONFIRM);
                    return;
                case GameExceptionType.TargetIsNotOnline:
                    MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ATTENTION, TxtConstants.TXT_CHAT_WARINING_OFFLINE, TxtConstants.TXT_CONFIRM);
                    return;
            }
            // Generic fallback. The code is shown in hexadecimal (for example 255 gives "ff")
            // together with text looked up under "Exception_" plus the enum name.
            Debug.LogError("Server Error: " + exceptionType + " " + value);
            string errorVal = string.Empty;
            errorVal = Convert.ToString((int)exceptionType, 16);
            string errorContent = LanguageCache.Get("Exception_" + exceptionType);
               MessageBoxManager.getInstance().Choose(TxtConstants.TXT_ERROR, TxtConstants.TXT_ERRORCODE + errorVal + "\n" + errorContent, TxtConstants.TXT_CONFIRM);
        }

        /// <summary>
        /// Raises the same Relogin notification as Relogin and also logs an error.
        /// </summary>
        public static void InvalidPassport(Message msg)
        {
            Debug.LogError("Invalid Passport");
            ClientNotifier.Instance().NotifyAll(NotifyType.Relogin, null);
        }

        public static void SetChargeAPI(Message msg)
        {
        }
    }

    public static class FormationDispatcher
    {
        /// <summary>
        /// Changes no state; it only tells listeners to refresh formation views.
        /// </summary>
        public static void RenewFormation(Message msg)
        {
            LocalGamer gamer = LocalCache.Gamer;
            ClientNotifier.Instance().NotifyAll(NotifyType.FormationUpdate, null);
        }
    }

    public static class GachaDispatcher
    {
        /// <summary>
        /// Replaces the gamer's gacha list as a whole.
        /// </summary>
        public static void QueryGacha(Message msg)
        {
            List<Gacha> gachaList = SerializationHelper.Deserialize<List<Gacha>>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            LocalGamer gamer = LocalCache.Gamer;
            gamer.GachaList = gachaList;
            ClientNotifier.Instance().NotifyAll(NotifyType.GachaQuery, null);
        }

        /// <summary>
        /// The updated gacha is merged into the list by GachaID. The event carries the gacha and
        /// then the received items; the items are not added to any cached list here.
        /// </summary>
        public static void BuyGacha(Message msg)
        {
            Gacha gacha = SerializationHelper.Deserialize<Gacha>(CollectionHelper.Get<byte[]>(msg.Obj, 0));
            List<Item> itemList = SerializationHelper.Deserialize<List<Item>>(CollectionHelper.Get<byte[]>(msg.Obj, 1));
            LocalGamer gamer = LocalCache.Gamer;
            CollectionHelper.Merge(gamer.GachaList, gacha, g => g.GachaID == gacha.GachaID);

            GameEvent evt = new GameEvent();
            evt.addArgs(gacha);
            evt.addArgs(itemList);
            ClientNotifier.Instance().NotifyAll(NotifyType.GachaBuy, evt);
        }
    }
}
