/*
 * Decides, from the cached campaign data, the server time and the player's level, whether a
 * campaign is open now and how long it has left. Both methods apply the same gates in the same
 * order. The server date must pass the period list, and an empty list allows every day. The
 * player's level must reach RequireLevel. Then either the campaign is all-day, or the server time
 * must fall in a window that opens StartTime minutes after midnight and lasts Duration minutes.
 */
using System;
using CYMEZO.Game;
using DrasaNia.Framework;

namespace COTK.Controllers.Helpers
{
  public static class ActivityCampaignHelper
  {
    public static string getActiveCampaignTimeDelta(int campaignID)
    {
      var campaign = SourceCache<CampaignSource>.GetSource(campaignID);

      var weekday = LocalCache.Server.ServerTime.Date;

      if (campaign.PeriodList.Count == 0 || 
          PeriodHelper.AllowDate(campaign.PeriodList, LocalCache.Server.ServerTime.Date))
      {
        // Both ends of the window are minutes past midnight of the server date; for example,
        // StartTime 600 and Duration 90 give a window from 10:00 to 11:30.
        var startTime = weekday.AddMinutes(campaign.StartTime);
        var stopTime = weekday.AddMinutes(campaign.StartTime + campaign.Duration);
        if (LocalCache.Gamer.Level >= campaign.RequireLevel)
        {
          if (campaign.IsAllDay)
          {
            // All-day campaigns have no countdown, so they get the same placeholder as a closed
            // campaign.
            return "-";
          }
          if (DateTimeHelper.IsBetween(LocalCache.Server.ServerTime, startTime, stopTime))
          {
            // The remaining time runs from now to the end of today's window.
            var timeDelta = stopTime - LocalCache.Server.ServerTime;
            var remainingTime = TimeSpanHelpers.FormatHHDDSS(timeDelta);
            return remainingTime;
          }
        }
      }
      return "-";
    }

    public static bool IsAccessible(int campaignID)
    {
      var campaign = SourceCache<CampaignSource>.GetSource(campaignID);

      var weekday = LocalCache.Server.ServerTime.Date;

      if (campaign.PeriodList.Count == 0 || 
          PeriodHelper.AllowDate(campaign.PeriodList, LocalCache.Server.ServerTime.Date))
      {
        var startTime = weekday.AddMinutes(campaign.StartTime);
        var stopTime = weekday.AddMinutes(campaign.StartTime + campaign.Duration);
        if (LocalCache.Gamer.Level >= campaign.RequireLevel)
        {
          if (campaign.IsAllDay)
          {
            return true;
          }
          return DateTimeHelper.IsBetween(LocalCache.Server.ServerTime, startTime, stopTime);
        }
      }
      return false;
    }
  }
}
