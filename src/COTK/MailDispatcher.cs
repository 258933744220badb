/*
 * Handlers keep two mail collections in step. LocalCache.MailList is a shared list of SystemMail
 * objects, deduplicated by MailID. The gamer's own MailList holds records that track read and
 * reward state. Query and add handlers append to the shared list only when no mail with the same
 * MailID is already there. Read, reward and delete handlers work on the gamer's records. Add and
 * delete notifications carry lists of Guid MailIDs.
 */
using System.Linq;
using System.Collections.Generic;
using model;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK
{
    /// <summary>
    /// 邮件相关数据更新
    /// </summary>
    public static class MailDispatcher
    {
        /// <summary>
        /// Merges the queried mails into the shared list without duplicates and sets the gamer's
        /// mailInit flag. The gamer's MailList is not touched here.
        /// </summary>
        public static void QueryMailList(Message msg)
        {
            var list = msg.Obj.Get(0).Deserialize<List<SystemMail>>();
            foreach (var mail in list)
            {
                if (!LocalCache.MailList.Has(m => m.MailID == mail.MailID))
                {
                    LocalCache.MailList.Add(mail);
                }
            }

            if (!LocalCache.Gamer.mailInit)
			{
				LocalCache.Gamer.mailInit = true;
			}

            ClientNotifier.Instance().NotifyAll(NotifyType.MailListQuery, null);
        }

        public static void AddMailList(Message msg)
        {
            var list = msg.Obj.Get(0).Deserialize<List<SystemMail>>();

            var myGamer = LocalCache.Gamer;
            // With no gamer cached, nothing is stored, but listeners still receive the MailIDs.
            if (myGamer != null)
            {
                foreach (var mail in list)
                {
                    myGamer.MailList.AddMailRecord(mail);
                    if (!LocalCache.MailList.Has(m => m.MailID == mail.MailID))
                    {
                        LocalCache.MailList.Add(mail);
                    }
                }
            }

            var evt = new GameEvent();
            evt.addArgs(list.Select(m => m.MailID).ToList());
            ClientNotifier.Instance().NotifyAll(NotifyType.MailListAdd, evt);
        }

        public static void AddMail(Message msg)
        {
            var mail = msg.Obj.Get(0).Deserialize<SystemMail>();
            var reward = msg.Obj.Get(1).Deserialize<Reward>();

            var myGamer = LocalCache.Gamer;

            // The reward is attached only when it has at least one value or item, so an empty
            // reward leaves mail.Reward as it was.
            if (reward.RewardValueList.Count > 0 || reward.RewardItemList.Count > 0)
            {
                mail.Reward = reward;
            }

            myGamer.MailList.AddMailRecord(mail, null);
            if (!LocalCache.MailList.Has(m => m.MailID == mail.MailID))
            {
                LocalCache.MailList.Add(mail);
            }

            var evt = new GameEvent();
            evt.addArgs(new List<System.Guid>() { mail.MailID });
            ClientNotifier.Instance().NotifyAll(NotifyType.MailListAdd, evt);
        }

        public static void ReadMail(Message msg)
        {
            var mailID = msg.Str.Get(0);

            var myGamer = LocalCache.Gamer;
            // Records are matched by comparing the ToString form of each record's Guid with the
            // incoming string id.
            var mr = myGamer.MailList.Find(m => m.MailID.ToString() == mailID);
            if (mr == null)
            {
                return;
            }

            mr.HasRead = true;

            var evt = new GameEvent();
            evt.addArgs(mr);
            ClientNotifier.Instance().NotifyAll(NotifyType.MailUpdate, evt);
        }

        public static void GetMailReward(Message msg)
        {
            var mailID = msg.Str.Get(0);

            var myGamer = LocalCache.Gamer;
            var mr = myGamer.MailList.Find(m => m.MailID.ToString() == mailID);
            if (mr == null)
            {
                return;
            }

            // Claiming a reward marks the record read and rewarded, then removes it from the
            // gamer's list, so listeners get a delete notification.
            mr.HasRead = true;
            mr.HasRewarded = true;
            myGamer.MailList.Remove(mr);

            var evt = new GameEvent();
            evt.addArgs(new List<System.Guid>() { mr.MailID });
            ClientNotifier.Instance().NotifyAll(NotifyType.MailListDelete, evt);
        }

        public static void DeleteMail(Message msg)
        {
            // Every string in the message's Str list is parsed as a Guid. A malformed string makes
            // the Guid constructor throw a FormatException before any mail is removed.
            var deleteIDList = (from mid in msg.Str select new System.Guid(mid)).ToList();
            var myGamer = LocalCache.Gamer;
            foreach (var mailID in deleteIDList)
            {
                myGamer.MailList.RemoveAll(m => m.MailID == mailID);
            }

            var evt = new GameEvent();
            evt.addArgs(deleteIDList);
            ClientNotifier.Instance().NotifyAll(NotifyType.MailListDelete, evt);
        }
    }
}
