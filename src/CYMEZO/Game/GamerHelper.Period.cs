/*
 * Decides whether a date matches any entry in a list of calendar rules. Within a period, each set
 * field must match: the month and day of Date, Month, DayOfMonth, DayOfWeek and WeekMode. A zero
 * or empty field matches any date.
 */
using System;
using System.Collections.Generic;
using DrasaNia.Framework;

namespace CYMEZO.Game
{
    public static class PeriodHelper
    {
        public static bool AllowDate(this List<Period> periodList, DateTime today)
        {
            // An empty list places no limit on the date.
            if (periodList.Count == 0) { return true; }

            // Counts back from the end of the month for negative DayOfMonth values. For example,
            // 28 June gives 28 - 30 = -2.
            var lastDayOfMonth = today.Day - DateTime.DaysInMonth(today.Year, today.Month);
            var weekNumber = DateTimeHelper.WeekOfMonth(today);
            var weekInMonth = DateTimeHelper.WeekInMonth(today);

            foreach (var period in periodList)
            {
                //Date
                if (!string.IsNullOrEmpty(period.Date))
                {
                    var date = Convert.ToDateTime(period.Date);
                    // Compares only month and day, so the year in Date is ignored.
                    if (date.Month != today.Month || date.Day != today.Day)
                    {
                        continue;
                    }
                }
                //Month
                if (period.Month > 0 && today.Month != period.Month){ continue; }
                //Day of month
                if (period.DayOfMonth != 0)
                {
                    if(period.DayOfMonth > 0 && today.Day != period.DayOfMonth) { continue; }
                    if(period.DayOfMonth < 0 && lastDayOfMonth != period.DayOfMonth) { continue; }
                }
                //Day of week (Sunday == 0)
                var dayIndex = today.DayOfWeek != DayOfWeek.Sunday ? (int)today.DayOfWeek : 7; //Turn Sunday's 0 to 7 to identify accuracy
                // With Sunday moved to 7, DayOfWeek runs from 1 for Monday to 7 for Sunday.
                if (period.DayOfWeek > 0 && dayIndex != period.DayOfWeek){ continue; }
                //Week Mode
                switch (period.WeekMode)
                {
                    // Single weeks are the odd week numbers of the month, and double weeks the
                    // even ones.
                    case WeekMode.SingleWeek: if (weekNumber % 2 != 1) { continue; } break;
                    case WeekMode.DoubleWeek: if (weekNumber % 2 != 0) { continue; } break;
                    case WeekMode.FirstWeekOfMonth: if (weekNumber != 1) { continue; } break;
                    case WeekMode.LastWeekOfMonth: if (weekNumber != weekInMonth) { continue; } break;
                }

                // The first period that passes every check allows the date.
                return true;
            }

            return false;
        }
    }
}
