/*
 * Extension helpers for a Gamer. Online time is the stored seconds plus the seconds elapsed since
 * the last login, added only while the gamer is connected. Fighting power is summed from each
 * hero's power and cached on the formation group. The file also looks up formations, builds random
 * names from two name lists and finds the leader's avatar icon.
 */
using System;
using System.Text;
using UnityEngine;
using System.Linq;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public static class GamerHelper
    {
        public static int GetTodayOnlineTime(this Gamer gamer)
        {
            if (gamer.IsDisconnect)
            {
                return gamer.CoreData.TodayOnlineTime;
            }
            else
            {
                // renewTime is today's daily reset moment. If the session started before it and
                // now is past it, only the seconds since the reset count toward today. For
                // example, with reset hour 5, a login at 03:00 and now at 06:00, this adds 3600.
                DateTime renewTime = DateTime.Today.AddHours(GlobalVar.DailyRenewHour);

                if (DateTime.Now > renewTime && gamer.CoreData.LastLoginTime < renewTime)
                {
                    return gamer.CoreData.TodayOnlineTime + Convert.ToInt32((DateTime.Now - renewTime).TotalSeconds);
                }
                else
                {
                    return gamer.CoreData.TodayOnlineTime + Convert.ToInt32((DateTime.Now - gamer.CoreData.LastLoginTime).TotalSeconds);
                }
            }
        }
        public static int GetTotalOnlineTime(this Gamer gamer)
        {
            if (gamer.IsDisconnect)
            {
                return gamer.CoreData.TotalOnlineTime;
            }
            else
            {
                // Unlike the daily count, there is no reset check here, so the whole session since
                // the last login is added.
                int totalTime = gamer.CoreData.TotalOnlineTime + Convert.ToInt32((DateTime.Now - gamer.CoreData.LastLoginTime).TotalSeconds);

                return totalTime;
            }
        }

        public static FormationSource GetFormation(this Gamer gamer, int group)
        {
            var fg = gamer.PvEData.FormationGroupList.Find(f => f.Group == group);

            // A missing group or formation source yields an empty FormationSource instead of null.
            if (fg == null) { return new FormationSource(); }

            return DrasaNia.Framework.SourceCache<FormationSource>.GetSource(fg.FormationID) ?? new FormationSource();
        }
        public static int GetFighting(this Gamer gamer)
        {
            // Without an explicit group, fighting power is taken from formation group 1.
            var fg = gamer.PvEData.FormationGroupList.Find(fg1 => fg1.Group == 1);

            return gamer.GetFighting(fg);
        }
        public static int GetFighting(this Gamer gamer, FormationGroup group)
        {
            if (group == null) { return 0; }
            // A negative Fighting means it is not yet computed. The heroes' power is summed and
            // stored on the group, so later calls return the stored value while it stays
            // non-negative.
            if (group.Fighting < 0)
            {
                int total = 0;

                var heroList = HeroHelper.GetHeroList(gamer, group);

                foreach (var h in heroList)
                {
                    total += Calculation.Instance().CalculateHeroPower(h);
                }
                group.Fighting = total;
            }
            return group.Fighting;
        }
        public static string RandomName()
        {
            StringBuilder nameBuilder = new StringBuilder();
            nameBuilder.Append(GamerNameConstants.FIRSTNAME.Random());
            nameBuilder.Append(GamerNameConstants.LASTNAME.Random());

            return nameBuilder.ToString();
        }
        public static string GetAvatar(this Gamer gamer, int group = 1)
        {
            var fg = gamer.PvEData.FormationGroupList.Find(fg1 => fg1.Group == group);

            // Returns an empty string if the group, its leader entry or the hero is missing.
            var heroId = fg != null ? fg.HeroList.Find(h => h.IsLeader) : null;

            var hero = heroId != null ? HeroHelper.GetHero(gamer, heroId.HeroUniqueID) : null;

            return hero != null ? hero.Data.Icon : string.Empty;

        }
    }
}
