/*
 * Adds a mail record for a system mail, at most once for each MailID.
 */
using System.Collections.Generic;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public static class MailHelper
    {
        public static void AddMailRecord(this List<MailRecord> mailList, SystemMail mail, Reward reward = null)
        {
            if (mail == null) { return; }

            var hasMail = mailList.Has(m => m.MailID == mail.MailID);
            if (hasMail) { return; }

            // An explicit reward takes priority over a conversion of the mail's own reward.
            mailList.Add(new MailRecord { MailID = mail.MailID, Reward = reward != null ? reward : mail.Reward.ToReward(), LastUpdateTime = System.DateTime.Now });
        }
    }
}
