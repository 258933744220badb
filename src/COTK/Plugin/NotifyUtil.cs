/*
 * Computes the seconds from the server clock time to the next 12:00 and 18:00, and NOTIFY_MESSAGE
 * pairs with NOTIFY_HOUR by index.
 */
using UnityEngine;
using System;
using COTK.Plugin;
using CYMEZO.Game;

namespace COTK.Plugin
{
	//推送
	public class NotifyUtil
	{

		private static readonly int[] NOTIFY_HOUR = new int[] { 12, 18 };
		private static readonly string[] NOTIFY_MESSAGE = new string[] { "NOTI12", "NOTI18" };
		public static void InitNotification()
		{
			DateTime localTime = LocalCache.Server.ServerTime;
			int[] delayTime = new int[]{NOTIFY_HOUR[0] * 3600, NOTIFY_HOUR[1] * 3600};
			int hour = localTime.Hour;
			int minute = localTime.Minute;
			int second = localTime.Second;
			int localClockTime = hour * 60 * 60 + minute * 60 + second;

			for (int i = 0; i < delayTime.Length; i++)
			{
				int delayClockTime = delayTime[i] - localClockTime;
				// A time at or past the hour rolls to tomorrow: at 13:00:00, the 12:00 entry gives
				// 43200 − 46800 + 86400 = 82800 seconds.
				if (delayClockTime <= 0)
				{
					delayClockTime += 24 * 60 * 60;
				}
			}
		}




	}
}
