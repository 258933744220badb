// Stand-in for the game's server: the chat answers. It keeps each channel's last messages and each gamer's last
// whispers (as ChatHelper caps them), sends a channel message to every gamer online and a whisper to both gamers,
// keeps the gamers' blacklists (a gamer gets no message from a gamer on its blacklist) and hands out the
// announcements below at each login, as ChatDispatcher and SocialDispatcher read them.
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
        /// The announcements: one for the main city's scrolling bar, one text for the news board.
        /// </summary>
        static readonly Announcement[] ANNOUNCEMENTS =
        {
            new Announcement
            {
                Index = 1, Type = AnnouncementType.SystemTop, Content = "欢迎来到本服务器！", Period = 60,
                EndTime = DateTime.MaxValue, LastUpdateTime = new DateTime(2026, 1, 1)
            },
            new Announcement
            {
                Index = 2, Type = AnnouncementType.Text, Content = "开服公告|欢迎各位玩家！\\n服务器每周一凌晨维护。",
                EndTime = DateTime.MaxValue, LastUpdateTime = new DateTime(2026, 1, 1)
            },
        };

        static Dictionary<string, List<ChatMessage>> channelTable = new Dictionary<string, List<ChatMessage>>();
        static Dictionary<Guid, List<ChatMessage>> whisperTable = new Dictionary<Guid, List<ChatMessage>>();

        static bool AnswerChat(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.SendMessage:
                    {
                        // (channel, text): past the daily free sends (Calculation.GetMaxDailyChatTimes) a message
                        // costs GlobalVar.SendMessagePrice gems, as PopMainChatManager asks.
                        string channel = request.VarTable.Get(1) ?? string.Empty;
                        string content = request.VarTable.Get(2) ?? string.Empty;
                        if (!IsChatValid(content))
                        {
                            replies.Add(Fail(GameExceptionType.ChatMessageIsInvalid, ticket));
                            return true;
                        }
                        if (gamer.ExtraData.DailyChatTimes >= Calculation.Instance().GetMaxDailyChatTimes(gamer.VIPData.Level))
                        {
                            if (gamer.ValueList.Get(GameValueType.RMB) < GlobalVar.SendMessagePrice)
                            {
                                replies.Add(Fail(GameExceptionType.GamerRMBNotEnough, ticket));
                                return true;
                            }
                            replies.Add(PayRMB(gamer, GlobalVar.SendMessagePrice, ticket));
                        }
                        gamer.ExtraData.DailyChatTimes++;
                        Message times = new Message(GameLogType.DailyChatTimesUpdate, ticket);
                        times.AddInt(gamer.ExtraData.DailyChatTimes);
                        replies.Add(times);

                        ChatMessage chat = ChatMessageOf(gamer, content, false);
                        channelTable.AddMessage(channel, chat, GlobalVar.MaxChatMessageQueueLength);
                        foreach (Gamer online in World.OnlineGamers())
                        {
                            if (online.SocialData.BlackList.Contains(gamer.GamerID))
                            {
                                continue;
                            }
                            // ChatMessage, as ChatDispatcher.ReceiveMessage reads it: Str[0] the channel, Obj[0] the message.
                            Message msg = new Message(GameLogType.ChatMessage, online == gamer ? ticket : 0);
                            msg.AddString(channel);
                            msg.AddObj(chat);
                            if (online == gamer)
                            {
                                replies.Add(msg);
                            }
                            else
                            {
                                World.Push(online, msg);
                            }
                        }
                    }
                    return true;
                case MessageCode.FetchMessageList:
                    {
                        // (channel): its messages, but for those of gamers on the gamer's blacklist.
                        string channel = request.VarTable.Get(1) ?? string.Empty;
                        List<ChatMessage> list = channelTable.ContainsKey(channel) ? channelTable[channel] : new List<ChatMessage>();
                        Message msg = new Message(GameLogType.ChatMessageQuery, ticket);
                        msg.AddObj(list.FindAll(m => !gamer.SocialData.BlackList.Contains(m.GamerID)));
                        msg.AddString(channel);
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.QueryWhisperList:
                    {
                        Message msg = new Message(GameLogType.ChatWhisperQuery, ticket);
                        msg.AddObj(Whispers(gamer));
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.ChatToFriend:
                    {
                        // (target id, text): to a gamer online that neither has on its blacklist. The sender's copy
                        // names the target (IsSend), the target's names the sender.
                        Gamer target = World.FindGamer(request.VarTable.GetGuid(1));
                        string content = request.VarTable.Get(2) ?? string.Empty;
                        GameExceptionType error = GameExceptionType.NONE;
                        if (!IsChatValid(content))
                        {
                            error = GameExceptionType.ChatMessageIsInvalid;
                        }
                        else if (target == null)
                        {
                            error = GameExceptionType.ChatInvalidTarget;
                        }
                        else if (target == gamer)
                        {
                            error = GameExceptionType.ChatCannotChatWithSelf;
                        }
                        else if (gamer.SocialData.BlackList.Contains(target.GamerID) || target.SocialData.BlackList.Contains(gamer.GamerID))
                        {
                            error = GameExceptionType.ChatInvalidTarget;
                        }
                        else if (!World.IsOnline(target))
                        {
                            error = GameExceptionType.TargetIsNotOnline;
                        }
                        if (error != GameExceptionType.NONE)
                        {
                            replies.Add(Fail(error, ticket));
                            return true;
                        }

                        ChatMessage sent = ChatMessageOf(target, content, true);
                        ChatMessage received = ChatMessageOf(gamer, content, false);
                        Whispers(gamer).AddMessage(sent, GlobalVar.MaxChatWhisperQueueLength);
                        Whispers(target).AddMessage(received, GlobalVar.MaxChatWhisperQueueLength);
                        // ChatWhisper, as ChatDispatcher.ChatToFriend reads it: Obj[0] the message.
                        Message msg = new Message(GameLogType.ChatWhisper, ticket);
                        msg.AddObj(sent);
                        replies.Add(msg);
                        Message push = new Message(GameLogType.ChatWhisper);
                        push.AddObj(received);
                        World.Push(target, push);
                    }
                    return true;
                case MessageCode.AddBlacklist:
                    {
                        Gamer target = World.FindGamer(request.VarTable.GetGuid(1));
                        GameExceptionType error = GameExceptionType.NONE;
                        if (target == null)
                        {
                            error = GameExceptionType.GamerNotExist;
                        }
                        else if (target == gamer)
                        {
                            error = GameExceptionType.SocialCannotDoToSelf;
                        }
                        else if (gamer.SocialData.BlackList.Contains(target.GamerID))
                        {
                            error = GameExceptionType.SocialTargetAlreadyInList;
                        }
                        else if (gamer.SocialData.BlackList.Count >= GlobalVar.MaxBlackListNumber)
                        {
                            error = GameExceptionType.SocialListIsFull;
                        }
                        if (error != GameExceptionType.NONE)
                        {
                            replies.Add(Fail(error, ticket));
                            return true;
                        }
                        gamer.SocialData.BlackList.Add(target.GamerID);
                        replies.Add(BlackListChange(target, true, ticket));
                    }
                    return true;
                case MessageCode.RemoveBlacklist:
                    {
                        Gamer target = World.FindGamer(request.VarTable.GetGuid(1));
                        if (target == null)
                        {
                            replies.Add(Fail(GameExceptionType.GamerNotExist, ticket));
                            return true;
                        }
                        gamer.SocialData.BlackList.Remove(target.GamerID);
                        replies.Add(BlackListChange(target, false, ticket));
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// ChatAnnouncementQuery, as ChatDispatcher.QueryAnnouncementList reads it: Obj[0] the announcements.
        /// </summary>
        static Message AnnouncementList(int ticket)
        {
            Message msg = new Message(GameLogType.ChatAnnouncementQuery, ticket);
            msg.AddObj(ANNOUNCEMENTS.ToList());
            return msg;
        }

        /// <summary>
        /// A text of 1 to GlobalVar.MaxChatMessageLength as TextUtil counts it (a Chinese character counts two),
        /// as PopMainChatManager checks it.
        /// </summary>
        static bool IsChatValid(string content)
        {
            int length = utils.TextUtil.getStringLength(content);
            return length >= 1 && length <= GlobalVar.MaxChatMessageLength;
        }

        /// <summary>
        /// A message that shows the gamer (its name, avatar and level) with the text.
        /// </summary>
        static ChatMessage ChatMessageOf(Gamer gamer, string content, bool isSend)
        {
            return new ChatMessage
            {
                GamerID = gamer.GamerID,
                GamerName = gamer.Name,
                Content = content,
                CreateTime = DateTime.Now,
                Avatar = gamer.Avatar,
                Level = gamer.CoreData.Level,
                IsSend = isSend
            };
        }

        static List<ChatMessage> Whispers(Gamer gamer)
        {
            if (!whisperTable.ContainsKey(gamer.GamerID))
            {
                whisperTable.Add(gamer.GamerID, new List<ChatMessage>());
            }
            return whisperTable[gamer.GamerID];
        }

        /// <summary>
        /// SocialBlackListChange, as SocialDispatcher.ChangeBlackList reads it: Obj[0] the gamer, Bool[0] added.
        /// </summary>
        static Message BlackListChange(Gamer target, bool add, int ticket)
        {
            Message msg = new Message(GameLogType.SocialBlackListChange, ticket);
            msg.AddObj(new SocialGamer { GamerID = target.GamerID, GamerName = target.Name });
            msg.AddBool(add);
            return msg;
        }
    }
}
