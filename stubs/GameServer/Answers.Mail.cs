// Stand-in for the game's server: the mail answers. The system mails (World.MailList) are kept once; each gamer
// holds a MailRecord for each mail sent to it (GamerHelper.Mail's AddMailRecord), with its read, taken and deleted
// marks. A new gamer gets the welcome mails below, sent once it is made and signed in (a MailListAdd after its
// profile), as MailDispatcher reads them.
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
        /// The welcome mails, one with an attachment (money, gems, hero fragments, a gift box and a capacity coupon of
        /// the tables).
        /// </summary>
        static readonly SystemMail[] WELCOME_MAILS =
        {
            new SystemMail
            {
                MailID = new Guid("6d61696c-0000-0000-0000-000000000001"), Type = MailType.Message, IsGlobal = true,
                Title = "欢迎", Content = "欢迎来到本服务器，祝您游戏愉快！", CreatedTime = new DateTime(2026, 1, 1)
            },
            new SystemMail
            {
                MailID = new Guid("6d61696c-0000-0000-0000-000000000002"), Type = MailType.Reward, IsGlobal = true,
                Title = "新手礼包", Content = "送上新手礼包，请查收附件。", CreatedTime = new DateTime(2026, 1, 2),
                Reward = new Reward
                {
                    RewardName = "新手礼包",
                    RewardValueList = new List<GameValue>
                    {
                        new GameValue { Type = GameValueType.Money, Value = 500 },
                        new GameValue { Type = GameValueType.RMB, Value = 20 }
                    },
                    RewardItemList = new List<Item> { new Item(6102, 5), new Item(4003, 1), new Item(562, 1) }
                }
            },
            new SystemMail
            {
                MailID = new Guid("6d61696c-0000-0000-0000-000000000003"), Type = MailType.Message, IsGlobal = true,
                Title = "服务器维护", Content = "服务器将于每周一凌晨维护。", CreatedTime = new DateTime(2026, 1, 3)
            },
        };

        static bool AnswerMail(Gamer gamer, RequestData request, List<Message> replies)
        {
            int ticket = request.Ticket;
            switch (request.Type)
            {
                case MessageCode.FetchMailList:
                    {
                        // (the ids of the gamer's mail records the game holds, joined with ';'): those mails.
                        string[] heldIDs = (request.VarTable.Get(1) ?? string.Empty).Split(';');
                        Message msg = new Message(GameLogType.MailListQuery, ticket);
                        msg.AddObj(World.MailList.FindAll(m =>
                            gamer.ExtraData.MailList.Has(r => r.MailID == m.MailID && !r.HasDeleted)
                            && heldIDs.Contains(m.MailID.ToString())));
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.ReadMail:
                    {
                        // (mailID): the mail is read from now on; MailDispatcher.ReadMail takes the id as Str[0].
                        MailRecord record = FindMailRecord(gamer, request.VarTable.Get(1));
                        if (record != null)
                        {
                            record.HasRead = true;
                            record.LastUpdateTime = DateTime.Now;
                            Message msg = new Message(GameLogType.MailRead, ticket);
                            msg.AddString(record.MailID.ToString());
                            replies.Add(msg);
                        }
                    }
                    return true;
                case MessageCode.GetMailReward:
                    {
                        // (mailID): the attachment, once. The game drops the mail from the gamer's list once its
                        // attachment is taken (MailDispatcher.GetMailReward), so it is marked deleted here too.
                        MailRecord record = FindMailRecord(gamer, request.VarTable.Get(1));
                        if (record == null || record.HasRewarded || record.Reward == null
                            || (record.Reward.RewardValueList.Count == 0 && record.Reward.RewardItemList.Count == 0))
                        {
                            replies.Add(Fail(GameExceptionType.RewardNotExist, ticket));
                            return true;
                        }
                        record.HasRead = true;
                        record.HasRewarded = true;
                        record.HasDeleted = true;
                        record.LastUpdateTime = DateTime.Now;
                        GainReward(gamer, record.Reward, ticket, replies);
                        Message msg = new Message(GameLogType.MailGetReward, ticket);
                        msg.AddString(record.MailID.ToString());
                        replies.Add(msg);
                    }
                    return true;
                case MessageCode.DeleteMail:
                    {
                        // ("id;id"): the gamer's mails of those ids are gone for good; MailDispatcher.DeleteMail
                        // reads each Str as an id.
                        Message msg = new Message(GameLogType.MailListDelete, ticket);
                        foreach (string id in (request.VarTable.Get(1) ?? string.Empty).Split(';'))
                        {
                            MailRecord record = FindMailRecord(gamer, id);
                            if (record != null)
                            {
                                record.HasDeleted = true;
                                record.LastUpdateTime = DateTime.Now;
                                msg.AddString(record.MailID.ToString());
                            }
                        }
                        replies.Add(msg);
                    }
                    return true;
            }
            return false;
        }

        /// <summary>
        /// The welcome mails for a gamer just made and signed in: its records, and MailListAdd (Obj[0] the mails)
        /// after its profile in the answer, as MailDispatcher.AddMailList reads it.
        /// </summary>
        static void SendWelcomeMails(Gamer gamer, int ticket, List<Message> replies)
        {
            List<SystemMail> sent = new List<SystemMail>();
            foreach (SystemMail mail in WELCOME_MAILS)
            {
                if (!World.MailList.Has(m => m.MailID == mail.MailID))
                {
                    World.MailList.Add(mail);
                }
                if (!gamer.ExtraData.MailList.Has(r => r.MailID == mail.MailID))
                {
                    gamer.ExtraData.MailList.AddMailRecord(mail);
                    sent.Add(mail);
                }
            }
            if (sent.Count > 0)
            {
                Message msg = new Message(GameLogType.MailListAdd, ticket);
                msg.AddObj(sent);
                replies.Add(msg);
            }
        }

        /// <summary>
        /// The gamer's record of a mail id that is not deleted, or null.
        /// </summary>
        static MailRecord FindMailRecord(Gamer gamer, string mailID)
        {
            return gamer.ExtraData.MailList.Find(r => r.MailID.ToString() == mailID && !r.HasDeleted);
        }
    }
}
