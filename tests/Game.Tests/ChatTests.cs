using System;
using System.Collections.Generic;
using System.Linq;
using CYMEZO.Game;
using DrasaNia.Framework;
using GameServer;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The chat jobs by taps, as the Player runs them: the village's chat button opens the chat window, whose input
    /// and send buttons send to the world channel or whisper, a line's tap opens its gamer's card (whisper to, or
    /// blacklist), the settings' blacklist window removes a gamer again; the login brings the announcements. The
    /// other gamer is one the server signs in as its game would, whose answers come back to the test (it has no
    /// connection, so nothing is pushed to it).
    /// </summary>
    public class ChatTests
    {
        const string ANCHOR = "UIRoot/UICamera/Anchor center/";
        const string VILLAGE = ANCHOR + "FarmMenuControl/villagePanel";
        const string CHAT = ANCHOR + "PopMainChatMenu(Clone)";
        const string CARD = ANCHOR + "PopMainChatSingleMenu(Clone)";

        /// <summary>
        /// A gamer signed in at the server (Login, then Create) and its requests, answered by the server (a byte[] value
        /// goes in as an object, after the passport).
        /// </summary>
        internal sealed class Other
        {
            public readonly Gamer Gamer;

            public Other()
            {
                string user = "other-" + Guid.NewGuid().ToString("N");
                Answers.Answer(new RequestData { Type = MessageCode.Login_Chameleon, VarTable = { user, "token" } });
                Answers.Answer(new RequestData { Type = MessageCode.Create, VarTable = { user, "token", "路人" + user.Substring(6, 4) } });
                Gamer = World.FindGamer(user);
            }

            public List<Message> Send(int type, params object[] values)
            {
                RequestData request = new RequestData { Type = type, VarTable = { Gamer.GamerID.ToString() } };
                request.VarTable.AddRange(values.Where(v => !(v is byte[])).Select(v => v.ToString()));
                request.ObjectTable.Add(SerializationHelper.Serialize(Gamer.Passport));
                request.ObjectTable.AddRange(values.OfType<byte[]>());
                return Answers.Answer(request);
            }
        }

        static void OpenChat(Playing game)
        {
            game.EnterMainCity();
            game.Type(VILLAGE + " onChatClick");
            Playing.Until(() => LocalCache.ChannelMessageTable.ContainsKey(GlobalVar.ChannelWorld));
        }

        /// <summary>The lines the chat window's list shows: name and text.</summary>
        static List<string> Lines()
        {
            GameObject window = GameObject.Find(CHAT);
            List<string> lines = new List<string>();
            for (int i = 0; window != null && GameObject.Find(CHAT + "/cell" + i) != null; i++)
            {
                UIRefrence line = GameObject.Find(CHAT + "/cell" + i).GetComponent<UIRefrence>();
                lines.Add(line.objs[0].GetComponent<UILabel>().text + ": " + line.objs[1].GetComponent<UILabel>().text);
            }
            return lines;
        }

        /// <summary>Typing into the world channel's input and its send button, 4.5 s on (the window refuses a send within 4 s of the last).</summary>
        static void SendToWorld(Playing game, string text)
        {
            Wait(4.5f);
            game.Type(CHAT + "/LabelAllSend set_text " + text);
            game.Type(CHAT + " onAllSendClick");
        }

        static void Wait(float seconds)
        {
            float until = Time.time + seconds;
            Playing.Until(() => Time.time >= until, 0.5f);
        }

        /// <summary>The text of the message box open, or null.</summary>
        internal static string Box()
        {
            GameObject box = GameObject.Find(ANCHOR + "UIGeneralMsgBox(Clone)");
            return box != null ? box.GetComponent<UIGeneralMsgBox>().stringDesc.GetComponent<UILabel>().text : null;
        }

        static string Tip()
        {
            GameObject tip = GameObject.Find(ANCHOR + "messageTips(Clone)");
            return tip != null ? tip.GetComponent<MessageTip>().label.text : null;
        }

        /// <summary>Taps the line of that gamer: its card opens.</summary>
        static void TapLineOf(Playing game, Gamer gamer)
        {
            // The line's button sends the window onAllItemClick with the line's gamer id (its UIButtonMessageWithArg).
            string args = Enumerable.Range(0, 50).Select(i => GameObject.Find(CHAT + "/cell" + i)).Where(c => c != null)
                .Select(c => c.GetComponent<UIButtonMessageWithArg>().args).First(a => a == gamer.GamerID.ToString());
            game.Type(CHAT + " onAllItemClick " + args);
            Playing.Until(() => GameObject.Find(CARD) != null);
        }

        [Fact]
        public void AWorldMessageReachesEveryGamerOnline()
        {
            using (Playing game = new Playing())
            {
                Other other = new Other();
                OpenChat(game);
                string name = LocalCache.Gamer.Name;

                SendToWorld(game, "大家好" + game.User.Substring(6, 4));
                Playing.Until(() => Lines().Contains(name + ": 大家好" + game.User.Substring(6, 4)));
                Assert.Equal(1, LocalCache.Gamer.DailyChatTimes);
                Assert.Equal("(9)", GameObject.Find(CHAT).GetComponent<PopMainChatMenu>().LabelChatTimes.text);

                // The other gamer's message comes to this one, and its query of the channel has this one's.
                other.Send(MessageCode.SendMessage, GlobalVar.ChannelWorld, "你好" + game.User.Substring(6, 4));
                Playing.Until(() => Lines().Contains(other.Gamer.Name + ": 你好" + game.User.Substring(6, 4)));
                List<ChatMessage> list = other.Send(MessageCode.FetchMessageList, GlobalVar.ChannelWorld)[0].Obj[0].Deserialize<List<ChatMessage>>();
                Assert.Contains(list, m => m.GamerName == name && m.Content == "大家好" + game.User.Substring(6, 4));
            }
        }

        [Fact]
        public void AnEmptyOrTooLongMessageOrOnePastTheDailyCountIsRefused()
        {
            using (Playing game = new Playing())
            {
                OpenChat(game);
                Gamer made = World.FindGamer(game.User);
                PopMainChatMenu menu = GameObject.Find(CHAT).GetComponent<PopMainChatMenu>();

                SendToWorld(game, "");
                Assert.Equal(model.TxtConstants.TXT_CHAT_WARINING_LONG, Tip());
                // 28 Chinese characters count 56 (TextUtil), one past MenuData's 55.
                SendToWorld(game, new string('长', 28));
                Assert.Equal(model.TxtConstants.TXT_CHAT_WARINING_LONG, Tip());
                Assert.Equal(0, made.ExtraData.DailyChatTimes);

                // The free sends of the day (Calculation.GetMaxDailyChatTimes), then one costs gems, which a new gamer lacks.
                int max = Calculation.Instance().GetMaxDailyChatTimes(0);
                for (int i = 1; i <= max; i++)
                {
                    SendToWorld(game, "第" + i + "句");
                    Playing.Until(() => LocalCache.Gamer.DailyChatTimes == i);
                }
                Assert.True(menu.chatCost.activeSelf);
                SendToWorld(game, "再来一句");
                Playing.Until(() => Box() != null && Box().EndsWith(model.TxtConstants.TXT_NOT_ENGOUGH_RESOURCE));
                Assert.Equal(max, made.ExtraData.DailyChatTimes);
                Assert.Equal(0, made.ValueList.Get(GameValueType.RMB));
            }
        }

        [Fact]
        public void AWhisperGoesToBothGamersAndNoneToAGamerOffline()
        {
            using (Playing game = new Playing())
            {
                Other other = new Other();
                OpenChat(game);
                Gamer made = World.FindGamer(game.User);

                // The other gamer whispers: this one sees it on the private tab; the other's own copy names this one.
                List<Message> answer = other.Send(MessageCode.ChatToFriend, made.GamerID, "悄悄话");
                ChatMessage sent = answer[0].Obj[0].Deserialize<ChatMessage>();
                Assert.True(sent.IsSend);
                Assert.Equal(made.GamerID, sent.GamerID);
                game.Type(CHAT + " onTabClick 1");
                Playing.Until(() => Lines().Contains(other.Gamer.Name + ": 悄悄话"));

                // This one answers from the line's card; the other gamer has no connection, so it is offline: refused.
                TapLineOf(game, other.Gamer);
                game.Type(CARD + " onChatClick");
                Playing.Until(() => GameObject.Find(CARD) == null);
                Wait(4.5f);
                game.Type(CHAT + "/LabelPrivateSend set_text 收到");
                game.Type(CHAT + " onPrivateSendClick send");
                Playing.Until(() => Box() == model.TxtConstants.TXT_CHAT_WARINING_OFFLINE);
                Assert.Single(other.Send(MessageCode.QueryWhisperList)[0].Obj[0].Deserialize<List<ChatMessage>>());
            }
        }

        [Fact]
        public void ABlacklistedGamersMessagesAreNotShownTillItIsRemoved()
        {
            using (Playing game = new Playing())
            {
                Other other = new Other();
                OpenChat(game);
                Gamer made = World.FindGamer(game.User);
                other.Send(MessageCode.SendMessage, GlobalVar.ChannelWorld, "广告" + game.User.Substring(6, 4));
                Playing.Until(() => Lines().Contains(other.Gamer.Name + ": 广告" + game.User.Substring(6, 4)));

                TapLineOf(game, other.Gamer);
                game.Type(CARD + " onBlackListClick");
                Playing.Until(() => LocalCache.Gamer.BlackList.Any(g => g.GamerID == other.Gamer.GamerID));
                Assert.Contains(other.Gamer.GamerID, made.SocialData.BlackList);
                // Blocking makes no private target: a private send has no one to go to.
                game.Type(CHAT + "/LabelPrivateSend set_text 你好");
                game.Type(CHAT + " onPrivateSendClick send");
                Assert.Equal(model.TxtConstants.TXT_CHAT_WARINING_LOCK, Tip());

                // Its next message does not come, and the channel's list leaves its messages out.
                other.Send(MessageCode.SendMessage, GlobalVar.ChannelWorld, "还在吗" + game.User.Substring(6, 4));
                game.Type(CHAT + " onTabClick 1");
                game.Type(CHAT + " onTabClick 0");
                Playing.Until(() => LocalCache.ChannelMessageTable[GlobalVar.ChannelWorld].All(m => m.GamerID != other.Gamer.GamerID));
                Assert.DoesNotContain(Lines(), l => l.StartsWith(other.Gamer.Name));

                // The settings' blacklist window removes it (the line's remove button sends its gamer id).
                game.Type(CHAT + " onCloseClick");
                game.Type(VILLAGE + " onConfigClick");
                game.Type(ANCHOR + "PopMainSettingMenu(Clone) onBlackListClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "PopMainBlackListMenu(Clone)/cell0") != null);
                game.Type(ANCHOR + "PopMainBlackListMenu(Clone) onRemoveClick " + other.Gamer.GamerID);
                Playing.Until(() => LocalCache.Gamer.BlackList.Count == 0);
                Assert.Empty(made.SocialData.BlackList);
            }
        }

        [Fact]
        public void TheLoginShowsTheAnnouncements()
        {
            using (Playing game = new Playing())
            {
                game.EnterMainCity();
                UIVillage village = GameObject.Find("FarmMenuControl").GetComponent<FarmUIManager>().village;
                UIAnnouncementManager bar = village.AnnouncementBar.GetComponent<UIAnnouncementManager>();
                Playing.Until(() => bar.LabelAnnouncement.text == "欢迎来到本服务器！", 0.5f);

                // The gift button opens the news board with the text announcements.
                game.Type(VILLAGE + " onGiftClick");
                Playing.Until(() => GameObject.Find(ANCHOR + "PopMainReportMenu(Clone)") != null);
                PopMainReportMenu board = GameObject.Find(ANCHOR + "PopMainReportMenu(Clone)").GetComponent<PopMainReportMenu>();
                Playing.Until(() => board.listRoot.transform.childCount == 1);
                UIRefrence item = board.listRoot.transform.GetChild(0).GetComponent<UIRefrence>();
                Assert.Equal("开服公告", item.objs[1].GetComponent<UILabel>().text);
                Assert.Equal("欢迎各位玩家！\n服务器每周一凌晨维护。", item.objs[0].GetComponent<UILabel>().text);
            }
        }
    }
}
