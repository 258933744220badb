using System;
using static LocalCache;
using model;
using CYMEZO.Game;

namespace utils
{
    public class TimeUtil
    {
        public TimeUtil()
        {

        }
		public static bool IsToday(DateTime time)
		{
			return time.Year==Server.ServerTime.Year && time.Month == Server.ServerTime.Month && time.Day == Server.ServerTime.Day;
		}
		//Server time shift by specified time. 
		//服务器时间校正（减去）回头计算刷新时间。
		public static DateTime ServerRenewTime()
		{
			// Shifting back by the renew hour makes times before that hour count as the previous
			// day.
			return Server.ServerTime.AddHours (-GlobalVar.DailyRenewHour);
		}






		/// <summary>
		/// 返回是否需要签到
		/// </summary>
		/// <returns><c>true</c>, if sign is needed, <c>false</c> otherwise.</returns>
		public static bool checkNeedSign ()
		{
			// Compares only day-of-year, so the same day in another year counts as already signed.
			if(LocalCache.Gamer.LastSignDay != TimeUtil.ServerRenewTime ().DayOfYear){
				return true;	
			}
			return false;
		}
		/// <summary>
		/// 如果当前时间是超过当月最后一天，则刷到第二天的时间
		/// </summary>
		/// <returns>The next sign day.</returns>
		/// <param name="signDay">Sign day.</param>
		public static int getNextSignDay (int signDay)
		{
			// signDay is encoded as month*100+day; 431 is April 31.
			int month=signDay/100;
			int day=signDay%100;

			int year=TimeUtil.ServerRenewTime ().Year;
			// April 31 exceeds April's 30 days and becomes 501; December overflow wraps to 101
			// without changing the year.
			if (day>DateTime.DaysInMonth(year,month))
			{
				int preMonth = month + 1;
				int newDate = (preMonth > 12 ? 1 : preMonth) * 100 + 1;
				return newDate;
			}
			return signDay;
		}

		/// <summary>
		/// 日期转换为3月14日类型
		/// </summary>
		/// <returns>The to month day.</returns>
		/// <param name="time">Time.</param>
		public static string DateToMonthDay(DateTime time){
			int month = time.Month;
			int day = time.Day;
			return month + TxtConstants.TXT_MONTH + day + TxtConstants.TXT_MONTHDAY;
		}
		
		// 将时间转换为距离当前时间多久之前逻辑
		public static string DateToString (DateTime time)
		{
			//If time is recent, then report it as some duration before now.
			//如果时间是最近的，arena页面需求是1天前，2天前，1小时前，1分钟前。
			//You need to check "now" against server time.
			DateTime now = Server.ServerTime;
			if (time < now)
			{
				// TimeSpan.Days truncates, so 47 hours gives 1 day; future times and gaps under a
				// minute both count as just now.
				if((now - time).Days > 2){
					return (now - time).Days.ToString()+TxtConstants.TXT_DAY_BEFORE;
		    	}else if((now - time).Days == 2)
		    	{
					return TxtConstants.TXT_DAY_BEFORE_TWO;
		    	}else if((now - time).Days == 1)
		    	{
					return TxtConstants.TXT_DAY_BEFORE_ONE;
		    	}else if((now - time).Hours > 0)
		    	{
					return (now - time).Hours + string.Empty + TxtConstants.TXT_HOUR_BEFORE;
		    	}else if((now - time).Minutes > 0)
		    	{
					return (now - time).Minutes + string.Empty + TxtConstants.TXT_MINUTE_BEFORE;
		    	}
		    }
			return TxtConstants.TXT_JUST_NOW;
		}
	

    }
}
