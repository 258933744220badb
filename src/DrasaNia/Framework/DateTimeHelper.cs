/*
 * Extension and static helpers that check a DateTime against today, yesterday or a minute window,
 * number Monday-start weeks in a month, convert to and from counts since the Unix epoch, and
 * format times or their gap from now as text.
 */
using System;
using System.Linq;
using System.Text;

namespace DrasaNia.Framework
{
	public static class DateTimeHelper
	{
		/// <summary>
		/// 1970-1-1
		/// </summary>
		public static DateTime epoch = new DateTime (1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// 是否今天
		/// </summary>
		/// <param name="time"></param>
		/// <param name="fixHour">零点修正，单位：小时</param>
		/// <returns></returns>
		public static bool IsToday (this DateTime time, int fixHour = 0)
		{
			// MinValue and MaxValue count as unset, and shifting them by hours could throw.
			if (time == DateTime.MinValue || time == DateTime.MaxValue)
				return false;
			// With fixHour 5, a time of 03:00 today shifts to 22:00 yesterday and is not counted
			// as today, so days roll over at 05:00.
			var t = time.AddHours (-fixHour);
			return (t.Year == DateTime.Now.Year && t.Month == DateTime.Now.Month && t.Day == DateTime.Now.Day);
		}

		/// <summary>
		/// 是否昨天
		/// </summary>
		/// <param name="time"></param>
		/// <param name="fixHour">零点修正，单位：小时</param>
		/// <returns></returns>
		public static bool IsYesterday (this DateTime time, int fixHour = 0)
		{
			if (time == DateTime.MinValue || time == DateTime.MaxValue)
				return false;
			var t = time.AddHours (-fixHour);
			// The weekday must be one before now's, with Saturday before Sunday also accepted, and
			// the under-two-days check excludes the same weekday pair from earlier weeks.
			return (DateTime.Now.DayOfWeek - t.DayOfWeek == 1 || (DateTime.Now.DayOfWeek == DayOfWeek.Sunday && t.DayOfWeek == DayOfWeek.Saturday)) && (DateTime.Now - t).TotalDays < 2;
		}

		/// <summary>
		/// 从time当天的0点算起
		/// </summary>
		/// <param name="time"></param>
		/// <param name="startTime">开始时间，单位：分钟，例：1点为60。</param>
		/// <param name="endTime">结束时间，单位同上。</param>
		/// <returns></returns>
		public static bool IsBetween (this DateTime time, int startTime, int endTime)
		{
			// Minutes count from the time's own midnight, and the bounds are inclusive: 60 and 120
			// give 01:00 to 02:00.
			return IsBetween (time, time.Date.AddMinutes (startTime), time.Date.AddMinutes (endTime));
		}

		public static bool IsBetween (this DateTime time, DateTime startTime, DateTime endTime)
		{
			return time >= startTime && time <= endTime;
		}

		/// <summary>
		/// 返回指定日期的周
		/// </summary>
		/// <param name="day"></param>
		/// <returns></returns>
		public static int WeekOfMonth (this DateTime day)
		{
			DateTime thisMonth = new DateTime (day.Date.Year, day.Date.Month, 1);
			var w = (int)thisMonth.DayOfWeek;
			if (w == 0)
				w = 7;
			// w runs from 1 for Monday to 7 for Sunday; if the 1st is a Wednesday (w 3), the 5th
			// gives (5+3-2)/7+1 = 1 and Monday the 6th gives 2.
			return (day.Date.Day + w - 2) / 7 + 1;
		}

		/// <summary>
		/// 返回指定日期最后一天的周(月周数)
		/// </summary>
		/// <param name="day"></param>
		/// <returns></returns>
		public static int WeekInMonth (this DateTime day)
		{
			// The week number of the month's last day equals the count of Monday-start weeks the
			// month touches.
			DateTime monthLastDay = new DateTime (day.Date.Year, day.Date.Month, 1).AddMonths (1).AddDays (-1);
			return WeekOfMonth (monthLastDay);
		}

		/// <summary>
		/// 取得时间戳
		/// </summary>
		/// <returns></returns>
		public static int GetUnixTime (DateTime datetime)
		{
			DateTime dt = datetime.ToUniversalTime ();
			// ToUniversalTime treats a value of Unspecified kind as local time before the seconds
			// since the epoch are taken.
			return (int)(dt - epoch).TotalSeconds;
		}

		public static int GetDay (DateTime datetime)
		{
			// Subtraction ignores Kind and Days truncates, so any time on the epoch's second day
			// gives 1; GetDate reverses this for whole days.
			return (datetime - epoch).Days;
		}

		public static DateTime GetDate (int days)
		{
			return epoch.AddDays (days);
		}

		public static string ToDisplay (this DateTime datetime)
		{
			return datetime.ToString ("yyyy-MM-dd HH:mm:ss");
		}

		/// <summary>
		/// 输出指定时间与当前时间的时间差,如：5天2小时5分13秒
		/// </summary>
		/// <param name="maxDetailLevel">最大详细程度</param>
		/// <returns></returns>
		public static string ToDiffDisplay (this DateTime specifyTime, int maxDetailLevel = 2)
		{
			// Units are added largest first, and a zero unit is skipped without using a level, so
			// 5 days 0 hours 3 minutes with the default gives "5天3分钟"; signs are dropped, and a
			// gap under one second returns an empty string.
			var t = specifyTime - DateTime.Now;
			var result = new StringBuilder ();
			var level = 0;
			var d = Math.Abs (t.Days);
			if (d > 0) {
				result.Append (d).Append ("天");
				level++;
			}
			var h = Math.Abs (t.Hours);
			if (h > 0 && level < maxDetailLevel) {
				result.Append (h).Append ("小时");
				level++;
			}
			var m = Math.Abs (t.Minutes);
			if (m > 0 && level < maxDetailLevel) {
				result.Append (m).Append ("分钟");
				level++;
			}
			var s = Math.Abs (t.Seconds);
			if (s > 0 && level < maxDetailLevel) {
				result.Append (s).Append ("秒");
				level++;
			}
			return result.ToString ();
		}
	}
}
